/*
 * Switches between full-screen menus and runs the animated dice rolls that resolve each battle
 * action. GoToMenu hides every menu, shows the one named by a string key and picks its music. It
 * then closes the battle overlays and the pause menu, so any screen change also closes an open
 * roll display. Each Show...DieRoll coroutine pauses play, flickers random faces through
 * DiceController and holds the real result for two seconds. It then applies the effect through
 * HPController or ICharacter, starts the actor's next ATB and unpauses. The roll values come from
 * the caller; these coroutines only display and apply them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;


    /// <summary>
    /// Full screens, all switched off by GoToMenu before it shows the requested one.
    /// </summary>
    public GameObject MainMenu;
    public GameObject CharacterSelectScreen;
    public GameObject StatsScreen;
    public GameObject AdventureScreen;
    public GameObject BattleScreen;

    /// <summary>
    /// Battle overlays and the pause menu, all hidden at the end of every GoToMenu call.
    /// </summary>
    public GameObject ActionSelectDisplay;
    public GameObject MagicSelectDisplay;
    public GameObject MonsterAttackDisplay;
    public GameObject DieRollDisplay;
    public GameObject PauseMenuDisplay;

    public GameObject RunResultsScreen;
    /// <summary>
    /// Shown only in the Results case and not hidden by GoToMenu.
    /// </summary>
    public GameObject RunRewardDisplay;

    public GameObject MagicStoreScreen;
    public GameObject RelicStoreScreen;
    public GameObject EXPStoreScreen;
    public GameObject SettingsScreen;
    public GameObject IntroScreen;

    /// <summary>
    /// GoToMenu does not touch this panel; only Start, ShowNotification and HideNotification change
    /// it.
    /// </summary>
    public GameObject NotificationScreen;

    public Animator PlayerAnimator;
    public Animator EnemyAnimator;

    /// <summary>
    /// Names the action in progress while the die rolls.
    /// </summary>
    public TextMeshProUGUI actionTextDisplay;

    /// <summary>
    /// Only the first UIManager to wake becomes the instance; later ones leave it unchanged.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    void Start(){
        // The notification panel is hidden after the main menu appears, so play starts on the main
        // menu alone.
        GoToMenu("MainMenu");
        NotificationScreen.SetActive(false);
    }

    public void QuitGame() {
        AudioManager.instance.click.Play();
        Application.Quit();
    }

    /// <summary>
    /// Keys must match a case exactly; an unknown key such as "Adventrue" raises no error and
    /// leaves every menu hidden.
    /// </summary>
    public void GoToMenu(string selectedScreen) {
        AudioManager.instance.click.Play();
        MainMenu.SetActive(false);
        CharacterSelectScreen.SetActive(false);
        StatsScreen.SetActive(false);
        AdventureScreen.SetActive(false);
        BattleScreen.SetActive(false);
        RunResultsScreen.SetActive(false);
        MagicStoreScreen.SetActive(false);
        RelicStoreScreen.SetActive(false);
        EXPStoreScreen.SetActive(false);
        SettingsScreen.SetActive(false);
        IntroScreen.SetActive(false);
        
        
        // Results plays the game over theme and every other case but Battle the main theme, so
        // battle music is left to whatever started the fight.
        switch (selectedScreen)
        {
            case "MainMenu":
                AudioManager.instance.PlayMainTheme();
                MainMenu.SetActive(true);
                break;
            case "ClassSelect":
                AudioManager.instance.PlayMainTheme();
                CharacterSelectScreen.SetActive(true);
                break;
            case "Stats":
                AudioManager.instance.PlayMainTheme();
                StatsScreen.SetActive(true);
                break;
            case "Adventure":
                AudioManager.instance.PlayMainTheme();
                AdventureScreen.SetActive(true);
                break;
            case "Battle":
                BattleScreen.SetActive(true);
                break;
            case "MagicShop":
                AudioManager.instance.PlayMainTheme();
                // The shop is set up before its screen becomes visible.
                MagicShop.instance.InitShop();
                MagicStoreScreen.SetActive(true);
                break;
            case "RelicShop":
                AudioManager.instance.PlayMainTheme();
                RelicStoreScreen.SetActive(true);
                break;
            case "Results":
                AudioManager.instance.PlayGameOverTheme();
                // Results are filled in before the reward panel and results screen appear.
                ResultsManager.instance.DisplayResults();
                RunRewardDisplay.SetActive(true);
                RunResultsScreen.SetActive(true);
                break;
            case "EXPShop":
                AudioManager.instance.PlayMainTheme();
                EXPManager.instance.InitShop();
                EXPStoreScreen.SetActive(true);
                break;
            case "Settings":
                AudioManager.instance.PlayMainTheme();
                SettingsScreen.SetActive(true);
                break;
            case "Intro":
                AudioManager.instance.PlayMainTheme();
                IntroScreen.SetActive(true);
                break;
        }
        // This runs after the switch, so even the Battle case opens with every overlay and the
        // pause menu closed.
        ActionSelectDisplay.SetActive(false);
        MagicSelectDisplay.SetActive(false);
        MonsterAttackDisplay.SetActive(false);
        DieRollDisplay.SetActive(false);
        PauseMenuDisplay.SetActive(false);
    }

    /// <summary>
    /// Shows Results first; EndRun then sets the pause flag and clears inBattle.
    /// </summary>
    public void QuitRun() {
        AudioManager.instance.click.Play();
        GoToMenu("Results");
        GameManager.instance.EndRun();
    }
    /// <summary>
    /// Forwards to GameManager, which hides the pause menu and clears gamePaused.
    /// </summary>
    public void UnpauseBattle() {
        GameManager.instance.UnPauseBattle();
    }

    public void ShowNotification() {
        NotificationScreen.SetActive(true);
    }

    public void HideNotification() {
        NotificationScreen.SetActive(false);
    }

    /// <summary>
    /// The caller passes the result already rolled, and the loop below only flickers faces. The
    /// roll plus the modifier goes to TakeDamage, where the target's defense and barrier reduce it.
    /// </summary>
    public IEnumerator ShowAttackDieRoll(CustomDie die, int damageRoll, int damageModifier, HPController targetHP, ICharacter attackingCharacter) {

    AudioManager.instance.PlayDieRoll();
    // Stays paused for the whole roll and is cleared only after the damage lands and the ATB
    // restarts.
    GameManager.instance.gamePaused = true;
        DieRollDisplay.SetActive(true);
        actionTextDisplay.text = "Attacking...";
        // The attack animation runs as its own coroutine alongside the die flicker.
        StartCoroutine(attackingCharacter.PlayAttackAnime());
        // The delay starts at 0.03 s and grows by a random 0.01 to 0.06 s each pass until it
        // passes 0.25 s, and each pass shows four faces. With steps of 0.05 the delays are 0.03,
        // 0.08, 0.13, 0.18 and 0.23, so five passes show twenty faces that slow down.
        for (float animationSpeed = 0.03f; animationSpeed <= 0.25f; animationSpeed = animationSpeed + Random.Range(0.01f, 0.06f)){
				DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
        }
        // The real result appears last and is held for two seconds before the effect applies.
        DiceController.instance.DisplayDieFace(die, damageRoll);
		yield return new WaitForSeconds(2f);

        DieRollDisplay.SetActive(false);
        // Damage is applied before ExecuteNewATB, so a kill from TakeDamage happens before the
        // attacker's next ATB starts.
        targetHP.TakeDamage(damageRoll + damageModifier);
        attackingCharacter.ExecuteNewATB();
        GameManager.instance.gamePaused = false;
        // Reads selectedClass, so a class must be set. Player attacks as Clancy play the shotgun;
        // enemy attacks and other classes play the basic attack sound.
        if(ClassSelectController.instance.selectedClass.playerClass==PlayerClass.Clancy && attackingCharacter.isEnemy==false)
        {
            
            AudioManager.instance.shotgun.Play();
        }
        else
        {
        AudioManager.instance.PlayBasicAttack();
        }
    }
    /// <summary>
    /// Same flow as the attack roll but with no attack animation. Damage still goes through
    /// TakeDamage, so the target's defense and barrier reduce fireball hits too.
    /// </summary>
    public IEnumerator ShowFireballDieRoll(CustomDie die, int damageRoll, int damageModifier, HPController targetHP, ICharacter attackingCharacter) {

        AudioManager.instance.PlayDieRoll();
        GameManager.instance.gamePaused = true;
        DieRollDisplay.SetActive(true);
        actionTextDisplay.text = "Casting Fireball...";
        for (float animationSpeed = 0.03f; animationSpeed <= 0.25f; animationSpeed = animationSpeed + Random.Range(0.01f, 0.06f)){
				DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
        }
        DiceController.instance.DisplayDieFace(die, damageRoll);
		yield return new WaitForSeconds(2f);
        DieRollDisplay.SetActive(false);
        targetHP.TakeDamage(damageRoll + damageModifier);
        attackingCharacter.ExecuteNewATB();
        GameManager.instance.gamePaused = false;
        AudioManager.instance.fireball.Play();
    }
    /// <summary>
    /// The defense roll replaces CurrentDefenseValue instead of adding to it; for example, roll 3
    /// with modifier 1 sets defense 4, and a later 6-damage hit then deals 2.
    /// </summary>
    public IEnumerator ShowDefenseDieRoll(CustomDie die, int defenseRoll, int defenseModifier, ICharacter defendingCharacter) {

        AudioManager.instance.PlayDieRoll();
        GameManager.instance.gamePaused = true;
        DieRollDisplay.SetActive(true);
        actionTextDisplay.text = "Defending...";
        for (float animationSpeed = 0.03f; animationSpeed <= 0.25f; animationSpeed = animationSpeed + Random.Range(0.01f, 0.06f)){
				DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
        }
        DiceController.instance.DisplayDieFace(die, defenseRoll);
		yield return new WaitForSeconds(2f);
        DieRollDisplay.SetActive(false);
        defendingCharacter.CurrentDefenseValue = defenseRoll + defenseModifier;
        defendingCharacter.ExecuteNewATB();
        GameManager.instance.gamePaused = false;
        AudioManager.instance.defend.Play();
    }
    public IEnumerator ShowBarrierDieRoll(CustomDie die, int magicRoll, int magicModifier, ICharacter defendingCharacter ) {

        AudioManager.instance.PlayDieRoll();
        GameManager.instance.gamePaused = true;
        DieRollDisplay.SetActive(true);
        actionTextDisplay.text = "Casting Barrier...";
        for (float animationSpeed = 0.03f; animationSpeed <= 0.25f; animationSpeed = animationSpeed + Random.Range(0.01f, 0.06f)){
				DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
        }
        DiceController.instance.DisplayDieFace(die, magicRoll);
		yield return new WaitForSeconds(2f);
        DieRollDisplay.SetActive(false);
        // The barrier strength is the roll plus the modifier, and its coroutine is started on this
        // UIManager rather than on the character.
        StartCoroutine(defendingCharacter.ActivateBarrier(magicRoll+magicModifier));
        defendingCharacter.ExecuteNewATB();
        GameManager.instance.gamePaused = false;
        AudioManager.instance.barrier.Play();
    }
    /// <summary>
    /// Healing goes through HealDamage and is capped at maxHP; for example, a character at 8 of 10
    /// HP with a cure of 3 plus 1 ends at 10.
    /// </summary>
    public IEnumerator ShowCureDieRoll(CustomDie die, int healRoll, int healModifier, ICharacter healingCharacter ) {
        AudioManager.instance.PlayDieRoll();
        GameManager.instance.gamePaused = true;
        DieRollDisplay.SetActive(true);
        actionTextDisplay.text = "Casting Cure...";
        for (float animationSpeed = 0.03f; animationSpeed <= 0.25f; animationSpeed = animationSpeed + Random.Range(0.01f, 0.06f)){
				DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
                DiceController.instance.DisplayRandomDieFace(die);
				yield return new WaitForSeconds(animationSpeed);
        }
        DiceController.instance.DisplayDieFace(die, healRoll);
		yield return new WaitForSeconds(2f);
        DieRollDisplay.SetActive(false);
        healingCharacter.hpController.HealDamage(healRoll+healModifier);
        healingCharacter.ExecuteNewATB();
        GameManager.instance.gamePaused = false;
        AudioManager.instance.cure.Play();
    }
}
