// The start's scenes: builds in code the two scenes that Unity would load from the build settings,
// with the inspector's fields and buttons wired as the scripts expect them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static string loaded;

    public static void Register()
    {
        // Index 0 is what Player loads first.
        SceneManager.Register(0, BuildMainMenu);
        // Index 1 is what MainMenu.LoadLevel loads.
        SceneManager.Register(1, BuildGame);
    }

    static void BuildMainMenu()
    {
        loaded = "main menu";
        var holder = new GameObject("Main Menu");
        // playButtonSound looks for the AudioSource on MainMenu's own object.
        holder.AddComponent<AudioSource>().clip = Clip("button", 0.2f);
        var menu = holder.AddComponent<MainMenu>();
        // A separate source, so a button sound never replaces the music's clip.
        menu.music = new GameObject("Music").AddComponent<AudioSource>();
        // The intro comes first and the loop second, as MainMenu.Update plays them.
        menu.clips = new[] { Clip("intro", 2f), Clip("music loop", 8f) };
        // There is one menu, one controls view and one intro view per language, and all three
        // arrays must have this length. The Lang buttons give exactly the indexes 0 to Length-1
        // that SetLang stores.
        for (int i = 0; i < menu.mainMenus.Length; i++) {
            menu.mainMenus[i] = View("Menu " + i);
            for (int l = 0; l < menu.mainMenus.Length; l++) {
                // This copy lets each listener keep its own number instead of the loop's final
                // value.
                int lang = l;
                AddButton(menu.mainMenus[i], "Lang" + l, () => menu.SetLang(lang));
            }
            AddButton(menu.mainMenus[i], "Controls", menu.ShowControls);
            AddButton(menu.mainMenus[i], "Start", menu.StartGame);
            AddButton(menu.mainMenus[i], "Exit", menu.ExitGame);
            menu.controlViews[i] = View("Controls " + i);
            AddButton(menu.controlViews[i], "Back", menu.ExitControls);
            menu.introViews[i] = View("Intro " + i);
            AddButton(menu.introViews[i], "Continue", menu.LoadLevel);
        }
    }

    static void BuildGame()
    {
        loaded = "game";
        var god = new GameObject("God");
        var recorder = god.AddComponent<KeyRecorder>();
        // When "Smack" turns true, SmackingState's OnStateExit runs one second later.
        god.AddComponent<Animator>().AddState("Smack", 1f, new SmackingState());
        god.AddComponent<AudioSource>().clip = Clip("smack", 0.5f);
        recorder.numberOfBirds = 5;
        recorder.recordTime = 5;
        recorder.feeding = new Vector3(0, 1, 4);
        // One pillar per bird, at x = -6, -3, 0, 3, 6.
        recorder.pillers = new Vector3[recorder.numberOfBirds];
        for (int k = 0; k < recorder.pillers.Length; k++)
            recorder.pillers[k] = new Vector3(-6 + 3 * k, 3, 10);
        recorder.cam = Place("Camera", new Vector3(0, 2, -6));
        recorder.EndGameCamera = Place("End View", new Vector3(0, 6, -16));
        recorder.EndGameCamera.rotation = Quaternion.Euler(15, 0, 0);
        recorder.cloud = Place("Cloud", new Vector3(-8, 9, 12));
        recorder.birds = new[] { Bird("Bird1"), Bird("Bird2") };
        recorder.clips = new[] { Clip("chirp 1", 0.3f), Clip("chirp 2", 0.3f) };

        var picker = new GameObject("Language Picker").AddComponent<LanguagePicker>();
        for (int i = 0; i < picker.canvas.Length; i++) {
            var canvas = View("Canvas " + i);
            var mapper = canvas.AddComponent<ButtonMapper>();
            // ButtonMapper hands them on as feed, record, accept, deny, play.
            mapper.myBttons = new[] { AddButton(canvas, "Feed", recorder.NewBird), AddButton(canvas, "Record", recorder.StartRecord),
                AddButton(canvas, "Accept", recorder.AcceptBird), AddButton(canvas, "Deny", recorder.RejectBird),
                AddButton(canvas, "Play", recorder.PlayAll) };
            AddButton(canvas, "Restart", recorder.Restart);
            AddButton(canvas, "Exit", recorder.ExitGame);
            // The bar's Image is the only Image built, so it is the "record bar" the screen
            // prints.
            mapper.panel = new GameObject("Record Panel");
            mapper.panel.transform.parent = canvas.transform;
            var bar = new GameObject("Record Bar");
            bar.transform.parent = mapper.panel.transform;
            mapper.bar = bar.AddComponent<Image>();
            picker.canvas[i] = canvas;
        }
    }

    /// <summary>A prefab, kept out of the scene: a parent at a spawn spot off to the side, and the bird
    /// itself as its child.</summary>
    static GameObject Bird(string tuneFolder)
    {
        // This is the spawn spot. The bird sits on it with a local position of zero.
        var spawn = Place(tuneFolder, new Vector3(14, 4, 4)).gameObject;
        var bird = Place("Bird", spawn.transform.position).gameObject;
        bird.transform.parent = spawn.transform;
        bird.AddComponent<Animator>();
        bird.AddComponent<BirdFlyer>();
        bird.AddComponent<BirdJam>().tuneFolder = tuneFolder;
        // The spawn leaves the scene before anything wakes, so it never runs. The destroyed parent
        // is returned as the template for copies.
        Object.Destroy(spawn);
        return spawn;
    }

    static Transform Place(string name, Vector3 position)
    {
        var t = new GameObject(name).transform;
        t.position = position;
        return t;
    }

    /// <summary>Hidden until a script shows it.</summary>
    static GameObject View(string name)
    {
        var view = new GameObject(name);
        // While a view is hidden, its buttons can't be clicked and aren't listed.
        view.SetActive(false);
        return view;
    }

    static Button AddButton(GameObject view, string name, UnityAction click)
    {
        var go = new GameObject(name);
        go.transform.parent = view.transform;
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>A blank clip.</summary>
    static AudioClip Clip(string name, float seconds)
    {
        // Samples are seconds times 44100, in mono. For example, 0.2 s gives 8820 samples, which
        // read back as a length of 0.2.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
