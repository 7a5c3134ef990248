/*
 * Builds basic dice, rolls them and shows the rolled face on one shared image. Each die is a copy
 * of the customDie template, parented under the player's transform and given faces 1 to N. Rolling
 * picks one entry of dieFaces, and the displayed sprite is chosen by the face count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiceController : MonoBehaviour
{
    public static DiceController instance;
    public PlayerController playerController;
    public CustomDie customDie;
    public Image dieRollImage;
    public List<Sprite> d4Faces;
    public List<Sprite> d6Faces;
    public List<Sprite> d8Faces;

    private int previousRandomRoll;

    public int RollDie(CustomDie customDie)
    {
        // Each entry is equally likely, so a value listed twice is twice as likely to be rolled.
        return customDie.dieFaces[Random.Range(0, customDie.dieFaces.Count)];
    }

    public CustomDie GetBasicDie(DieSize dieSize)
    {
        CustomDie die = Instantiate(customDie, playerController.transform);
        die.dieFaces = new List<int>();
        // D6 gives 6 faces, D4 gives 4, and every other size gives 8.
        var size = dieSize == DieSize.D6 ? 6 : dieSize == DieSize.D4 ? 4 : 8;
        for (int i = 0; i < size; i++)
        {
            die.dieFaces.Add(i + 1);
        }

        return die;
    }

    public void DisplayDieFace(CustomDie die, int faceValue)
    {

        // The face value is 1-based, so a roll of 3 shows sprite index 2, and face counts other
        // than 4, 6 or 8 leave the image unchanged.
        switch (die.dieFaces.Count)
        {
            case 4:
                dieRollImage.sprite = d4Faces[faceValue - 1];
                break;
            case 6:
                dieRollImage.sprite = d6Faces[faceValue - 1];
                break;
            case 8:
                dieRollImage.sprite = d8Faces[faceValue - 1];
                break;
        }
    }

    public void DisplayRandomDieFace(CustomDie die)
    {
        var roll = RollDie(die);
        DisplayDieFace(die, roll);
        previousRandomRoll = roll;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
