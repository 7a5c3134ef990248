/*
 * Singleton that draws the enemy ATB bar. Each frame the fill image shows currentATB over
 * targetATB of the linked gauge, from 0 empty to 1 full, and HeavyMetalBats restarts that gauge
 * through instence.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyATBManager : MonoBehaviour
{
    public static EnemyATBManager instence;

    public ATBController atbController;
    public Image fillImage;

    private void Awake() {
        if(instence == null)
        {
            instence = this;
        }
    }

    void Start()
    {
        if (fillImage != null)
        {
            fillImage.fillAmount = 0;
        }
    }

    void Update()
    {
        fillImage.fillAmount = atbController.currentATB / atbController.targetATB;
    }

}
