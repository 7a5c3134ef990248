/*
 * Enemy combatant driven by the enemy ATB gauge. When the gauge fills, TriggerActionSelection
 * clears last turn's defense and picks attack, defend or a spell by enemy type and chance. Each
 * action rolls the matching CustomDie through DiceController and hands the roll to a UIManager
 * coroutine, with the player's HPController as the target for attacks and fireballs. ExecuteNewATB
 * rolls the speed die to set the next wait, and KillCharacter reports the win to GameManager.
 * Serialized fields are exposed through plain get/set properties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public enum EnemyType
{
    HeavyMetalBats,
    Semidog,
    Semigorgon,
    Hecknah,
    Brainskinner
}

public class HeavyMetalBats : MonoBehaviour, IEnemy, ICharacter
{
    [SerializeField]
    private EnemyType _enemyType;
    public EnemyType enemyType
    {
        get { return _enemyType; }
        set { _enemyType = value; }
    }

    [SerializeField]
    private string _enemyName;
    public string enemyName
    {
        get { return _enemyName; }
        set { _enemyName = value; }
    }

    [SerializeField]
    private CustomDie _attackDie;
    public CustomDie attackDie
    {
        get { return _attackDie; }
        set { _attackDie = value; }
    }
    [SerializeField]
    private CustomDie _speedDie;
    public CustomDie speedDie
    {
        get { return _speedDie; }
        set { _speedDie = value; }
    }
    [SerializeField]
    private CustomDie _defenseDie;
    public CustomDie defenseDie
    {
        get { return _defenseDie; }
        set { _defenseDie = value; }
    }
    [SerializeField]
    private CustomDie _magicDie;
    public CustomDie magicDie
    {
        get { return _magicDie; }
        set { _magicDie = value; }
    }

    [SerializeField]
    private List<MagicSpells> _magicSpells;
    public List<MagicSpells> magicSpells
    {
        get { return _magicSpells; }
        set { _magicSpells = value; }
    }

    [SerializeField]
    private int _startingHP;
    public int startingHP
    {
        get { return _startingHP; }
        set { _startingHP = value; }
    }
    [SerializeField]
    private HPController _hpController;
    public HPController hpController
    {
        get { return _hpController; }
        set { _hpController = value; }
    }
    [SerializeField]
    private int _rewardGold;
    public int rewardGold
    {
        get { return _rewardGold; }
        set { _rewardGold = value; }
    }
    [SerializeField]
    private int _rewardEXP;
    public int rewardEXP
    {
        get { return _rewardEXP; }
        set { _rewardEXP = value; }
    }

    //UI Elements
    [SerializeField]
    private TextMeshProUGUI _maxHPDisplay;
    public TextMeshProUGUI maxHPDisplay
    {
        get { return _maxHPDisplay; }
        set { _maxHPDisplay = value; }
    }
    [SerializeField]
    private TextMeshProUGUI _currentHPDisplay;
    public TextMeshProUGUI currentHPDisplay
    {
        get { return _currentHPDisplay; }
        set { _currentHPDisplay = value; }
    }
    [SerializeField]
    private TextMeshProUGUI _currentDefenseDisplay;
    public TextMeshProUGUI currentDefenseDisplay
    {
        get { return _currentDefenseDisplay; }
        set { _currentDefenseDisplay = value; }
    }
    [SerializeField]
    private int _currentDefenseValue;
    /// <summary>
    /// Every write also updates currentDefenseDisplay, so that text field must be assigned before
    /// Start sets the value to 0.
    /// </summary>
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
    /// Set and cleared by ActivateBarrier; the length and timer below hold its countdown.
    /// </summary>
    public bool BarrierActive { get; set; }
    private float barrierActiveLength;
    private float barrierActivetimer;
    [SerializeField]
    private bool _isBoss;
    public bool isBoss
    {
        get { return _isBoss; }
        set { _isBoss = value; }
    }

    [SerializeField]
    private bool _isEnemy;
    public bool isEnemy
    {
        get { return _isEnemy; }
        set { _isEnemy = value; }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Zeroing through the property also shows 0 on screen; hpController falls back to the
        // HPController on the same object when none is assigned.
        CurrentDefenseValue = 0;
        if (hpController == null)
        {
            hpController = GetComponent<HPController>();
        }
    }


    public void ExecuteAttack()
    {
        int attackResult = DiceController.instance.RollDie(attackDie);
        // The player's HPController goes to UIManager as the target. The coroutine runs on this
        // enemy, so Unity stops it if this object is destroyed or deactivated.
        StartCoroutine(UIManager.instance.ShowAttackDieRoll(attackDie, attackResult, 0, PlayerController.instance.hpController, this));
    }

    public void ExecuteDefend()
    {
        int defendResult = DiceController.instance.RollDie(defenseDie);

        // This method does not change CurrentDefenseValue itself; it only hands the roll and this
        // enemy to UIManager.
        StartCoroutine(UIManager.instance.ShowDefenseDieRoll(defenseDie, defendResult, 0, this));
    }

    public void ExecuteMagic(MagicSpells magicSpell)
    {
        // Enemies spend no MP, and the die is rolled before the switch; a spell other than
        // Fireball or CureWound matches no case and starts no coroutine.
        int magicResult = DiceController.instance.RollDie(magicDie);

        switch (magicSpell)
        {
            case MagicSpells.Fireball:
                StartCoroutine(UIManager.instance.ShowFireballDieRoll(magicDie, magicResult, 0, PlayerController.instance.hpController, this));
                break;
            case MagicSpells.CureWound:
                StartCoroutine(UIManager.instance.ShowCureDieRoll(magicDie, magicResult, 0, this));
                break;
        }
    }

    public int GetDefense()
    {
        return CurrentDefenseValue;
    }

    public int GetHealBonus()
    {
        // Enemies get no heal bonus, while the player reports currentHealBonus.
        return 0;
    }

    public void KillCharacter()
    {
        // This enemy's death counts as a battle win, and the enemy itself is passed to
        // GameManager.
        GameManager.instance.BattleWin(this);
    }


    public void TriggerActionSelection()
    {
        // Defense lasts only until this enemy's next turn, because it is cleared before the new
        // action is picked.
        CurrentDefenseValue = 0;
        int r = 0;
        switch (enemyType)
        {
            case EnemyType.HeavyMetalBats:
                // The float cast avoids integer division, which would give 0 for any HP below max.
                // For example, 4 of 10 HP gives 0.4, which is under 0.5, so the low-health branch
                // runs.
                if ((float)hpController.currentHP / hpController.maxHP < .5f) //If the health is lower than half of max health, mostly defend
                {
                    // Random.Range(1, 4) returns 1, 2 or 3, so the enemy attacks one time in three
                    // and defends two times in three.
                    if(Random.Range(1, 4) == 1)
                    {
                        ExecuteAttack();
                    }
                    else
                    {
                        ExecuteDefend();
                    }
                }
                else //If health is over half, just normal attack
                {
                    ExecuteAttack();
                }
                break;
            case EnemyType.Semidog: //Just normal attacks
                ExecuteAttack();
                break;
            case EnemyType.Semigorgon: //20% chance to cast fireball, 10% chance to cast cure, 10% chance to defend, and 60% chance to attack
                // Random.Range(0, 10) returns 0 to 9: 0 and 1 cast Fireball, 2 casts CureWound, 3
                // defends, and 4 to 9 attack.
                r = Random.Range(0, 10);
                if (r == 0 || r == 1)
                {
                    ExecuteMagic(MagicSpells.Fireball);
                }
                else if (r == 2)
                {
                    ExecuteMagic(MagicSpells.CureWound);
                }
                else if (r == 3)
                {
                    ExecuteDefend();
                }
                else
                {
                    ExecuteAttack();
                }
                break;
            case EnemyType.Hecknah: //20% chance to cast fireball, 10% chance to cast cure, and 70% chance to attack
                // This uses the same 0 to 9 roll as Semigorgon but has no defend slot, so 3 to 9
                // all attack.
                r = Random.Range(0, 10);
                if (r == 0 || r == 1)
                {
                    ExecuteMagic(MagicSpells.Fireball);
                }
                else if (r == 2)
                {
                    ExecuteMagic(MagicSpells.CureWound);
                }
                else
                {
                    ExecuteAttack();
                }
                break;
            case EnemyType.Brainskinner: //20% chance to cast fireball, 10% chance to cast cure, and 70% chance to attack
                // Brainskinner uses exactly the Hecknah table.
                r = Random.Range(0, 10);
                if (r == 0 || r == 1)
                {
                    ExecuteMagic(MagicSpells.Fireball);
                }
                else if (r == 2)
                {
                    ExecuteMagic(MagicSpells.CureWound);
                }
                else
                {
                    ExecuteAttack();
                }
                break;
        }
    }

    public void ExecuteNewATB()
    {
        // The speed roll becomes the next wait in seconds on the gauge behind
        // EnemyATBManager.instence; a roll of 5 means five seconds of unpaused battle time.
        EnemyATBManager.instence.atbController.StartATB(DiceController.instance.RollDie(speedDie));
    }

    public IEnumerator ActivateBarrier(int timeLength)
    {
        // The timer advances only on unpaused frames, starting after the first yield, so a length
        // of 3 keeps the barrier for about three seconds of unpaused play.
        BarrierActive = true;

        barrierActiveLength = timeLength;
        barrierActivetimer = 0;

        while (barrierActivetimer < barrierActiveLength)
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
        // Waits a single frame and plays nothing, so a caller waiting on it resumes next frame.
        yield return null;
    }
}
