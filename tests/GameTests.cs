using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each job of the game, then the rules the jobs rest on, each played from the example's own scene.
public class GameTests : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    private GameLogic logic => Example.logic;
    private PlayGamesPlatform social => PlayGamesPlatform.Instance;

    public GameTests()
    {
        Console.SetOut(output);
        // A fixed seed makes random draws repeat from run to run.
        UnityEngine.Random.InitState(7);
        Example.BuildScene();
        // One frame after building gives the state that Launch checks: menu shown and game paused.
        Engine.Step();
    }

    public void Dispose()
    {
        // Quits the engine and restores the console before the next test builds a new scene over
        // the same statics.
        Engine.Quit();
        Console.SetOut(console);
    }

    private void Press(string button) { Example.buttons[button].onClick.Invoke(); }

    private CardController Spawn(string card)
    {
        // Takes an id as CombinationTests.Id makes it. The new card is then read as the last
        // engine object.
        typeof(CardLauncher).GetMethod("SpawnCard", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Example.launcher, new object[] { CombinationTests.Id(card) });
        return Engine.objects.Last().GetComponent<CardController>();
    }

    private CardController[] Store(string cards)
    {
        var stored = cards.Split(' ').Select(Spawn).ToArray();
        // A first click on a flying card stores it, as StoreCard shows.
        foreach (var c in stored) Engine.Click(c.gameObject);
        return stored;
    }

    // Stores the cards, selects them one by one, and lets the combination's cards fall away.
    private void Combine(string cards)
    {
        // A second click selects each stored card. The 2 seconds let the completed combination's
        // cards fall and leave Engine.objects.
        foreach (var c in Store(cards)) Engine.Click(c.gameObject);
        Engine.Run(2);
    }

    [Fact]
    public void Launch()
    {
        Assert.True(logic.menuCanvas.enabled && logic.genericMenuCanvas.enabled && logic.paused);
        Assert.Equal("Welcome to the game!", logic.debugString.text);
        Assert.Equal("Level: 1 Lives: 10 Score: 0 Speed: 1", string.Join(" ", logic.levelText.text, logic.livesText.text, logic.scoreText.text, logic.speedText.text));
        Assert.Equal("Score 100 Points", logic.firstGoal.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.True(social.authenticated);
        Assert.Equal(Social.localUser.userName, logic.playUsername.text);
        Assert.Contains("Ads: initialised", output.ToString());
    }

    [Fact]
    public void StartPlay()
    {
        Press("Start");
        Assert.False(logic.menuCanvas.enabled || logic.paused);
        Assert.Equal("Here we go! Good luck, " + Social.localUser.userName + ".", logic.spawnTextBig.text + " " + logic.spawnTextSmall.text);
        Assert.Equal("Resume Game", logic.startGameButton.text);
        Engine.Run(5);
        Assert.NotEmpty(Example.Cards());
    }

    [Fact]
    public void CardsFlyIn()
    {
        Press("Start");
        var card = Spawn("7h");
        Engine.Run(5);
        // The prefab starts at -CARD_OFFSCREEN_X with an x speed of 2 * CARD_OFFSCREEN_X / 10. The
        // test expects that to reach the middle at 5 s and the far edge at 10 s. The extra 0.2 s
        // lets the card leave and cost a life.
        Assert.InRange(card.transform.position.x, -0.5f, 0.5f);
        Engine.Run(5.2f);
        Assert.DoesNotContain(card.gameObject, Engine.objects);
        Assert.Equal("Lives: 9", logic.livesText.text);
        Assert.Equal("-1", logic.livesChange.text);
    }

    [Fact]
    public void StoreCard()
    {
        Press("Start");
        var card = Store("7h")[0];
        Engine.Run(1);
        // The first stored card sits one HAND_DISTANCE right of STORAGE_START_X.
        Assert.Equal(GameLogic.STORAGE_START_X + GameLogic.HAND_DISTANCE, card.transform.position.x);
        Assert.Equal(GameLogic.STORAGE_Y, card.transform.position.y);
        Assert.Equal("1 / 10", logic.storageCount.text);
        Store("2c 3c 4c 5c 6c 7c 8c 9c Tc");
        // With storage at 10, the eleventh card is refused and keeps flying.
        var eleventh = Store("Jc")[0];
        Assert.Equal("10 / 10", logic.storageCount.text);
        Assert.Equal("You can only store 10 Cards.", logic.debugString.text);
        Assert.True(eleventh.card.Enabled());
    }

    [Fact]
    public void SelectAndCombine()
    {
        Press("Start");
        var cards = Store("7h 9c 7c");
        Engine.Click(cards[0].gameObject);
        Assert.Equal("1 / 5", logic.selectedText.text);
        Assert.Equal(GameLogic.STORAGE_Y_SELECTED, cards[0].transform.position.y);
        // The second seven completes the pair at once, while the 9c between them stays stored.
        Engine.Click(cards[2].gameObject);
        Assert.Equal("Score: 17 +17 You made a Pair!", string.Join(" ", logic.scoreText.text, logic.scoreChange.text, logic.debugString.text));
        Engine.Run(1.5f);
        Assert.Equal(new[] { cards[1].gameObject }, Engine.objects.Intersect(cards.Select(c => c.gameObject)));
        Assert.Equal("0 / 5", logic.selectedText.text);
    }

    [Fact]
    public void SpecialCombinations()
    {
        Press("Start");
        var flying = Spawn("2c");
        Engine.Click(Store("3c")[0].gameObject);
        // The bomb removes the flying 2c and the stored 3c, empties storage and selection, and
        // adds one life.
        Combine("As As");
        Assert.Equal("Lives: 11", logic.livesText.text);
        Assert.DoesNotContain(flying.gameObject, Engine.objects);
        Assert.Equal("0 / 10 0 / 5", logic.storageCount.text + " " + logic.selectedText.text);
        Combine("Kd Kd");
        Assert.Equal("Score: 260", logic.scoreText.text);
        // Lives go from 11 to 16 for the straight flush, then to 36 for the royal flush.
        Combine("5h 6h 7h 8h 9h");
        Assert.Equal("Lives: 16", logic.livesText.text);
        Combine("Ts Js Qs Ks As");
        Assert.Equal("Lives: 36", logic.livesText.text);
    }

    [Fact]
    public void GoalsAndLevelUp()
    {
        Press("Start");
        Combine("Kd Kd");
        Assert.Equal("Level up!", logic.spawnTextBig.text);
        Assert.Equal("Level: 2 You made it to level 2!", logic.levelText.text + " " + logic.debugString.text);
        Assert.Equal("Score 250 Points", logic.firstGoal.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal("Make a Pair!", logic.secondGoal.GetComponentInChildren<UnityEngine.UI.Text>().text);
        // The straight ticks only the score goal, so the level stays at 2.
        Combine("Ac 2d 3h 4s 5c");
        Assert.True(logic.firstGoal.isOn && !logic.secondGoal.isOn);
        Assert.Equal("Level: 2", logic.levelText.text);
        // The pair ticks the second goal. With both goals done the level rises, here giving two
        // lives.
        Combine("9c 9d");
        Assert.Equal("Level: 3 Lives: 12", logic.levelText.text + " " + logic.livesText.text);
        Assert.Equal("You gained 2 new lives!", logic.spawnTextSmall.text);
        Combine("2h 5h 9h Jh Kh");
        Assert.Equal("Level: 3 Score: 448", logic.levelText.text + " " + logic.scoreText.text);
        Combine("Ac Ad Kc Kh");
        Assert.Equal("Level: 4 Score: 543", logic.levelText.text + " " + logic.scoreText.text);
        Assert.False(logic.secondGoal.isOn);
        // initGame is reached through reflection with level 42. A 60000 score afterwards still
        // leaves the level text at 42.
        typeof(GameLogic).GetMethod("initGame", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(logic, new object[] { 42 });
        logic.ChangeScore(60000);
        Assert.Equal("Level: 42", logic.levelText.text);
    }

    [Fact]
    public void SpeedRisesWithScore()
    {
        Press("Start");
        Combine("Th Jh Qh Kh Ah");
        // The royal flush's 410 points keep speed at 1. The Kd Kd that follows lifts it to 2.
        Assert.Equal("Speed: 1", logic.speedText.text);
        Combine("Kd Kd");
        Assert.Equal("Speed: 2", logic.speedText.text);
        Assert.Equal(990, logic.GetSpawnRate());
    }

    [Fact]
    public void CardRush()
    {
        Press("Start");
        Combine("Kd Kd");
        Combine("Kd Kd");
        Assert.Equal(3, logic.GetLevel());
        // Steps frame by frame until rushAllowed turns false. The bound of 3000 frames makes a
        // rush that never comes fail the asserts rather than hang.
        for (int i = 0; i < 3000 && logic.rushAllowed; i++) Engine.Step();
        Assert.Equal("Watch out! Card Rush!", logic.spawnTextBig.text + " " + logic.spawnTextSmall.text);
        // Eight rush cards are still at the prefab's start x.
        Assert.Equal(8, Example.Cards().Count(c => c.transform.position.x == -GameLogic.CARD_OFFSCREEN_X));
    }

    private void LoseAllLives()
    {
        Press("Start");
        // Ten cards spawn at once against 10 lives. After 10.2 s every one has crossed and cost a
        // life.
        for (int i = 0; i < 10; i++) Spawn("2c");
        Engine.Run(10.2f);
    }

    [Fact]
    public void GameOver()
    {
        LoseAllLives();
        Assert.True(logic.gameoverCanvas.enabled && logic.paused);
        Assert.Equal("Game Over! You scored: 0", logic.spawnTextBig.text + " " + logic.spawnTextSmall.text);
        Assert.Empty(Example.Cards());
        // The final score of 0 is posted once to the leaderboard.
        Assert.Equal(new long[] { 0 }, social.scores);
    }

    [Fact]
    public void PlayAgain()
    {
        LoseAllLives();
        Press("PlayAgain");
        Assert.False(logic.gameoverCanvas.enabled || logic.paused);
        Assert.Equal("Level: 1 Lives: 10", logic.levelText.text + " " + logic.livesText.text);
        Assert.Equal("Your previous score was 0.", logic.spawnTextSmall.text);
        // Playing again writes an ad line and the leaderboard line.
        Assert.Contains("Ads:", output.ToString());
        Assert.Contains("Social: leaderboard: 0", output.ToString());
    }

    [Fact]
    public void Menu()
    {
        Press("Start");
        Press("Menu");
        Assert.True(logic.menuCanvas.enabled && logic.paused);
        Press("Ok");
        Assert.False(logic.menuCanvas.enabled || logic.paused);
    }

    [Fact]
    public void Help()
    {
        Press("Start");
        Press("Help");
        Assert.True(logic.helpCanvas.enabled && logic.paused);
        Assert.Contains("Analytics: help help_show=1", output.ToString());
        Press("Ok");
        Assert.False(logic.helpCanvas.enabled || logic.paused);
    }

    [Fact]
    public void AboutUs()
    {
        Press("About");
        Assert.True(logic.aboutCanvas.enabled && !logic.menuCanvas.enabled);
        Assert.Contains("Analytics: about_us about_us_show=1", output.ToString());
        Press("CloseAbout");
        Assert.True(!logic.aboutCanvas.enabled && logic.menuCanvas.enabled);
    }

    [Fact]
    public void AchievementsAndLeaderboard()
    {
        Press("Start");
        Combine("Kd Kd");
        Assert.Contains("achievement_newbee", social.unlocked);
        Assert.Equal(1, social.steps["achievement_pairs"]);
        Press("Achievements");
        Assert.Contains("Social: achievements: achievement_newbee, achievement_pairs (1 steps)", output.ToString());
        Press("Leaderboard");
        Assert.Contains("Social: leaderboard:", output.ToString());
        Press("SignOut");
        // After sign-out the username is cleared, and a later pair adds no steps and unlocks
        // nothing.
        Assert.Equal("", logic.playUsername.text);
        Combine("9c 9d");
        Assert.Equal(1, social.steps["achievement_pairs"]);
        Assert.Single(social.unlocked);
    }

    [Fact]
    public void SelectionLimitOfFive()
    {
        Press("Start");
        var cards = Store("2c 4d 6h 8s Tc Qd");
        // These six share no rank and form no straight, so five selected cards make no combination
        // and the sixth finds the selection full.
        foreach (var c in cards) Engine.Click(c.gameObject);
        Assert.Equal("5 / 5", logic.selectedText.text);
        Assert.False(cards[5].card.IsSelected());
    }

    [Fact]
    public void LowerCombinationWaitsForHigherToFall()
    {
        Press("Start");
        foreach (var c in Store("Ac 2d 3h 4s 5c")) Engine.Click(c.gameObject);
        var pair = Store("9c 9d");
        foreach (var c in pair) Engine.Click(c.gameObject);
        // The pair's clicks while the straight is still falling leave the score at 88.
        Assert.Equal("Score: 88", logic.scoreText.text);
        Engine.Run(2);
        Engine.Click(pair[1].gameObject);
        // Once the straight has fallen, two clicks on the second nine bring in the pair: 88 + 21 =
        // 109.
        Engine.Click(pair[1].gameObject);
        Assert.Equal("Score: 109", logic.scoreText.text);
    }

    [Fact]
    public void LostLifeEndsNoLostLivesLevel()
    {
        Press("Start");
        // The fourth hand is two pair. Together the five combinations lead to the level whose goal
        // is to lose no life.
        foreach (var cards in new[] { "Kd Kd", "Kd Kd", "Kd Kd", "Kd Kd 2c 2d", "Kd Kd" }) Combine(cards);
        Assert.Equal("Do not lose any lives!", logic.secondGoal.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Spawn("2c");
        // A single lost life ends the game, although lives remain.
        Engine.Run(10.2f);
        Assert.True(logic.gameoverCanvas.enabled);
    }

    [Fact]
    public void MenuStaysShutOverStartMenuAndGameOver()
    {
        Press("About");
        Press("Menu");
        // Menu opens nothing over the About canvas, and after game over it leaves the menu canvas
        // shut.
        Assert.True(logic.aboutCanvas.enabled);
        LoseAllLives();
        Press("Menu");
        Assert.False(logic.menuCanvas.enabled);
    }
}
