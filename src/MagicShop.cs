/*
 * Runs a gold shop for three spells. InitShop shows the gold balance and hides the offer for each
 * spell the player already owns. Each Buy*Command handler checks its price against GoldBalance,
 * adds the spell, subtracts the gold and calls InitShop again so the bought offer disappears.
 */
using TMPro;
using UnityEngine;

public class MagicShop : MonoBehaviour
{
    public static MagicShop instance;

    public TextMeshProUGUI currentBalance;

    public GameObject fireball;
    public GameObject cure;
    public GameObject barrier;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Turns all three offers on first and then off for each owned spell, so a refresh also brings
    /// back offers for spells that are no longer owned. None and unknown values hide nothing.
    /// </summary>
    public void InitShop()
    {
        currentBalance.text = GameManager.instance.GoldBalance.ToString();
        fireball.SetActive(true);
        cure.SetActive(true);
        barrier.SetActive(true);
        foreach (var spell in PlayerController.instance.playerSpells)
        {
            switch (spell)
            {
                case MagicSpells.Fireball:
                    fireball.SetActive(false);
                    break;
                case MagicSpells.CureWound:
                    cure.SetActive(false);
                    break;
                case MagicSpells.Barrier:
                    barrier.SetActive(false);
                    break;
                case MagicSpells.None:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Costs 30 gold; below that only a notice is shown.
    /// </summary>
    public void BuyFireballCommand()
    {
        AudioManager.instance.click.Play();
        if (GameManager.instance.GoldBalance >= 30)
        {
            PlayerController.instance.playerSpells.Add(MagicSpells.Fireball);
            GameManager.instance.GoldBalance -= 30;
            InitShop();
        }
        else
        {
            NotificationController.instince.DisplayNoitification("Need more coin my friend...");
        }
    }
    /// <summary>
    /// Costs 50 gold.
    /// </summary>
    public void BuyCureCommand()
    {
        AudioManager.instance.click.Play();
        if (GameManager.instance.GoldBalance >= 50)
        {
            PlayerController.instance.playerSpells.Add(MagicSpells.CureWound);
            GameManager.instance.GoldBalance -= 50;
            InitShop();
        }
        else
        {
            NotificationController.instince.DisplayNoitification("Need more coin my friend...");
        }
    }
    /// <summary>
    /// Costs 20 gold.
    /// </summary>
    public void BuyBarrierCommand()
    {
        AudioManager.instance.click.Play();
        if (GameManager.instance.GoldBalance >= 20)
        {
            PlayerController.instance.playerSpells.Add(MagicSpells.Barrier);
            GameManager.instance.GoldBalance -= 20;
            InitShop();
        }
        else
        {
            NotificationController.instince.DisplayNoitification("Need more coin my friend...");
        }
    }
}
