using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The game's singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on the start's scene after its first frame.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        GameScene.Build();
        SceneManager.RunFrame();
    }

    protected static PlayerController Player => PlayerController.instance;

    protected static string Notice => NotificationController.instince.messageDisplay.text;

    protected static void Click(string name)
    {
        SceneManager.objects.First(o => o.name == name).GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
    }

    protected static void StartRun(string hero)
    {
        Click(hero);
        GameManager.instance.StartNewRun();
    }

    /// <summary>
    /// Every face of the die shows the value, so its rolls are known.
    /// </summary>
    protected static void Roll(CustomDie die, int face)
    {
        die.dieFaces = die.dieFaces.Select(_ => face).ToList();
    }

    /// <summary>
    /// A new run and a battle against the enemy; the speeds set when each side acts.
    /// </summary>
    protected static HeavyMetalBats Fight(EnemyType type, string hero = "Clancy", int playerSpeed = 100, int enemySpeed = 100)
    {
        StartRun(hero);
        var enemy = (HeavyMetalBats)EnemyManager.instance.GetEnemy(type);
        Roll(Player.speedDie, playerSpeed);
        Roll(enemy.speedDie, enemySpeed);
        BattleController.instance.StartBattle(enemy);
        return enemy;
    }

    /// <summary>
    /// Runs frames until the die roll on screen has been applied.
    /// </summary>
    protected static void Settle()
    {
        for (int frame = 0; frame < 1000 && UIManager.instance.DieRollDisplay.activeSelf; frame++)
        {
            SceneManager.RunFrame();
        }
    }

    /// <summary>
    /// What the start prints for the typed input.
    /// </summary>
    protected static string Play(string input)
    {
        var output = new StringWriter();
        var (stdin, stdout) = (Console.In, Console.Out);
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        try
        {
            Program.Main();
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        return output.ToString();
    }
}
