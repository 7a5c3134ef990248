/*
 * Records which class option the player has picked and updates the option images to match. A click
 * stores both the option and its class, puts every option's image back to its unselected sprite,
 * and then gives the clicked one its selected sprite.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClassSelectController : MonoBehaviour
{
    public static ClassSelectController instance;
    public PlayerClass selectedPlayerClass;
    public ClassOption selectedClass;
    public List<ClassOption> classOptions;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    } 

    public void SelectClassClick(ClassOption _selectedClass)
    {
        AudioManager.instance.click.Play();
        selectedClass = _selectedClass;
        selectedPlayerClass = _selectedClass.playerClass;
        // Resetting every option first leaves the clicked one as the only image showing a selected
        // sprite.
        foreach (ClassOption s in classOptions)
        {
            s.classImage.sprite = s.unselectedSprite;
        }

        _selectedClass.classImage.sprite = _selectedClass.selectedSprite;
    }
}
