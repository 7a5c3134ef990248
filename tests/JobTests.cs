/*
 * Checks the game end to end. Each test starts on a freshly built scene after its first frame,
 * drives it through the same public methods the buttons and clicks call, or through Program's
 * command loop, and then reads the visible state. That state means the shown screen names, label
 * texts, sprite names and whether sounds are playing. Rolls are made certain by giving every face
 * of a die the same value, and the speed rolls passed to Fight set when each side's bar fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each job in shared/JOBS.md, in its order.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Program writes each report line with Console.WriteLine, so expected output must use the
    /// platform's line ending.
    /// </summary>
    private static readonly string NL = Environment.NewLine;

    [Fact]
    public void TheStartShowsTheMainMenuAloneWithTheMainTheme()
    {
        // With empty input, the first ReadLine returns null and the loop ends, so the output is
        // only the report after the first frame.
        Assert.StartsWith("screens: MainMenu" + NL + "music: mainTheme" + NL, Play(""));
    }

    [Fact]
    public void GoToMenuShowsThatScreenAloneWithTheMainThemeAndTheClick()
    {
        // Keys are GoToMenu arguments; values are the single UIManager field expected to be shown
        // afterwards.
        var screens = new Dictionary<string, string>
        {
            ["MainMenu"] = "MainMenu", ["ClassSelect"] = "CharacterSelectScreen", ["Stats"] = "StatsScreen",
            ["Adventure"] = "AdventureScreen", ["Settings"] = "SettingsScreen", ["RelicShop"] = "RelicStoreScreen", ["Intro"] = "IntroScreen",
        };
        foreach (var screen in screens)
        {
            // Every pass first shows two overlays, starts the boss theme and stops the click. The
            // assertions can then pass only if GoToMenu itself hides the overlays, switches to the
            // main theme and plays the click.
            UIManager.instance.DieRollDisplay.SetActive(true);
            UIManager.instance.PauseMenuDisplay.SetActive(true);
            AudioManager.instance.PlayBossTheme();
            AudioManager.instance.click.Stop();
            UIManager.instance.GoToMenu(screen.Key);
            Assert.Equal(screen.Value, Program.Screens());
            Assert.True(AudioManager.instance.mainTheme.isPlaying && !AudioManager.instance.bossTheme.isPlaying && AudioManager.instance.click.isPlaying);
        }
    }

    [Fact]
    public void ClickingAPortraitSelectsItsClass()
    {
        // Selecting Jukas first proves that a later selection puts the earlier portrait back on
        // its unselected sprite.
        Click("Jukas");
        Click("Phil");
        Assert.Equal(PlayerClass.Phil, ClassSelectController.instance.selectedClass.playerClass);
        foreach (var option in ClassSelectController.instance.classOptions)
        {
            Assert.Equal(option.name == "Phil" ? option.selectedSprite : option.unselectedSprite, option.classImage.sprite);
        }
    }

    [Fact]
    public void NewRunNeedsAClassThenSetsThePlayerUpFromIt()
    {
        // No class is selected yet, so the run does not start: only a notice appears over the main
        // menu, and the player's dice stay unset.
        GameManager.instance.StartNewRun();
        Assert.Equal("MainMenu NotificationScreen", Program.Screens());
        Assert.Equal("Please Select a class for this run...", Notice);
        Assert.Null(Player.attackDie);

        UIManager.instance.HideNotification();
        StartRun("Phil");
        // Changing gold and the monster count between two runs proves the second run resets all
        // four counters.
        GameManager.instance.GoldBalance = 9;
        GameManager.instance.MonstersDefeated = 2;
        StartRun("Phil");
        Assert.Equal("IntroScreen", Program.Screens());
        Assert.Equal(("14", "14", "4", "4"), (Player.currentHPDisplay.text, Player.maxHPDisplay.text, Player.currentMPDisplay.text, Player.maxMPDisplay.text));
        Assert.Equal(new[] { 1, 2, 3, 4 }, Player.attackDie.dieFaces);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Player.speedDie.dieFaces);
        Assert.Equal(new[] { 1, 2, 3, 4 }, Player.defenseDie.dieFaces);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, Player.magicDie.dieFaces);
        // After two runs, the player still has exactly four child objects, its four dice, so a new
        // run does not leave the previous run's dice behind.
        Assert.Equal(4, Player.transform.Cast<Transform>().Count());
        Assert.Equal(new[] { MagicSpells.Fireball }, Player.playerSpells);
        Assert.Equal((0, 0, 0, 0), (GameManager.instance.GoldBalance, GameManager.instance.ExpBalance, GameManager.instance.MonstersDefeated, GameManager.instance.BossesDefeated));
    }

    [Fact]
    public void StartingABattleSetsBothSidesUpAndRunsIt()
    {
        StartRun("Mork");
        GameManager.instance.MonstersDefeated = 2;
        GameManager.instance.BossesDefeated = 1;
        // HP and MP are lowered before InitBattle; the later assertion expects Mork's full 24 HP,
        // the display of 4 MP and zero defense, so starting a battle restores them.
        Player.hpController.TakeDamage(5);
        Player.currentMP = 1;
        GameManager.instance.InitBattle();
        var enemy = BattleController.instance.currentEnemay;
        Assert.Equal("BattleScreen", Program.Screens());
        Assert.NotNull(BattleController.instance.battleBackground.sprite);
        Assert.Equal(("Barbarian", "HeavyMetalBats"), (UIManager.instance.PlayerAnimator.trigger, UIManager.instance.EnemyAnimator.trigger));
        Assert.Equal("Heavy Metal Bats", BattleController.instance.enemyATBDisplay.text);
        // With these counters set, the enemy's max HP may rise above its starting HP, but by no
        // more than 7.
        Assert.InRange(enemy.hpController.maxHP, enemy.startingHP, enemy.startingHP + 2 + 5);
        Assert.Equal(enemy.hpController.maxHP, enemy.hpController.currentHP);
        Assert.Equal(("24", "4", "0"), (Player.currentHPDisplay.text, Player.currentMPDisplay.text, Player.currentDefenseDisplay.text));
        Assert.True(Player.aTB.targetATB > 0 && EnemyATBManager.instence.atbController.targetATB > 0);
        Assert.True(GameManager.instance.inBattle && !GameManager.instance.gamePaused);

        BattleController.instance.StartRandomBossBattle();
        Assert.True(BattleController.instance.currentEnemay.isBoss);
        Assert.True(AudioManager.instance.bossTheme.isPlaying && !AudioManager.instance.mainTheme.isPlaying);
    }

    [Fact]
    public void BarsFillWithGameTimeAndAFullPlayerBarOpensTheActionMenu()
    {
        // Speed rolls of 2 and 4 leave the bars half and a quarter full after 1 second, so a bar
        // takes as many seconds to fill as its speed roll.
        Fight(EnemyType.Semidog, playerSpeed: 2, enemySpeed: 4);
        SceneManager.Run(1);
        Assert.InRange(Player.GetComponent<ATBUIController>().fillImage.fillAmount, 0.49f, 0.51f);
        Assert.InRange(EnemyATBManager.instence.fillImage.fillAmount, 0.24f, 0.26f);
        // At 2.1 seconds, the player's 2-second bar is full and the action menu opens. The
        // next-turn image shows d6-2 because Clancy's speed die is a D6 and every face now shows
        // 2.
        SceneManager.Run(1.1f);
        Assert.Equal("BattleScreen ActionSelectDisplay", Program.Screens());
        Assert.Equal("d6-2", Player.nextATBImage.sprite.name);
        var enemyATB = EnemyATBManager.instence.atbController.currentATB;
        // While the player chooses an action, the enemy bar stays where it was.
        SceneManager.Run(1);
        Assert.Equal(enemyATB, EnemyATBManager.instence.atbController.currentATB);
    }

    [Fact]
    public void AttackRollsThenHitsTheEnemyThroughItsDefence()
    {
        var enemy = Fight(EnemyType.Semigorgon);
        // With both speeds at 100, neither bar fills in these 30 seconds, so nothing acts on its
        // own.
        SceneManager.Run(30);
        Roll(Player.attackDie, 5);
        enemy.CurrentDefenseValue = 2;
        var hp = enemy.hpController.currentHP;
        Player.ExecuteAttack();
        Assert.Equal("BattleScreen DieRollDisplay", Program.Screens());
        Assert.Equal("Attacking...", UIManager.instance.actionTextDisplay.text);
        Settle();
        // An attack roll of 5 against a defense of 2 takes 3 HP.
        Assert.Equal(hp - 3, enemy.hpController.currentHP);
        Assert.InRange(Player.aTB.currentATB, 0, 1);
        Assert.False(GameManager.instance.gamePaused);
        // Clancy's attack plays the shotgun, not the basic attack sound that the enemy uses in the
        // enemy attack test.
        Assert.True(AudioManager.instance.shotgun.isPlaying && !AudioManager.instance.basicAttacks[0].isPlaying);
    }

    [Fact]
    public void DefenceReducesHitsUntilThePlayersNextTurn()
    {
        var enemy = Fight(EnemyType.Semidog);
        Roll(Player.defenseDie, 3);
        Roll(enemy.attackDie, 5);
        Player.ExecuteDefend();
        Settle();
        Assert.Equal("3", Player.currentDefenseDisplay.text);
        enemy.ExecuteAttack();
        Settle();
        // An enemy attack of 5 against the defense roll of 3 takes 2 HP.
        Assert.Equal(Player.hpController.maxHP - 2, Player.hpController.currentHP);
        // A speed of 1 keeps the new turn short; the point is that starting the player's next turn
        // clears the defense to 0.
        Roll(Player.speedDie, 1);
        Player.TriggerActionSelection();
        Assert.Equal(0, Player.CurrentDefenseValue);
    }

    [Fact]
    public void MagicMenuListsKnownSpellsAndFireballHitsByTheMagicRoll()
    {
        var enemy = Fight(EnemyType.Semigorgon, "Phil");
        Player.SelectMagicCommand();
        Assert.Equal("BattleScreen MagicSelectDisplay", Program.Screens());
        // Phil knows only Fireball, so only its button is shown.
        Assert.Equal((true, false, false), (Player.fireBallButton.activeSelf, Player.cureButton.activeSelf, Player.barrierButton.activeSelf));
        Player.ReturnComand();
        Assert.Equal("BattleScreen ActionSelectDisplay", Program.Screens());
        Roll(Player.magicDie, 6);
        enemy.CurrentDefenseValue = 2;
        var hp = enemy.hpController.currentHP;
        Player.FireballCommand();
        Assert.Equal("Casting Fireball...", UIManager.instance.actionTextDisplay.text);
        Settle();
        // A magic roll of 6 against a defense of 2 takes 4 HP, and the cast lowers the MP display
        // from 4 to 3.
        Assert.Equal(hp - 4, enemy.hpController.currentHP);
        Assert.Equal("3", Player.currentMPDisplay.text);
    }

    [Fact]
    public void CureHealsByTheMagicRollAndBarrierHalvesHitsForItsSeconds()
    {
        var enemy = Fight(EnemyType.Semidog, "Carington");
        Roll(Player.magicDie, 3);
        Roll(enemy.attackDie, 6);
        Player.hpController.TakeDamage(10);
        Player.CureCommand();
        Settle();
        // After 10 damage, a cure of 3 leaves the player 7 below max.
        Assert.Equal(Player.hpController.maxHP - 7, Player.hpController.currentHP);
        Player.BarrierCommand();
        Settle();
        Assert.True(Player.barrierImage.gameObject.activeSelf);
        enemy.ExecuteAttack();
        Settle();
        // The barrier halves the enemy's attack roll of 6 to 3, for a total of 10 below max.
        Assert.Equal(Player.hpController.maxHP - 10, Player.hpController.currentHP);
        // The barrier lasts as many seconds as the magic roll, here 3, so it is gone after 3.1
        // more seconds.
        SceneManager.Run(3.1f);
        Assert.False(Player.barrierImage.gameObject.activeSelf);
        Assert.Equal("2", Player.currentMPDisplay.text);
    }

    [Fact]
    public void AFullEnemyBarMakesTheEnemyAttack()
    {
        var enemy = Fight(EnemyType.Semidog, enemySpeed: 1);
        Roll(enemy.attackDie, 3);
        // An enemy speed of 1 fills its bar after 1 second, so by 1.1 seconds its attack roll is
        // on screen.
        SceneManager.Run(1.1f);
        Assert.Equal("BattleScreen DieRollDisplay", Program.Screens());
        Assert.Equal("Attacking...", UIManager.instance.actionTextDisplay.text);
        // A speed of 100 keeps a second enemy turn from coming while Settle runs; Settle runs at
        // most 1000 frames of 0.02 seconds, which is 20 seconds.
        Roll(enemy.speedDie, 100);
        Settle();
        Assert.Equal(Player.hpController.maxHP - 3, Player.hpController.currentHP);
        Assert.True(AudioManager.instance.basicAttacks[0].isPlaying && !AudioManager.instance.shotgun.isPlaying);
    }

    [Fact]
    public void WinningPaysTheRewardsAndShowsTheAdventure()
    {
        var enemy = Fight(EnemyType.Semidog);
        // With 1 HP left, the attack ends the battle in the player's favour.
        enemy.hpController.currentHP = 1;
        Player.ExecuteAttack();
        Settle();
        Assert.Equal("AdventureScreen", Program.Screens());
        // A win adds the enemy's rewards and counts one monster, and the adventure screen labels
        // show the new balances.
        Assert.Equal((enemy.rewardGold, enemy.rewardEXP, 1, 0), (GameManager.instance.GoldBalance, GameManager.instance.ExpBalance, GameManager.instance.MonstersDefeated, GameManager.instance.BossesDefeated));
        Assert.Equal((enemy.rewardGold.ToString(), enemy.rewardEXP.ToString()), (GameManager.instance.currentGoldDisplay.text, GameManager.instance.currentEXPDisplay.text));
        Assert.False(GameManager.instance.inBattle);
    }

    [Fact]
    public void LosingShowsTheResultsAndPlaysTheGameOverTheme()
    {
        var enemy = Fight(EnemyType.Semidog);
        GameManager.instance.MonstersDefeated = 3;
        GameManager.instance.BossesDefeated = 1;
        Player.hpController.currentHP = 1;
        enemy.ExecuteAttack();
        Settle();
        Assert.Equal("RunResultsScreen RunRewardDisplay", Program.Screens());
        var results = ResultsManager.instance;
        Assert.Equal(("3", "1", "11"), (results.MonstersSlain.text, results.BossesSlain.text, results.scoreFinal.text));
        Assert.True(AudioManager.instance.gameOverTheme.isPlaying && !AudioManager.instance.mainTheme.isPlaying);
    }

    [Fact]
    public void PauseFreezesTheBarsAndTheBarrierUntilUnpaused()
    {
        Fight(EnemyType.Semidog, "Carington");
        Roll(Player.magicDie, 2);
        // A magic roll of 2 gives a 2-second barrier. One second of it passes before the pause,
        // and the five paused seconds must not use up the rest.
        Player.BarrierCommand();
        Settle();
        SceneManager.Run(1);
        Click("Pause");
        var (playerATB, enemyATB) = (Player.aTB.currentATB, EnemyATBManager.instence.atbController.currentATB);
        SceneManager.Run(5);
        Assert.Equal("BattleScreen PauseMenuDisplay", Program.Screens());
        Assert.Equal((playerATB, enemyATB), (Player.aTB.currentATB, EnemyATBManager.instence.atbController.currentATB));
        Assert.True(Player.BarrierActive);
        UIManager.instance.UnpauseBattle();
        // After unpausing, 1.1 more seconds passes the barrier's remaining second, and the
        // player's bar moves on from where it froze.
        SceneManager.Run(1.1f);
        Assert.Equal("BattleScreen", Program.Screens());
        Assert.False(Player.BarrierActive);
        Assert.True(Player.aTB.currentATB > playerATB);
    }

    [Fact]
    public void MusicIconTurnsEveryThemeOffThenTheMainThemeOn()
    {
        var audio = AudioManager.instance;
        audio.PlayBossTheme();
        Click("BGM");
        // The first click turns music off and swaps the icon; the second turns it back on with the
        // main theme, not the boss theme that was playing before.
        Assert.Equal("bgm-off", audio.BMGDisplay.sprite.name);
        Assert.False(audio.mainTheme.isPlaying || audio.bossTheme.isPlaying || audio.gameOverTheme.isPlaying);
        Click("BGM");
        Assert.Equal("bgm-on", audio.BMGDisplay.sprite.name);
        Assert.True(audio.mainTheme.isPlaying);
    }

    [Fact]
    public void MagicShopSellsEachSpellNotYetOwnedForGold()
    {
        StartRun("Phil");
        GameManager.instance.GoldBalance = 60;
        UIManager.instance.GoToMenu("MagicShop");
        var shop = MagicShop.instance;
        Assert.Equal("60", shop.currentBalance.text);
        // Phil already knows Fireball, so only the other two spells are offered.
        Assert.Equal((false, true, true), (shop.fireball.activeSelf, shop.cure.activeSelf, shop.barrier.activeSelf));
        shop.BuyBarrierCommand();
        // Barrier brings 60 gold down to 40, then hides its button and adds the spell.
        Assert.Equal(("40", false), (shop.currentBalance.text, shop.barrier.activeSelf));
        Assert.Contains(MagicSpells.Barrier, Player.playerSpells);
        shop.BuyCureCommand();
        // At 40 gold, Cure cannot be bought: a notice appears, and the gold and the button stay as
        // they were.
        Assert.Equal("Need more coin my friend...", Notice);
        Assert.Equal((40, true), (GameManager.instance.GoldBalance, shop.cure.activeSelf));
    }

    [Fact]
    public void EXPShopShowsAndBuysEachUpgrade()
    {
        StartRun("Clancy");
        GameManager.instance.ExpBalance = 40;
        UIManager.instance.GoToMenu("EXPShop");
        var shop = EXPManager.instance;
        Assert.Equal("EXPStoreScreen", Program.Screens());
        Assert.Equal(("40", "20", "22"), (shop.currentEXP.text, shop.hpCurrentDisplay.text, shop.hpNewDisplay.text));
        // Upgrades are shown as faces. The attack moves from a lowest face of 1 to 2, and the
        // speed from a highest face of 6 to 5.
        Assert.Equal(("d8-1", "d8-2", "d6-6", "d6-5"), (shop.attackCurrentFace.sprite.name, shop.attckNewFace.sprite.name, shop.speedCurrentFace.sprite.name, shop.speedNewFace.sprite.name));
        shop.UpgradeHP();
        // The HP upgrade raises max HP from 20 to 22 for 10 EXP, and the next offer becomes 24.
        Assert.Equal((22, "30", "24"), (Player.hpController.maxHP, shop.currentEXP.text, shop.hpNewDisplay.text));
        shop.UpgradeAttack();
        Assert.Equal(new[] { 2, 2, 3, 4, 5, 6, 7, 8 }, Player.attackDie.dieFaces);
        Assert.Equal("d8-2", shop.attackCurrentFace.sprite.name);
        shop.UpgradeSpeed();
        // The speed upgrade lowers the highest face, in line with a bar taking as many seconds to
        // fill as the speed roll; the two die upgrades together spend the remaining 30 EXP.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 5 }, Player.speedDie.dieFaces);
        Assert.Equal(0, GameManager.instance.ExpBalance);
    }

    [Fact]
    public void QuittingARunMidRollLeavesTheResultsWithTheGameOverTheme()
    {
        // A speed of 1 brings the player's turn after 1 second, so the attack starts a roll before
        // the pause and the quit.
        Fight(EnemyType.Semigorgon, playerSpeed: 1);
        Roll(Player.attackDie, 1);
        SceneManager.Run(1.1f);
        Player.ExecuteAttack();
        Click("Pause");
        UIManager.instance.QuitRun();
        // Twenty seconds lets the interrupted roll finish; the run must stay on the results
        // screen, not return to battle.
        SceneManager.Run(20);
        Assert.Equal("RunResultsScreen RunRewardDisplay", Program.Screens());
        Assert.True(AudioManager.instance.gameOverTheme.isPlaying && !AudioManager.instance.mainTheme.isPlaying);
        Assert.False(GameManager.instance.inBattle);
    }

    [Fact]
    public void ANoticeShowsItsMessageUntilHidden()
    {
        NotificationController.instince.DisplayNoitification("Hello");
        Assert.Equal(("MainMenu NotificationScreen", "Hello"), (Program.Screens(), Notice));
        UIManager.instance.HideNotification();
        Assert.Equal("MainMenu", Program.Screens());
    }

    [Fact]
    public void QuitGameEndsTheStart()
    {
        // Each line is echoed before it runs. QuitGame sets the quit flag, which stops the loop
        // before the second line is read, so "Stats" never appears in the output.
        var output = Play("UIManager.QuitGame\nUIManager.GoToMenu Stats\n");
        Assert.Contains("> UIManager.QuitGame", output);
        Assert.DoesNotContain("Stats", output);
    }
}
