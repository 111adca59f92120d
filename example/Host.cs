// Plays the host's part that Unity plays in a real build: the build settings' two scenes, built in code
// as their scene files would be, with blank placeholder sprites for the missing art; the frames; and
// the player's clicks, read one line at a time, with the scene printed as text in place of the screen.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    // A frame of 1/64 s, so that frame times add up exactly.
    public const float FrameTime = 1f / 64;
    public static bool HasQuit;

    static Host()
    {
        SceneManager.Register("MainMenu", BuildMainMenu);
        SceneManager.Register("SampleScene", BuildSampleScene);
        Application.quitting += () => HasQuit = true;
    }

    public static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        while (!HasQuit && (line = Console.ReadLine()) != null)
        {
            string answer = Input(line);
            Console.Write(HasQuit ? "The game has quit.\n" : answer + Screen());
        }
    }

    // Loads the first scene of the build settings and runs its first frame.
    public static void Start()
    {
        HasQuit = false;
        SceneManager.LoadSceneAsync("MainMenu");
        SceneManager.RunFrame(FrameTime);
    }

    // A line is "wait N", N seconds of frames, or a click: the handler's name, then the whole
    // number that its button passes, where it passes one. Gives what the player is told, if anything.
    public static string Input(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int number = 0;
        bool hasNumber = words.Length == 2 && int.TryParse(words[1], out number);
        if (hasNumber && words[0] == "wait")
        {
            for (int i = 0; i < number / FrameTime; i++)
            {
                SceneManager.RunFrame(FrameTime);
            }
            return "";
        }

        if (words.Length == (hasNumber ? 2 : 1) && words[0].StartsWith("On"))
        {
            Type[] parameters = hasNumber ? new[] { typeof(int) } : Type.EmptyTypes;
            foreach (MonoBehaviour behaviour in SceneManager.Behaviours())
            {
                MethodInfo handler = behaviour.GetType().GetMethod(words[0], parameters);
                if (handler != null)
                {
                    handler.Invoke(behaviour, hasNumber ? new object[] { number } : null);
                    SceneManager.RunFrame(FrameTime);
                    return "";
                }
            }
        }
        return $"No button of this scene is \"{line}\".\n";
    }

    // Each object, shown or hidden, with its sprite, whether flipped, and its position where it has one.
    public static string Screen()
    {
        StringBuilder text = new StringBuilder("\n");
        foreach (GameObject o in SceneManager.objects)
        {
            text.Append(o.activeSelf ? "  " : "  (hidden) ").Append(o.name);
            SpriteRenderer renderer = o.GetComponent<SpriteRenderer>();
            Image image = o.GetComponent<Image>();
            if (renderer != null || image != null)
            {
                Sprite sprite = renderer != null ? renderer.sprite : image.sprite;
                text.Append(": ").Append(sprite == null ? "empty" : sprite.name);
            }
            if (renderer != null && renderer.flipX)
            {
                text.Append(", flipped");
            }
            if (!o.transform.position.Equals(new Vector3()))
            {
                text.Append(" at ").Append(o.transform.position);
            }
            text.AppendLine();
        }
        return text.ToString();
    }

    private static void BuildMainMenu()
    {
        MainMenuController menu = Add<MainMenuController>("MainMenuController");
        Set(menu, "howPanel", new GameObject("HowPanel"));
        Set(menu, "maskGenerator", BuildMask("Mask"));
    }

    private static void BuildSampleScene()
    {
        SymbolManager symbols = Add<SymbolManager>("SymbolManager");
        symbols.gameObject.tag = "SymbolManager";
        foreach (string subject in new[] { "abstract", "food", "nature", "weather", "general", "what" })
        {
            Set(symbols, subject + "Sprites", Sprites(subject, 4));
        }

        Maskbird bird = Add<Maskbird>("Maskbird");
        List<SpriteRenderer> slots = new List<SpriteRenderer>();
        for (int i = 0; i < 5; i++)
        {
            slots.Add(Add<SpriteRenderer>("Response " + i));
        }
        Set(bird, "symbolRenderers", slots);
        Set(bird, "dotsSprite", new Sprite { name = "dots" });
        Set(bird, "eyesRenderer", Add<SpriteRenderer>("Eyes"));
        foreach (string eyes in new[] { "Happy", "HUH", "Neutral", "What" })
        {
            Set(bird, "eyes" + eyes, new Sprite { name = "eyes " + eyes });
        }

        MaskbirdManager manager = Add<MaskbirdManager>("MaskbirdManager");
        manager.gameObject.tag = "MaskbirdManager";
        Set(manager, "maskGenerator", BuildMask("Bird mask"));
        Set(manager, "goalMaskGenerator", BuildMask("Goal mask"));
        Set(manager, "maskbird", bird);

        Phrasebook book = Add<Phrasebook>("Phrasebook");
        List<Image> inputs = new List<Image>();
        for (int i = 0; i < 5; i++)
        {
            inputs.Add(Add<Image>("Input " + i));
            inputs[i].gameObject.transform.position = new Vector3(2 * i - 4, -3, 0);
        }
        Set(book, "inputImages", inputs);
        Set(book, "birb", bird);
        Set(book, "seletionSymbol", new GameObject("Selection"));

        GameController game = Add<GameController>("GameController");
        Set(game, "quitConfirmPanel", new GameObject("QuitConfirmPanel"));

        Flipper flipper = Add<Flipper>("Flipper");
        SpriteRenderer flipped = flipper.gameObject.AddComponent<SpriteRenderer>();
        flipped.sprite = new Sprite { name = "flipper" };
        Set(flipper, "renderer", flipped);
    }

    private static MaskGenerator BuildMask(string name)
    {
        MaskGenerator mask = Add<MaskGenerator>(name);
        SpriteRenderer maskBase = Add<SpriteRenderer>(name + " base");
        maskBase.sprite = new Sprite { name = "base" };
        Set(mask, "baseRenderer", maskBase);
        foreach (string part in new[] { "beak", "edge", "over", "under" })
        {
            Set(mask, part + "Sprites", Sprites(part, 4));
            Set(mask, part + "Renderer", Add<SpriteRenderer>(name + " " + part));
        }
        return mask;
    }

    private static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    private static List<Sprite> Sprites(string list, int count)
    {
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 0; i < count; i++)
        {
            sprites.Add(new Sprite { name = list + " " + i });
        }
        return sprites;
    }

    // Fills a private [SerializeField] field, as Unity's serializer does from the scene file.
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
