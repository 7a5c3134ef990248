/*
 * Starts a battle against a given enemy and drives the scene, audio, animators and shared game
 * state into battle mode. The player side is read from ClassSelectController, so a class option
 * should be selected before a battle starts. StartBattle sets the visuals, scales the enemy's HP
 * from GameManager's defeat counters, resets the player, and starts both sides' ATB before
 * clearing the pause flag and setting inBattle. The two random entry points only choose an enemy
 * through EnemyManager and hand it to StartBattle.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleController : MonoBehaviour
{
    public static BattleController instance;
    public TextMeshProUGUI playerATBDisplay;
    public TextMeshProUGUI enemyATBDisplay;
    public List<Sprite> battleBackgrounds;
    public Image battleBackground;
    public GameObject enemyDisplay;
    public GameObject playerDisplay;
    public IEnemy currentEnemay;
    private void Awake()
    {
        // The first instance to wake keeps the static slot, and later ones leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void StartBattle(IEnemy enemy)
    {
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count -
        // 1, and the list needs at least one sprite.
        battleBackground.sprite = battleBackgrounds[Random.Range(0, battleBackgrounds.Count)];
        UIManager.instance.GoToMenu("Battle");
        if (enemy.isBoss)
        {
            AudioManager.instance.PlayBossTheme();
        }

        // PlayerClass.None and any unlisted class fire no player animator trigger.
        switch (ClassSelectController.instance.selectedClass.playerClass)
        {
            case PlayerClass.Clancy:
                UIManager.instance.PlayerAnimator.SetTrigger("Warrior");
                break;
            case PlayerClass.Jukas:
                UIManager.instance.PlayerAnimator.SetTrigger("Rogue");
                break;
            case PlayerClass.Phil:
                UIManager.instance.PlayerAnimator.SetTrigger("Mage");
                break;
            case PlayerClass.Freddie:
                UIManager.instance.PlayerAnimator.SetTrigger("Bard");
                break;
            case PlayerClass.Carington:
                UIManager.instance.PlayerAnimator.SetTrigger("Paladin");
                break;
            case PlayerClass.Mork:
                UIManager.instance.PlayerAnimator.SetTrigger("Barbarian");
                break;
            case PlayerClass.None:
                break;
            default:
                break;
        }

        // Enemy types not listed here fire no enemy animator trigger.
        switch (enemy.enemyType)
        {
            case EnemyType.HeavyMetalBats:
                UIManager.instance.EnemyAnimator.SetTrigger("HeavyMetalBats");
                break;
            case EnemyType.Semidog:
                UIManager.instance.EnemyAnimator.SetTrigger("Semidog");
                break;
            case EnemyType.Semigorgon:
                UIManager.instance.EnemyAnimator.SetTrigger("Semigorgon");
                break;
            case EnemyType.Hecknah:
                UIManager.instance.EnemyAnimator.SetTrigger("Hecknah");
                break;
            case EnemyType.Brainskinner:
                UIManager.instance.EnemyAnimator.SetTrigger("Brainskinner");
                break;
            default:
                break;
        }

        currentEnemay = enemy;
        enemyATBDisplay.text = enemy.enemyName;
        playerATBDisplay.text = ClassSelectController.instance.selectedClass.playerClass.ToString();
        // Both integer ranges exclude their upper bound, so with startingHP 10, 2 monsters and 1
        // boss defeated, the bonuses are 0 to 2 and 0 to 5, giving 10 to 17 HP.
        currentEnemay.hpController.InitHP(enemy.startingHP + Random.Range(0, GameManager.instance.MonstersDefeated + 1) + Random.Range(0, (GameManager.instance.BossesDefeated + 1 ) * 3));
        // The player's stats are reset before either side's ATB is started, and the pause and
        // battle flags are set only after both have started.
        PlayerController.instance.ResetStats();
        PlayerController.instance.ExecuteNewATB();
        currentEnemay.ExecuteNewATB();
        GameManager.instance.gamePaused = false;
        GameManager.instance.inBattle = true;
    }

    public void StartRandomMonsterBattle()
    {
        StartBattle(EnemyManager.instance.GetRadomMonster());
    }

    public void StartRandomBossBattle()
    {
        StartBattle(EnemyManager.instance.GetRandomBoss());
    }
}
