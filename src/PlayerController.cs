/*
 * Player combatant and its battle menu, reached through the static instance. InitNewPlayer builds
 * the character from the class chosen in ClassSelectController. When the gauge fills,
 * TriggerActionSelection pauses the battle, opens the action menu and pre-rolls the next speed
 * value. The button functions route a choice to an Execute method that rolls a die and hands the
 * roll to a UIManager coroutine aimed at the current enemy or at the player, and ExecuteNewATB
 * restarts the gauge with the pre-rolled value. Property setters keep the MP, defense and barrier
 * displays in step with their values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class PlayerController : MonoBehaviour, ICharacter
{
    public static PlayerController instance;

    public CustomDie attackDie;
    public CustomDie defenseDie;
    public CustomDie speedDie;
    public CustomDie magicDie;

    public List<MagicSpells> playerSpells;

    public List<IRelic> playerRelics;

    [SerializeField]
    private TextMeshProUGUI _maxHPDisplay; // UI element that shows max HP
    [SerializeField]
    private TextMeshProUGUI _currentHPDisplay; // UI element that shows current HP
    [SerializeField]
    private TextMeshProUGUI _maxMPDisplay; // UI element that shows max MP
    [SerializeField]
    private TextMeshProUGUI _currentMPDisplay; // UI element that shows current MP
    [SerializeField]
    private TextMeshProUGUI _currentDefenseDisplay;  //UI element that shows current defense

    /// <summary>
    /// The player's own gauge: ExecuteNewATB restarts it, and it calls TriggerActionSelection when
    /// full.
    /// </summary>
    public ATBController aTB;

    public GameObject fireBallButton;
    public GameObject cureButton;
    public GameObject barrierButton;

    public Image nextATBImage;
    public Image barrierImage;

    /// <summary>
    /// Speed roll made in advance by TriggerActionSelection and shown in nextATBImage; 0 means no
    /// roll is waiting.
    /// </summary>
    public int nextATBRolled;
    public GameObject playerDisplayHolder;

    public int currentHealBonus;
    public int currentAttackBonus;

    //Basic Character Accessors that can be used in place of duplicating the below for player and enemy seperatly

    public HPController hpController
    {
        get { return _hpController; }
        set { _hpController = value; }
    }
    private HPController _hpController;

    /// <summary>
    /// Both MP setters write to their text fields, so maxMPDisplay and currentMPDisplay must be
    /// assigned before any MP value is set.
    /// </summary>
    public int maxMP
    {
        get { return _maxMP; }
        set
        {
            _maxMP = value;
            maxMPDisplay.text = value.ToString();
        }
    }
    private int _maxMP;
    public int currentMP
    {
        get { return _currentMP; }
        set
        {
            _currentMP = value;
            currentMPDisplay.text = value.ToString();
        }
    }
    private int _currentMP;

    public TextMeshProUGUI maxHPDisplay
    {
        get { return _maxHPDisplay; }
        set { _maxHPDisplay = value; }
    }
    public TextMeshProUGUI currentHPDisplay
    {
        get { return _currentHPDisplay; }
        set { _currentHPDisplay = value; }
    }
    public TextMeshProUGUI maxMPDisplay { 
        get { return _maxMPDisplay; } 
        set { _maxMPDisplay = value; }
    }
    public TextMeshProUGUI currentMPDisplay
    {
        get { return _currentMPDisplay; }
        set { _currentMPDisplay = value; }
    }

    public TextMeshProUGUI currentDefenseDisplay
    {
        get { return _currentDefenseDisplay; }
        set { _currentDefenseDisplay = value; }
    }

    public int CurrentDefenseValue
    {
        get { return _currentDefenseValue; }
        set
        {
            _currentDefenseValue = value;
            currentDefenseDisplay.text = value.ToString();
        }
    }
    
    /// <summary>
    /// Backing field for CurrentDefenseValue; writing it directly skips the display update.
    /// </summary>
    public int _currentDefenseValue;
    
    /// <summary>
    /// Changing the flag also shows or hides barrierImage, so that image must be assigned even when
    /// the barrier is only being cleared.
    /// </summary>
    public bool BarrierActive
    {
        get { return _barrierActive; }
        set 
        { 
            _barrierActive = value;
            barrierImage.gameObject.SetActive(value);
        }
    }
    private bool _barrierActive;
    public float barrierActiveLength;
    public float barrierActivetimer;

    [SerializeField]
    private bool _isEnemy;
    public bool isEnemy
    {
        get { return _isEnemy; }
        set { _isEnemy = value; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        // Falls back to an HPController on the same GameObject when none was assigned.
        if(hpController == null)
        {
            hpController = GetComponent<HPController>();
        }
    }

    public void InitNewPlayer()
    {
        // maxMP is set before currentMP copies it, so a new player starts with 4 of 4 MP.
        BarrierActive = false;
        maxMP = 4;
        currentMP = maxMP;
        nextATBRolled = 0;

        hpController.InitHP(ClassSelectController.instance.selectedClass.startingHP);

        // Removes any child objects under the player before the new character is set up.
        DeleteAllChildren();

        // Each stat die is a basic die of the size that the selected class option defines.
        attackDie = DiceController.instance.GetBasicDie(ClassSelectController.instance.selectedClass.attackDieSize);
        defenseDie = DiceController.instance.GetBasicDie(ClassSelectController.instance.selectedClass.defenseDieSize);
        speedDie = DiceController.instance.GetBasicDie(ClassSelectController.instance.selectedClass.speedDieSize);
        magicDie = DiceController.instance.GetBasicDie(ClassSelectController.instance.selectedClass.magicDieSize);

        // The list is assigned by reference, not copied, so playerSpells and the class option
        // share one list.
        playerSpells = ClassSelectController.instance.selectedClass.startingSpells;
    }

    public void ResetStats()
    {
        // Restores defense to 0 and MP to max, and re-inits HP with the current maxHP; dice and
        // spells are left untouched.
        CurrentDefenseValue = 0;
        currentMP = maxMP;
        hpController.InitHP(hpController.maxHP);
    }

    public void TriggerActionSelection()
    {
        CurrentDefenseValue = 0;
        // Pausing stops both ATB gauges and every barrier timer, since each checks gamePaused. It
        // also keeps this gauge from firing again each frame.
        GameManager.instance.gamePaused = true;

        UIManager.instance.ActionSelectDisplay.SetActive(true);

        // The next speed roll is made now so its die face can be shown while the player picks an
        // action.
        nextATBRolled = DiceController.instance.RollDie(speedDie);

        // The sprite set is chosen by face count and indexed by the roll minus one, so a 3 on a
        // six-face die shows d6Faces[2]. Other face counts keep the previous sprite.
        if(speedDie.dieFaces.Count == 4)
        {
            nextATBImage.sprite = DiceController.instance.d4Faces[nextATBRolled-1];
        }
        else if(speedDie.dieFaces.Count == 6)
        {
            nextATBImage.sprite = DiceController.instance.d6Faces[nextATBRolled-1];
        }
        else if(speedDie.dieFaces.Count == 8)
        {
            nextATBImage.sprite = DiceController.instance.d8Faces[nextATBRolled-1];
        }
    }

    public void ExecuteAttack()
    {
        int attackResult = DiceController.instance.RollDie(attackDie);
        // Attacks target the current enemy's HPController, and both menus close once the roll is
        // handed off.
        StartCoroutine(UIManager.instance.ShowAttackDieRoll(attackDie, attackResult, 0, BattleController.instance.currentEnemay.hpController, this));
        
        UIManager.instance.ActionSelectDisplay.SetActive(false);
        UIManager.instance.MagicSelectDisplay.SetActive(false);
    }

    public void ExecuteDefend()
    {
        int defendResult = DiceController.instance.RollDie(defenseDie);

        StartCoroutine(UIManager.instance.ShowDefenseDieRoll(defenseDie, defendResult, 0, this));

        UIManager.instance.ActionSelectDisplay.SetActive(false);
        UIManager.instance.MagicSelectDisplay.SetActive(false);
    }

    public void ExecuteMagic(MagicSpells magicSpell)
    {
        // MP is checked and spent before the die is rolled, so a max of 4 allows four casts until
        // ResetStats. With 0 MP the notification shows and the method returns early, leaving the
        // menus open.
        if (currentMP > 0)
        {
            currentMP--;
        }
        else
        {
            NotificationController.instince.DisplayNoitification("Not enough MP...");
            return;
        }
        int magicResult = DiceController.instance.RollDie(magicDie);

        switch (magicSpell)
        {
            case MagicSpells.Fireball:
                // Fireball targets the current enemy, while CureWound and Barrier pass only the
                // player.
                StartCoroutine(UIManager.instance.ShowFireballDieRoll(magicDie, magicResult, 0, BattleController.instance.currentEnemay.hpController, this));
                break;
            case MagicSpells.CureWound:
                StartCoroutine(UIManager.instance.ShowCureDieRoll(magicDie, magicResult, 0, this));
                break;
            case MagicSpells.Barrier:
                StartCoroutine(UIManager.instance.ShowBarrierDieRoll(magicDie, magicResult, 0, this));
                break;
        }

        UIManager.instance.ActionSelectDisplay.SetActive(false);
        UIManager.instance.MagicSelectDisplay.SetActive(false);
    }

    public void KillCharacter()
    {
        GameManager.instance.BattleLost();
    }


    public int GetDefense()
    {
        return CurrentDefenseValue;
    }

    public int GetHealBonus()
    {
        return currentHealBonus;
    }

    #region Button Functions
    public void SelectMagicCommand()
    {
        AudioManager.instance.click.Play();
        UIManager.instance.ActionSelectDisplay.SetActive(false);
        UIManager.instance.MagicSelectDisplay.SetActive(true);

        // Every spell button is hidden first, then only those for spells in playerSpells are
        // shown, so a spell listed twice still shows one button.
        fireBallButton.SetActive(false);
        cureButton.SetActive(false);
        barrierButton.SetActive(false);

        foreach(MagicSpells spell in playerSpells)
        {
            switch (spell)
            {   
                case MagicSpells.Fireball:
                    fireBallButton.SetActive(true);
                    break;
                case MagicSpells.CureWound:
                    cureButton.SetActive(true);
                    break;
                case MagicSpells.Barrier:
                    barrierButton.SetActive(true);
                    break;
            }
        }

    }

    /// <summary>
    /// Goes back from the magic menu to the action menu without spending MP or rolling.
    /// </summary>
    public void ReturnComand()
    {
        AudioManager.instance.click.Play();
        UIManager.instance.ActionSelectDisplay.SetActive(true);
        UIManager.instance.MagicSelectDisplay.SetActive(false);
    }

    public void FireballCommand()
    {
        AudioManager.instance.click.Play();
        ExecuteMagic(MagicSpells.Fireball);
    }

    public void CureCommand()
    {
        AudioManager.instance.click.Play();
        ExecuteMagic(MagicSpells.CureWound);
    }

    public void BarrierCommand()
    {
        AudioManager.instance.click.Play();
        ExecuteMagic(MagicSpells.Barrier);
    }
    #endregion

    private void DeleteAllChildren()
    {
        // Destroy takes effect at the end of the frame, so the loop can walk the transform's
        // children while destroying them.
        foreach(Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void ExecuteNewATB()
    {
        // Uses the value pre-rolled by TriggerActionSelection when there is one; after
        // InitNewPlayer it is 0, so the speed die is rolled here.
        if (nextATBRolled == 0)
        {
            nextATBRolled = DiceController.instance.RollDie(speedDie);
        }
        aTB.StartATB(nextATBRolled);
    }

    public IEnumerator ActivateBarrier(int timeLength)
    {
        // Showing the barrier also shows barrierImage. With a length of 2, the barrier ends after
        // about two seconds of unpaused play and the image hides again.
        BarrierActive = true;

        barrierActiveLength = timeLength;
        barrierActivetimer = 0;

        while(barrierActivetimer < barrierActiveLength)
        {
            yield return null;
            if (!GameManager.instance.gamePaused)
            {
                barrierActivetimer += Time.deltaTime;
            }
        }
        BarrierActive = false;
    }

    public IEnumerator PlayAttackAnime()
    {
        // Keeps the Attack animator flag on for one second; unlike the barrier timer, this wait
        // also counts paused frames.
        float timer = 0;
        float timerTarget = 1;
        UIManager.instance.PlayerAnimator.SetBool("Attack", true);
        while (timer < timerTarget)
        {
            yield return null;
            timer += Time.deltaTime;
        }
        UIManager.instance.PlayerAnimator.SetBool("Attack", false);
    }
}
