/*
 * Holds run-wide state as a singleton: the pause and battle flags, gold and experience balances,
 * and monster and boss defeat counts. Setting GoldBalance or ExpBalance writes the new value to
 * its text display at once, so both display fields must be assigned before either setter runs.
 * StartNewRun resets these values only once a class has been chosen. BattleWin and BattleLost
 * pause play, clear inBattle and switch screens through UIManager. UIManager's die-roll coroutines
 * also set and clear gamePaused around each roll.
 */
using UnityEngine;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public bool inBattle;
    /// <summary>
    /// Starts true, so play stays paused until UnPauseBattle or a finished die roll clears it.
    /// </summary>
    public bool gamePaused=true;
    private int _goldBalance;
    private int _expBalance;

    [SerializeField]
    private TextMeshProUGUI _currentGoldDisplay;
    [SerializeField]
    private TextMeshProUGUI _currentExpDisplay;
    

    /// <summary>
    /// Compound updates such as += in BattleWin also go through this setter, so the display
    /// refreshes each time.
    /// </summary>
    public int GoldBalance { get => _goldBalance; set {
        _goldBalance = value;
        currentGoldDisplay.text = value.ToString();
    } }
    public int ExpBalance { get => _expBalance; set {
        _expBalance = value;
        currentEXPDisplay.text = value.ToString();
    } }

     public TextMeshProUGUI currentGoldDisplay { get => _currentGoldDisplay; set => _currentGoldDisplay = value; }
    public TextMeshProUGUI currentEXPDisplay { get => _currentExpDisplay; set => _currentExpDisplay = value; }

    public int MonstersDefeated;
    public int BossesDefeated;

    /// <summary>
    /// Only the first GameManager to wake claims the static instance; later ones leave it
    /// unchanged.
    /// </summary>
    private void Awake() {
        if (instance == null){
            instance = this;
        }
    }

    public void StartNewRun() {
        // Without a selected class nothing is reset and only a notification is shown.
        if (ClassSelectController.instance.selectedClass != null){
            UIManager.instance.GoToMenu("Intro");
            PlayerController.instance.InitNewPlayer();
            GoldBalance = 0;
            ExpBalance = 0;
            MonstersDefeated = 0;
            BossesDefeated = 0;
        }else{
            NotificationController.instince.DisplayNoitification("Please Select a class for this run...");
        }
    }
    public void EndRun() {
        gamePaused = true;
        inBattle = false;
    }

    public void PauseBattle() {
        gamePaused = true;
        UIManager.instance.PauseMenuDisplay.SetActive(true);
    }
    public void UnPauseBattle() {
        UIManager.instance.PauseMenuDisplay.SetActive(false);
        gamePaused = false;
    }
    public void BattleWin(IEnemy defeatedEnemy){
        // Boss and regular wins are counted apart, but rewards are added either way; for example,
        // 10 reward gold on a balance of 5 gives 15.
        if (defeatedEnemy.isBoss){
            BossesDefeated++;
        }else{
            MonstersDefeated++;
        }
        gamePaused = true;
        GoldBalance += defeatedEnemy.rewardGold;
        ExpBalance += defeatedEnemy.rewardEXP;
        inBattle = false;
        UIManager.instance.GoToMenu("Adventure");
    }
    public void BattleLost() {
        gamePaused = true;
        inBattle = false;
        UIManager.instance.GoToMenu("Results");
    }
    public void InitBattle() {
        // Every battle started here uses the same enemy type.
        BattleController.instance.StartBattle(EnemyManager.instance.GetEnemy(EnemyType.HeavyMetalBats));
    }
}
