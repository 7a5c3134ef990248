/*
 * Runs one ATB gauge. While a battle is on and unpaused, currentATB grows by frame time until it
 * reaches targetATB. The player or the current enemy is then asked to choose an action, and
 * StartATB restarts the wait.
 */
using UnityEngine;

public class ATBController : MonoBehaviour
{
    public float currentATB;
    public float targetATB;
    public bool isPlayer;

    // Update is called once per frame
    void Update()
    {
        if(GameManager.instance.inBattle && !GameManager.instance.gamePaused)
        {
            currentATB += Time.deltaTime;
            // Once full, this fires again on every unpaused frame until StartATB resets currentATB
            // or the game pauses; the player's handler pauses the game itself.
            if (currentATB >= targetATB)
            {
                currentATB = targetATB;
                if (isPlayer)
                {
                    PlayerController.instance.TriggerActionSelection();
                }
                else
                {
                    BattleController.instance.currentEnemay.TriggerActionSelection();
                }
            }
        }
    }

    public void StartATB(int timeUntilNextAction)
    {
        targetATB = timeUntilNextAction;
        currentATB = 0;
    }
}
