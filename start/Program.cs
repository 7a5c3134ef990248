using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game: builds the scene, runs its first frame, then takes one command a line, a
/// button's or a click's call ("UIManager.GoToMenu ClassSelect", "Clancy.OnPointerClick") or
/// "wait SECONDS", and prints what a player sees after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene.Build();
        SceneManager.RunFrame();
        Report();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                SceneManager.Run(seconds);
            }
            else
            {
                Call(words[0], words.Length > 1 ? words[1] : null);
            }
            Report();
        }
    }

    /// <summary>
    /// Calls the public method on the component of the named object that has it, with the
    /// argument as its string or a click's PointerEventData.
    /// </summary>
    private static void Call(string command, string argument)
    {
        var dot = command.LastIndexOf('.');
        var gameObject = SceneManager.objects.FirstOrDefault(o => dot > 0 && o.name == command.Substring(0, dot));
        var name = command.Substring(dot + 1);
        foreach (var component in gameObject?.GetComponents<Component>() ?? new Component[0])
        {
            var method = component.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
            if (method == null)
            {
                continue;
            }
            var parameters = method.GetParameters();
            try
            {
                method.Invoke(component, parameters.Length == 0 ? null : new object[] { parameters[0].ParameterType == typeof(PointerEventData) ? new PointerEventData() : argument });
            }
            catch (Exception e) when (e is TargetInvocationException || e is ArgumentException)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            return;
        }
        Console.WriteLine(gameObject == null ? "unknown object: " + command : "unknown method: " + command);
    }

    /// <summary>
    /// The UIManager fields of the shown screens and overlays.
    /// </summary>
    public static string Screens()
    {
        var screens = typeof(UIManager).GetFields().Where(f => (f.GetValue(UIManager.instance) as GameObject)?.activeInHierarchy == true);
        return string.Join(" ", screens.Select(f => f.Name));
    }

    /// <summary>
    /// The shown screens, the theme that plays, the sounds played since the last report, then
    /// every shown label, image and animator.
    /// </summary>
    private static void Report()
    {
        Console.WriteLine("screens: " + Screens());
        var audio = AudioManager.instance;
        var themes = new[] { audio.mainTheme, audio.bossTheme, audio.gameOverTheme };
        Console.WriteLine("music: " + string.Join(" ", themes.Where(t => t.isPlaying).Select(t => t.name).DefaultIfEmpty("none")));
        var sounds = SceneManager.objects.SelectMany(o => o.GetComponents<AudioSource>()).Where(s => s.isPlaying && !themes.Contains(s)).ToList();
        if (sounds.Count > 0)
        {
            Console.WriteLine("sounds: " + string.Join(" ", sounds.Select(s => s.name)));
            sounds.ForEach(s => s.Stop());
        }
        foreach (var component in SceneManager.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()))
        {
            var shown = component switch
            {
                TextMeshProUGUI label => label.text,
                Image image => image.sprite?.name ?? image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture),
                Animator animator => string.Join(" ", animator.bools.Where(b => b.Value).Select(b => b.Key).Prepend(animator.trigger)).Trim(),
                _ => null,
            };
            if (!string.IsNullOrEmpty(shown))
            {
                Console.WriteLine(component.name + ": " + shown);
            }
        }
    }
}
