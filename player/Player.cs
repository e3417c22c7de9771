// The start: registers the two scenes, loads the main menu and runs frames for typed commands,
// printing the screen after each. It does the host's part that the Unity editor's player would.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
    static void Main()
    {
        var quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene(0);
        SceneManager.RunFrame();
        Console.WriteLine(Screen());
        string line;
        while (!quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.WriteLine(Command(line.Trim()));
    }

    /// <summary>A button's name clicks it, then one frame runs; "hold KEYS SECONDS" holds keys while
    /// frames run; "wait SECONDS" runs frames.</summary>
    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0;
        var timed = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        if (timed && words.Length == 2 && words[0] == "wait") {
            Run(seconds);
        } else if (timed && words.Length == 3 && words[0] == "hold" && words[1].All(k => "asdfghjASDFGHJ".Contains(k))) {
            foreach (var k in words[1].ToUpperInvariant())
                Input.heldKeys.Add(Enum.Parse<KeyCode>(k.ToString()));
            Run(seconds);
            Input.heldKeys.Clear();
        } else if (EventSystem.Click(line)) {
            SceneManager.RunFrame();
        } else {
            return "There is no button \"" + line + "\" on the screen.";
        }
        return Screen();
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            SceneManager.RunFrame();
    }

    /// <summary>What the screen shows, with the sounds started since it was last printed.</summary>
    public static string Screen()
    {
        var s = new StringBuilder("scene: " + Scenes.loaded + "\n");
        foreach (var view in Object.FindObjectsOfType<Button>().GroupBy(b => b.transform.parent.name))
            s.AppendLine(view.Key + ": " + string.Join(", ", view.Select(b => b.name)));
        foreach (var bird in Object.FindObjectsOfType<BirdFlyer>())
            s.AppendLine("bird at " + bird.transform.position + " " + string.Join(" ", new[] { "Idle", "Chirp", "Fly" }.Where(bird.anim.GetBool)));
        foreach (var bar in Object.FindObjectsOfType<Image>())
            s.AppendLine("record bar: " + bar.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
        var god = Object.FindObjectOfType(typeof(KeyRecorder)) as KeyRecorder;
        if (god != null)
            s.AppendLine("camera at " + god.cam.position);
        foreach (var sound in AudioSource.log.GroupBy(n => n))
            s.AppendLine("sound: " + sound.Key + " x" + sound.Count());
        AudioSource.log.Clear();
        return s.ToString().TrimEnd();
    }
}
