// The start of the game: it does Unity's part and no more. It builds the scene in code (there is no
// scene file), steps the engine stand-in's frames and passes on the player's clicks, read as commands
// from standard input: "wait S", "press NAME", "click CARD". An optional first argument seeds Random.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Example
{
    public static GameLogic logic;
    public static CardLauncher launcher;
    public static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    public static void Main(string[] args)
    {
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        BuildScene();
        Engine.Step();
        PrintScreen();
        for (string line; (line = Console.ReadLine()) != null; )
        {
            var words = line.Trim().Split(' ', 2);
            var arg = words.Length > 1 ? words[1].Trim() : "";
            var card = Cards().FirstOrDefault(c => c.card.ToString() == arg);
            if (words[0] == "wait" && float.TryParse(arg, out var seconds)) Engine.Run(seconds);
            else if (words[0] == "press" && buttons.ContainsKey(arg)) buttons[arg].onClick.Invoke();
            else if (words[0] == "click" && card != null) Engine.Click(card.gameObject);
            else if (words[0] == "click") Console.WriteLine("There is no " + arg + " on screen.");
            else Console.WriteLine("Unknown command: " + line + " (wait S, press " + string.Join("|", buttons.Keys) + ", click CARD)");
            PrintScreen();
        }
        Engine.Quit();
    }

    // The scene: GameLogic with its UI wired as in Unity's inspector, the card launcher, the "Card" prefab and the buttons.
    public static void BuildScene()
    {
        buttons.Clear();
        logic = new GameObject("GameLogic").AddComponent<GameLogic>();
        foreach (var field in typeof(GameLogic).GetFields())
        {
            var name = field.Name;
            if (field.FieldType == typeof(Text)) field.SetValue(logic, new GameObject(name).AddComponent<Text>());
            if (field.FieldType == typeof(AudioClip)) field.SetValue(logic, new AudioClip());
            if (field.FieldType == typeof(Canvas))
            {
                var canvas = new GameObject(name).AddComponent<Canvas>();
                canvas.enabled = false;
                field.SetValue(logic, canvas);
            }
            if (field.FieldType == typeof(Toggle))
            {
                var toggle = new GameObject(name).AddComponent<Toggle>();
                new GameObject(name + "Label").AddComponent<Text>().transform.SetParent(toggle.transform);
                new GameObject(name + "Checkmark").AddComponent<Image>().transform.SetParent(toggle.transform);
                field.SetValue(logic, toggle);
            }
        }
        logic.startGameButton.text = "Start Game";
        launcher = new GameObject("CardLauncher").AddComponent<CardLauncher>();

        var prefab = new GameObject("Card");
        prefab.transform.position = new Vector3(-GameLogic.CARD_OFFSCREEN_X, 1f, 0f);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<ParticleSystem>();
        var controller = prefab.AddComponent<CardController>();
        controller.textures = Enumerable.Range(0, 52).Select(i => new Texture()).ToArray();
        controller.speed = new Vector2(GameLogic.CARD_OFFSCREEN_X * 2 / 10f, 2f);
        Resources.Register("Card", prefab);

        AddButton("Start", logic.DisableMenu);
        AddButton("Ok", null).gameObject.AddComponent<OkButtonScript>();
        AddButton("Help", null).gameObject.AddComponent<HelpButtonScript>();
        AddButton("Menu", null).gameObject.AddComponent<MenuButtonScript>();
        AddButton("About", logic.EnableAboutUs);
        AddButton("CloseAbout", logic.CloseAboutUs);
        AddButton("Achievements", logic.ShowAchievements);
        AddButton("Leaderboard", logic.ShowGoogleLeaderboard);
        AddButton("SignOut", logic.SignOut);
        AddButton("PlayAgain", logic.ResetGame);
    }

    private static Button AddButton(string name, UnityAction onClick)
    {
        var button = new GameObject(name).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return buttons[name] = button;
    }

    // The cards on screen that a click can reach, in the order "click" looks for them: flying ones, then stored ones,
    // unselected before selected (so that a second copy of a card can be stored and selected), each left to right.
    public static IEnumerable<CardController> Cards()
    {
        return Engine.objects.Select(o => o.GetComponent<CardController>()).Where(c => c != null && c.direction.y == 0)
            .OrderBy(c => c.card.Enabled() ? 0 : c.card.IsSelected() ? 2 : 1).ThenBy(c => c.transform.position.x);
    }

    private static void PrintScreen()
    {
        var shown = Engine.objects.Where(o => o.GetComponent<Behaviour>() is Behaviour b && b.enabled);
        Console.WriteLine("-- canvases: " + string.Join(", ", shown.Where(o => o.GetComponent<Canvas>() != null).Select(o => o.name)));
        foreach (var text in shown.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.text != "")) Console.WriteLine("   " + text.name + ": " + text.text);
        var cards = Cards().OrderBy(c => c.transform.position.x);
        Console.WriteLine("   flying: " + string.Join(" ", cards.Where(c => c.card.Enabled()).Select(c => c.card)));
        Console.WriteLine("   stored: " + string.Join(" ", cards.Where(c => !c.card.Enabled()).Select(c => c.card.IsSelected() ? "[" + c.card + "]" : c.card.ToString())));
    }
}
