/*
 * Runs an experience-point upgrade shop that spends GameManager's EXP balance to raise the
 * player's maximum HP or reshape the faces of the player's four custom dice. InitShop fills the
 * EXP label and every preview, and each Set*Die call caches which face index the next upgrade will
 * change. The Upgrade* button handlers check the cost, change the player's data through
 * PlayerController, subtract the cost and then call the matching Set* method again. This
 * recomputes the cached index and the before/after previews. Attack, defense and magic dice have
 * their lowest face raised by one, while the speed die has its highest face above 1 lowered by
 * one.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EXPManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this only for the first instance; a later instance leaves it unchanged and is not
    /// destroyed.
    /// </summary>
    public static EXPManager instance;

    /// <summary>
    /// Max HP now and max HP after one upgrade, filled by SetHPUpgrade.
    /// </summary>
    public TextMeshProUGUI hpCurrentDisplay;
    public TextMeshProUGUI hpNewDisplay;
    public TextMeshProUGUI currentEXP;

    /// <summary>
    /// Each Current/New pair shows a die face before and after the next upgrade of that die.
    /// </summary>
    public Image speedCurrentFace;
    public Image speedNewFace;
    public Image attackCurrentFace;
    public Image attckNewFace;
    public Image defenseCurrentFace;
    public Image defenseNewFace;
    public Image magicCurrentFace;
    public Image magicNewFace;

    /// <summary>
    /// Shown in both images of a pair when no face of that die can be changed.
    /// </summary>
    public Sprite dicePerfectedSprite;

    /// <summary>
    /// Face indexes cached by the last Set*Die call and used by the Upgrade* methods. Null means
    /// either that the die cannot be improved or that no Set*Die call has run yet.
    /// </summary>
    private int? attackIndex;
    private int? defenseIndex;
    private int? magicIndex;
    private int? speedIndex;



    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Costs 10 EXP and rebuilds HP through InitHP with max HP plus 2, matching the preview in
    /// SetHPUpgrade. The label and preview are refreshed after the balance changes.
    /// </summary>
    public void UpgradeHP()
    {
        AudioManager.instance.click.Play();
        if(GameManager.instance.ExpBalance >= 10)
        {
            PlayerController.instance.hpController.InitHP(PlayerController.instance.hpController.maxHP + 2);
            GameManager.instance.ExpBalance -= 10;
            currentEXP.text = GameManager.instance.ExpBalance.ToString();
            SetHPUpgrade();
            return;
        }

        NotificationController.instince.DisplayNoitification("You need more training...");
    }

    /// <summary>
    /// Costs 15 EXP. It lowers the cached face instead of raising it, because SetSpeedDie picks
    /// faces with PickDecrementDieFace.
    /// </summary>
    public void UpgradeSpeed()
    {
        AudioManager.instance.click.Play();
        if (GameManager.instance.ExpBalance >= 15)
        {
            // speedIndex comes from the last SetSpeedDie call, so InitShop must have run first or
            // this reports the die as perfected.
            if (speedIndex.HasValue)
            {
                PlayerController.instance.speedDie.dieFaces[speedIndex.Value] -= 1;
                GameManager.instance.ExpBalance -= 15;
                currentEXP.text = GameManager.instance.ExpBalance.ToString();
                // Recomputes the index and previews from the changed faces, so the next press
                // targets the next face.
                SetSpeedDie();
            }
            else {
                NotificationController.instince.DisplayNoitification("Die is already perfected!");
            }
        }
        else {
            NotificationController.instince.DisplayNoitification("You need more training...");
        }
    }

    public void UpgradeAttack()
    {
        AudioManager.instance.click.Play();
        if (GameManager.instance.ExpBalance >= 15)
        {
            if (attackIndex.HasValue)
            {
                // For example, d6 faces [1,2,3,4,5,6] with attackIndex 0 become [2,2,3,4,5,6].
                // SetAttackDie then picks index 0 again, because 2 is now the lowest value and
                // IndexOf finds its first position.
                PlayerController.instance.attackDie.dieFaces[attackIndex.Value] += 1;
                GameManager.instance.ExpBalance -= 15;
                currentEXP.text = GameManager.instance.ExpBalance.ToString();
                SetAttackDie();
            }
            else
            {
                NotificationController.instince.DisplayNoitification("Die is already perfected!");
            }
        }
        else
        {
            NotificationController.instince.DisplayNoitification("You need more training...");
        }
    }

    public void UpgradeDefense()
    {
        AudioManager.instance.click.Play();
        if (GameManager.instance.ExpBalance >= 15)
        {
            if (defenseIndex.HasValue)
            {
                PlayerController.instance.defenseDie.dieFaces[defenseIndex.Value] += 1;
                GameManager.instance.ExpBalance -= 15;
                currentEXP.text = GameManager.instance.ExpBalance.ToString();
                SetDefenseDie();
            }
            else
            {
                NotificationController.instince.DisplayNoitification("Die is already perfected!");
            }
        }
        else
        {
            NotificationController.instince.DisplayNoitification("You need more training...");
        }
    }

    public void UpgradeMagic()
    {
        AudioManager.instance.click.Play();
        if (GameManager.instance.ExpBalance >= 15)
        {
            if (magicIndex.HasValue)
            {
                PlayerController.instance.magicDie.dieFaces[magicIndex.Value] += 1;
                GameManager.instance.ExpBalance -= 15;
                currentEXP.text = GameManager.instance.ExpBalance.ToString();
                SetMagicDie();
            }
            else
            {
                NotificationController.instince.DisplayNoitification("Die is already perfected!");
            }
        }
        else
        {
            NotificationController.instince.DisplayNoitification("You need more training...");
        }
    }

    /// <summary>
    /// Must be called before any Upgrade* button is used, because it sets the cached indexes those
    /// methods read.
    /// </summary>
    public void InitShop()
    {
        currentEXP.text = GameManager.instance.ExpBalance.ToString();

        SetHPUpgrade();
        SetAttackDie();
        SetDefenseDie();
        SetMagicDie();
        SetSpeedDie();
    }

    /// <summary>
    /// Walks the face values from lowest to highest and takes the first one below the face count,
    /// such as below 6 on a d6. Every face at or above the count gives null, meaning the die is
    /// perfected.
    /// </summary>
    private int? PickIncrementDieFace(CustomDie die)
    {
        foreach(var face in die.dieFaces.OrderBy(q => q))
        {
            // Cannot go past possible faces
            if(face < die.dieFaces.Count)
            {
                // IndexOf returns the first position holding that value, so among duplicate values
                // the earliest index is changed.
                return die.dieFaces.IndexOf(face);
            }
        }

        return null;
    }

    /// <summary>
    /// Walks the face values from highest to lowest and takes the first one above 1. It returns
    /// null when every face is 1 or lower.
    /// </summary>
    private int? PickDecrementDieFace(CustomDie die)
    {
        foreach (var face in die.dieFaces.OrderByDescending(q => q))
        {
            // Cannot go past possible faces
            if (face > 1)
            {
                return die.dieFaces.IndexOf(face);
            }
        }

        return null;
    }

    /// <summary>
    /// Caches the attack index and shows the chosen face now and one higher.
    /// </summary>
    private void SetAttackDie()
    {
        attackIndex = PickIncrementDieFace(PlayerController.instance.attackDie);

        // Dice already perfected.
        if (!attackIndex.HasValue)
        {
            attackCurrentFace.sprite = dicePerfectedSprite;
            attckNewFace.sprite = dicePerfectedSprite;
            return;
        }

        // Only 4, 6 and 8 face counts are handled; any other count leaves both sprites as they
        // were.
        switch (PlayerController.instance.attackDie.dieFaces.Count)
        {
            case 4:
                // Sprite arrays are indexed by face value minus one, so indexing by the value
                // itself shows the value plus one. For a face of 3 the current sprite is
                // d4Faces[2] and the new sprite is d4Faces[3]. The picked face is below the count,
                // so that index stays in range.
                attackCurrentFace.sprite = DiceController.instance.d4Faces[PlayerController.instance.attackDie.dieFaces[attackIndex.Value] - 1];
                attckNewFace.sprite = DiceController.instance.d4Faces[PlayerController.instance.attackDie.dieFaces[attackIndex.Value]];
                break;
            case 6:
                attackCurrentFace.sprite = DiceController.instance.d6Faces[PlayerController.instance.attackDie.dieFaces[attackIndex.Value] - 1];
                attckNewFace.sprite = DiceController.instance.d6Faces[PlayerController.instance.attackDie.dieFaces[attackIndex.Value]];
                break;
            case 8:
                attackCurrentFace.sprite = DiceController.instance.d8Faces[PlayerController.instance.attackDie.dieFaces[attackIndex.Value] - 1];
                attckNewFace.sprite = DiceController.instance.d8Faces[PlayerController.instance.attackDie.dieFaces[attackIndex.Value]];
                break;
        }
    }

    /// <summary>
    /// Same as SetAttackDie, but for the defense die and its images.
    /// </summary>
    private void SetDefenseDie()
    {
        defenseIndex = PickIncrementDieFace(PlayerController.instance.defenseDie);

        // Dice already perfected.
        if (!defenseIndex.HasValue)
        {
            defenseCurrentFace.sprite = dicePerfectedSprite;
            defenseNewFace.sprite = dicePerfectedSprite;
            return;
        }

        switch (PlayerController.instance.defenseDie.dieFaces.Count)
        {
            case 4:
                defenseCurrentFace.sprite = DiceController.instance.d4Faces[PlayerController.instance.defenseDie.dieFaces[defenseIndex.Value] - 1];
                defenseNewFace.sprite = DiceController.instance.d4Faces[PlayerController.instance.defenseDie.dieFaces[defenseIndex.Value]];
                break;
            case 6:
                defenseCurrentFace.sprite = DiceController.instance.d6Faces[PlayerController.instance.defenseDie.dieFaces[defenseIndex.Value] - 1];
                defenseNewFace.sprite = DiceController.instance.d6Faces[PlayerController.instance.defenseDie.dieFaces[defenseIndex.Value]];
                break;
            case 8:
                defenseCurrentFace.sprite = DiceController.instance.d8Faces[PlayerController.instance.defenseDie.dieFaces[defenseIndex.Value] - 1];
                defenseNewFace.sprite = DiceController.instance.d8Faces[PlayerController.instance.defenseDie.dieFaces[defenseIndex.Value]];
                break;
        }
    }

    /// <summary>
    /// Same as SetAttackDie, but for the magic die and its images.
    /// </summary>
    private void SetMagicDie()
    {
        magicIndex = PickIncrementDieFace(PlayerController.instance.magicDie);

        // Dice already perfected.
        if (!magicIndex.HasValue)
        {
            magicCurrentFace.sprite = dicePerfectedSprite;
            magicNewFace.sprite = dicePerfectedSprite;
            return;
        }

        switch (PlayerController.instance.magicDie.dieFaces.Count)
        {
            case 4:
                magicCurrentFace.sprite = DiceController.instance.d4Faces[PlayerController.instance.magicDie.dieFaces[magicIndex.Value] - 1];
                magicNewFace.sprite = DiceController.instance.d4Faces[PlayerController.instance.magicDie.dieFaces[magicIndex.Value]];
                break;
            case 6:
                magicCurrentFace.sprite = DiceController.instance.d6Faces[PlayerController.instance.magicDie.dieFaces[magicIndex.Value] - 1];
                magicNewFace.sprite = DiceController.instance.d6Faces[PlayerController.instance.magicDie.dieFaces[magicIndex.Value]];
                break;
            case 8:
                magicCurrentFace.sprite = DiceController.instance.d8Faces[PlayerController.instance.magicDie.dieFaces[magicIndex.Value] - 1];
                magicNewFace.sprite = DiceController.instance.d8Faces[PlayerController.instance.magicDie.dieFaces[magicIndex.Value]];
                break;
        }
    }

    /// <summary>
    /// Mirrors SetAttackDie but shows the chosen face and one lower, matching the decrement done in
    /// UpgradeSpeed.
    /// </summary>
    private void SetSpeedDie()
    {
        speedIndex = PickDecrementDieFace(PlayerController.instance.speedDie);

        // Dice already perfected.
        if (!speedIndex.HasValue)
        {
            speedCurrentFace.sprite = dicePerfectedSprite;
            speedNewFace.sprite = dicePerfectedSprite;
            return;
        }

        switch (PlayerController.instance.speedDie.dieFaces.Count)
        {
            case 4:
                speedCurrentFace.sprite = DiceController.instance.d4Faces[PlayerController.instance.speedDie.dieFaces[speedIndex.Value] - 1];
                // Value minus 2 is the sprite for the value minus one. The picked face is above 1,
                // so for a face of 2 this index is 0 and stays in range.
                speedNewFace.sprite = DiceController.instance.d4Faces[PlayerController.instance.speedDie.dieFaces[speedIndex.Value] - 2];
                break;
            case 6:
                speedCurrentFace.sprite = DiceController.instance.d6Faces[PlayerController.instance.speedDie.dieFaces[speedIndex.Value] - 1];
                speedNewFace.sprite = DiceController.instance.d6Faces[PlayerController.instance.speedDie.dieFaces[speedIndex.Value] - 2];
                break;
            case 8:
                speedCurrentFace.sprite = DiceController.instance.d8Faces[PlayerController.instance.speedDie.dieFaces[speedIndex.Value] - 1];
                speedNewFace.sprite = DiceController.instance.d8Faces[PlayerController.instance.speedDie.dieFaces[speedIndex.Value] - 2];
                break;
        }
    }

    /// <summary>
    /// Shows max HP now and plus 2, the same amount UpgradeHP adds.
    /// </summary>
    private void SetHPUpgrade()
    {
        hpCurrentDisplay.text = PlayerController.instance.hpController.maxHP.ToString();
        hpNewDisplay.text = (PlayerController.instance.hpController.maxHP + 2).ToString();
    }
}
