/*
 * Runs a Unity card game in which cards picked from a hand are judged as poker combinations,
 * scored, and checked against per-level goals. The goals drive level changes, lives, spawn speed,
 * menus, ads and social reporting. One scene-wide instance is reached through the static instance
 * property by the other scripts. Its main chain is SwitchSelected, then checkCombinations, then
 * ChangeScore, then CheckGoals, then LevelUp, then initGame. That chain shares score, lives,
 * level, currentLevel, hand, selectedCards and movingCards. Awake must fill speedLevels, and
 * initLevels must fill levels, before initGame runs, because initGame indexes both through
 * updateSpeed and levels[level - 1].
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class GameLogic : MonoBehaviour {

    /// <summary>
    /// Spawn-rate values for speeds 1 to 10; updateSpeed reads entry speed-1 and copies it into
    /// spawnRate.
    /// </summary>
    private int[] speedLevels;

    public enum State {
        START_MENU,
        PLAYING,
        MAIN_MENU,
        HELP_MENU,
        GAME_OVER,
    }

    private static int START_LIVES = 10;
    private static int START_LEVEL = 1;

    /// <summary>
    /// Hand layout constants read by Hand.Rearrange; selected cards sit at STORAGE_Y_SELECTED
    /// instead of STORAGE_Y.
    /// </summary>
    public static float STORAGE_START_X = -7.6f;
    public static float STORAGE_Y = -3.95f;
    public static float STORAGE_Y_SELECTED = -4.6f;
    public static float HAND_DISTANCE = 1.35f;


    public static float CARD_OFFSCREEN_X = 9.7f;
    public static float CARD_OFFSCREEN_Y = -6.1f;

    private static int START_SCORE = 0;

    private Hand hand;
    /// <summary>
    /// Last combination scored while its cards were still selected; checkCombinations scores a new
    /// one only if its rank is greater, and FinishCard resets it to null.
    /// </summary>
    private Combination tempCombination;

    private static GameLogic s_Instance;
    private List<Card> selectedCards;
    /// <summary>
    /// Cards registered through AddMovingCard; LevelUp, the bomb special and ClearScreen destroy
    /// every card in this list.
    /// </summary>
    private List<Card> movingCards;

    private int score = START_SCORE;
    private int lives = START_LIVES;
    private int level;
    /// <summary>
    /// True while the current level has a NO_LOST_LIVES goal; then any lost life ends the game, and
    /// updateSpeed lowers the speed by 2 and caps it at 8.
    /// </summary>
    private bool doNotLoseLives = false;
    public bool rushAllowed = true;
    public bool rushAllowed2 = true;

    public State state = State.START_MENU;

    private List<Level> levels;
    private Level currentLevel;
    public bool paused = false;
    /// <summary>
    /// Stays -1 until the first updateSpeed call; after that it always holds one of the speedLevels
    /// entries.
    /// </summary>
    private float spawnRate = -1f;

    public Text spawnTextBig;
    public Text spawnTextSmall;
    public Text scoreChange;
    public Text livesChange;
    public Text storageCount;

    public Text playUsername;
    public Text loginButton;
    public Text startGameButton;

    public Text selectedText;
    public Text speedText;
    public Text scoreText;
    public Text livesText;
    public Text levelText;
    public Text debugString;

    public Canvas gameoverCanvas;
    public Canvas helpCanvas;
    public Canvas menuCanvas;
    public Canvas aboutCanvas;
    public Canvas genericMenuCanvas;

    public Toggle secondGoal;
    public Toggle firstGoal;

    public AudioClip selectCardAudio;
    public AudioClip gameOverAudio;
    public AudioClip lowScoreAudio;
    public AudioClip medScoreAudio;
    public AudioClip hiScoreAudio;
    public AudioClip levelStartAudio;
    public AudioClip cardRushAudio;
    public AudioClip aceBombAudio;
    public AudioClip achievementAudio;
    public AudioClip lostLifeAudio;

    public SocialStuff social;

    public void Awake() {
        selectedCards = new List<Card>();
        movingCards = new List<Card>();
        speedLevels= new int[]{991, 990, 989, 988, 987, 986, 985, 983, 981, 979};

    }

    // Use this for initialization
    public void Start() {
        // Levels must exist before initGame, which looks up levels[START_LEVEL - 1].
        initLevels();
        initGame(START_LEVEL);
        initAds();
        social = new SocialStuff();

        social.Connect();

        // The game starts paused on the start menu; DisableMenu or DisableHelp later moves it to
        // PLAYING.
        paused = true;
        state = State.START_MENU;
        genericMenuCanvas.enabled = true;
        menuCanvas.enabled = true;
    }

    void initAds() {
        if(UnityEngine.Advertisements.Advertisement.isSupported) {
            UnityEngine.Advertisements.Advertisement.allowPrecache = true;
            UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_ADS_GAME_ID", false);
        }
    }



    /// <summary>
    /// Rebuilds every Level and Goal from scratch, so a new game starts with no goal marked ok.
    /// There are 42 levels, and level n uses entry n-1. Each Level gets a score goal; some also get
    /// a combination goal or a NO_LOST_LIVES goal.
    /// </summary>
    void initLevels() {
        rushAllowed = true;
        rushAllowed2 = true;
        levels = new List<Level>();
        levels.Add(new Level(100, 0));
        levels.Add(new Level(250, 2, new Goal(new Combination(Combination.Type.PAIR))));
        levels.Add(new Level(500, 0));
        levels.Add(new Level(750, 2, new Goal(new Combination(Combination.Type.TWO_PAIR))));
        levels.Add(new Level(1000, 2));
        levels.Add(new Level(1500, 5, new Goal(Goal.GoalType.NO_LOST_LIVES, 1)));
        levels.Add(new Level(2000, 2, new Goal(new Combination(Combination.Type.STRAIGHT))));
        levels.Add(new Level(3000, 0));
        levels.Add(new Level(4000, 2, new Goal(new Combination(Combination.Type.THREE_OF_A_KIND))));
        levels.Add(new Level(4500, 10, new Goal(Goal.GoalType.NO_LOST_LIVES, 1)));
        levels.Add(new Level(5000, 0));
        levels.Add(new Level(6000, 5, new Goal(new Combination(Combination.Type.FLUSH))));
        levels.Add(new Level(7000, 0));
        levels.Add(new Level(7500, 10, new Goal(Goal.GoalType.NO_LOST_LIVES, 1)));
        levels.Add(new Level(8000, 0));
        levels.Add(new Level(9000, 2, new Goal(new Combination(Combination.Type.FULL_HOUSE))));
        levels.Add(new Level(10000, 0));
        levels.Add(new Level(10500, 10, new Goal(Goal.GoalType.NO_LOST_LIVES, 1)));
        levels.Add(new Level(11000, 0));
        levels.Add(new Level(12000, 2, new Goal(new Combination(Combination.Type.TWO_PAIR))));
        levels.Add(new Level(13000, 0));
        levels.Add(new Level(13500, 5, new Goal(Goal.GoalType.NO_LOST_LIVES, 1)));
        levels.Add(new Level(14000, 0));
        levels.Add(new Level(15000, 5, new Goal(new Combination(Combination.Type.STRAIGHT))));
        levels.Add(new Level(16000, 0));
        levels.Add(new Level(16500, 10, new Goal(Goal.GoalType.NO_LOST_LIVES, 1)));
        levels.Add(new Level(17500, 0));
        levels.Add(new Level(20000, 10, new Goal(new Combination(Combination.Type.QUADS))));
        levels.Add(new Level(22000, 0));
        levels.Add(new Level(22500, 10, new Goal(Goal.GoalType.NO_LOST_LIVES, 1)));
        levels.Add(new Level(24000, 0));
        levels.Add(new Level(26000, 5, new Goal(new Combination(Combination.Type.FULL_HOUSE))));
        levels.Add(new Level(28000, 10));
        levels.Add(new Level(30000, 50, new Goal(new Combination(Combination.Type.FLUSH))));
        levels.Add(new Level(34000, 0));
        levels.Add(new Level(36000, 10, new Goal(Goal.GoalType.NO_LOST_LIVES, 1)));
        levels.Add(new Level(38000, 0));
        levels.Add(new Level(40000, 5));
        levels.Add(new Level(45000, 10, new Goal(new Combination(Combination.Type.STRAIGHT_FLUSH))));
        levels.Add(new Level(50000, 0));
        levels.Add(new Level(55000, 5, new Goal(new Combination(Combination.Type.FULL_HOUSE))));
        levels.Add(new Level(60000, 0));


    }

    /// <summary>
    /// Derives speed from score as round(score / 922) + 1, clamped to 1..10. For example, score
    /// 1500 gives 1500/922 ≈ 1.63, which rounds to 2, so speed 3 and spawnRate 989. On a
    /// no-lost-lives level the speed becomes 1. Score 10000 gives 11 + 1 = 12, which is clamped to
    /// 10; with the penalty it is 10, then capped at 8. Math.Round rounds halves to the even
    /// neighbour.
    /// </summary>
    void updateSpeed() {

        double factor = Math.Round(score / 922.0);
        int tempSpeed = (int)factor;
        tempSpeed++;

        if(doNotLoseLives) {
            tempSpeed = tempSpeed - 2;
            if(tempSpeed > 8) tempSpeed = 8;
        }

        if(tempSpeed < 1) tempSpeed = 1;
        if(tempSpeed > 10) tempSpeed = 10;

        spawnRate = speedLevels[tempSpeed-1];
        speedText.text = "Speed: " + tempSpeed;
    }

    /// <summary>
    /// Makes level the current level: it resets both goal toggles, shows each goal on its toggle
    /// and refreshes the HUD. It then replaces the hand and the card lists. Score and lives carry
    /// over unless level is START_LEVEL.
    /// </summary>
    void initGame(int level) {
        this.level = level;
        currentLevel = levels[level - 1];

        if(firstGoal != null) {
            firstGoal.enabled = false;
            firstGoal.isOn = false;
            UnityEngine.UI.Text firstText = firstGoal.GetComponentInChildren<UnityEngine.UI.Text>();
            firstText.enabled = false;
            UnityEngine.UI.Image firstDone = firstGoal.GetComponentInChildren<UnityEngine.UI.Image>();
            firstDone.enabled = false;
        }

        if(secondGoal != null) {
            secondGoal.enabled = false;
            secondGoal.isOn = false;
            UnityEngine.UI.Text secondText = secondGoal.GetComponentInChildren<UnityEngine.UI.Text>();
            secondText.enabled = false;
            UnityEngine.UI.Image secondDone = secondGoal.GetComponentInChildren<UnityEngine.UI.Image>();
            secondDone.enabled = false;
        }

        // Score goals go to firstGoal; all other goal types go to secondGoal.
        UnityEngine.UI.Text firstText2 = firstGoal.GetComponentInChildren<UnityEngine.UI.Text>();
        UnityEngine.UI.Text secondText2 = secondGoal.GetComponentInChildren<UnityEngine.UI.Text>();
        doNotLoseLives = false;
        foreach(Goal g in currentLevel.GetGoals()) {
            if(g.GetType() == Goal.GoalType.SCORE) {
                firstGoal.enabled = true;
                firstText2.text = g.GetText();
                firstText2.enabled = true;
                UnityEngine.UI.Image firstDone2 = firstGoal.GetComponentInChildren<UnityEngine.UI.Image>();
                firstDone2.enabled = true;
            } else {
                if(secondText2 != null) {
                    secondText2.text = g.GetText();
                }
                secondGoal.enabled = true;
                secondText2.enabled = true;
                UnityEngine.UI.Image secondDone2 = secondGoal.GetComponentInChildren<UnityEngine.UI.Image>();
                secondDone2.enabled = true;

                // A NO_LOST_LIVES goal counts as met from the start, so the level passes once the
                // score goal is reached, provided no life is lost first.
                if(g.GetType() == Goal.GoalType.NO_LOST_LIVES) {
                    doNotLoseLives = true;
                    g.setOk();
                }
            }
        }

        if(level == START_LEVEL) {
            MessagePlayer("Welcome to the game!");
            lives = START_LIVES;
            score = START_SCORE;
        } else {
            MessagePlayer("You made it to level " + level + "!");

        }


        // Runs after doNotLoseLives is set, so the speed penalty for the new level applies at
        // once.
        updateSpeed();

        selectedText.text = "0 / 5";
        levelText.text = "Level: " + level;
        livesText.text = "Lives: " + lives;
        scoreText.text = "Score: " + score;


        // Fresh lists drop references to cards of the previous level; the cards themselves are
        // destroyed by the callers beforehand.
        movingCards = new List<Card>();
        hand = new Hand();
        hand.Rearrange();
        selectedCards = new List<Card>();
    }

    /// <summary>
    /// If no ad is ready, AdComplete runs at once, so the game still resumes. Otherwise it runs
    /// from the ad's result callback, whatever the result.
    /// </summary>
    void ShowAds() {
        if(UnityEngine.Advertisements.Advertisement.isReady()) {
            var options = new UnityEngine.Advertisements.ShowOptions();
            options.pause = true;
            options.resultCallback = result => {AdComplete();};
            UnityEngine.Advertisements.Advertisement.Show (null, options);
        } else {
            AdComplete();
        }
    }

    /// <summary>
    /// Clears the board, grants the level's extra lives or shows a random praise line, and reports
    /// level achievements. It then calls initGame with the next level number.
    /// </summary>
    void LevelUp() {
        AudioSource.PlayClipAtPoint(aceBombAudio, new Vector3(0f, 0f, -5f));
        foreach(Card c in movingCards) {
            c.Destroy();
        }
        hand.Clear();
        int extraLives = currentLevel.GetExtraLives();
        if(extraLives > 0) {
            StartCoroutine(ShowMessage("Level up!", "You gained " + extraLives + " new lives!", 5f));
            StartCoroutine(ShowLives(extraLives));
            lives += extraLives;
        } else {
            // Integer Range gives 0 to 99, and later checks override earlier ones. For example, 90
            // at level 6 shows "Wow!", while 90 at level 4 shows "Amazing!".
            float random = UnityEngine.Random.Range(0, 100);
            string msg = "You are doing great!";
            if(random > 40) msg = "Keep it up!";
            if(random > 70 && level > 3) msg = "Amazing!";
            if(random > 84 && level > 5) msg = "Wow!";
            StartCoroutine(ShowMessage("Level up!", msg, 5f));

        }

        int newLevel = level+1;

        // Achievements are keyed to the level being entered: 2, 3, 4, 7, 10, 15 and 20.
        if(social.IsConnected()) {
            if(newLevel == 2) {
                social.AchieveNewbee();
            }
            if(newLevel == 3) {
                social.AchieveBeginner();
            }
            if(newLevel == 4) {
                social.AchieveJunior();
            }
            if(newLevel == 7) {
                social.AchieveRegular();
            }
            if(newLevel == 10) {
                social.AchieveHero();
            }
            if(newLevel == 15) {
                social.AchieveTheBoss();
            }
            if(newLevel == 20) {
                social.AchieveProCombi();
            }
        }

        initGame(newLevel);

    }

    /// <summary>
    /// Takes the scored cards out of the hand and sends each one down through its controller. A
    /// full five-card combination also leaves the selection; smaller ones stay selected until
    /// FinishCard removes them.
    /// </summary>
    void RemoveCardsFromHand(List<Card> removeCards) {
        bool removeSelected = removeCards.Count == 5;
        foreach(Card c in removeCards) {
            if(removeSelected) {
                selectedCards.Remove(c);
            }
            hand.RemoveCard(c);
            CardController controller = c.GetController();
            controller.MoveDown();
        }
    }

    /// <summary>
    /// Removes a finished card from the selection and resets tempCombination, so the next
    /// combination is scored fresh.
    /// </summary>
    public void FinishCard(Card card) {
        selectedCards.Remove(card);
        selectedText.text = selectedCards.Count + " / 5";
        tempCombination = null;
    }

    /// <summary>
    /// Levels up only when every goal of the current level is ok.
    /// </summary>
    void CheckGoals() {
        bool levelPass = true;
        foreach(Goal g in currentLevel.GetGoals()) {
            if(!g.isOk()) {
                levelPass = false;
            }
        }
        // On the last level no further level-up happens, which keeps initGame's levels[level - 1]
        // in range.
        if(levelPass && level < levels.Count) {
            LevelUp();
        }
    }

    /// <summary>
    /// Called by SwitchSelected with 2 to 5 selected cards. It evaluates the selection, then scores
    /// it, plays sound, updates stats, marks combination goals and applies specials. An invalid
    /// combination does nothing.
    /// </summary>
    public void checkCombinations() {
        Combination currentCombination = new Combination(selectedCards);
        if(currentCombination.getType() != Combination.Type.INVALID) {
            // Adding a card to a scored selection re-scores only if the new combination ranks
            // higher. For example, a scored pair can later score again as three of a kind.
            if(tempCombination != null && currentCombination.GetRank() <= tempCombination.GetRank()) return;
            tempCombination = currentCombination;
            RemoveCardsFromHand(currentCombination.getCards());
            int points = currentCombination.GetPoints();
            // Kept before ChangeScore because ChangeScore can level up and replace currentLevel.
            // The combination goal check below must use the level the combination was made on.
            Level combinationLevel = currentLevel;
            ChangeScore(points);

            // More than 50 points plays the medium sound and more than 100 the high one. For
            // example, 60 points plays medScoreAudio.
            AudioClip scoreSound = lowScoreAudio;
            if(points > 50) scoreSound = medScoreAudio;
            if(points > 100) scoreSound = hiScoreAudio;
            AudioSource.PlayClipAtPoint(scoreSound, new Vector3(0f, 0f, -5f));


            debugString.text = "You made " + currentCombination.ToString() + "!";

            if(currentCombination.getType() == Combination.Type.PAIR) {
                if(social.IsConnected()) {
                    social.AddPair();
                }

            }

            // Positive life gains bypass ChangeLives' popup, so the popup is started here.
            if(currentCombination.getType() == Combination.Type.STRAIGHT_FLUSH) {
                int lifeGain = 5;
                ChangeLives(lifeGain);
                StartCoroutine(ShowLives(lifeGain));
                FlashMessage("Great!", "You made a Straight Flush!");

                if(social.IsConnected()) {
                    social.AchieveStraightFlush();
                    AudioSource.PlayClipAtPoint(achievementAudio, new Vector3(0f, 0f, -5f));
                }

            }

            if(currentCombination.getType() == Combination.Type.ROYAL_FLUSH) {
                int lifeGain = 20;
                ChangeLives(lifeGain);
                StartCoroutine(ShowLives(lifeGain));
               FlashMessage("Wow!", "You made a Royal Flush!");

                if(social.IsConnected()) {
                    social.AchieveStraightFlush();
                    social.AchieveRoyalFlush();
                    AudioSource.PlayClipAtPoint(achievementAudio, new Vector3(0f, 0f, -5f));
                }
            }

            if(currentCombination.getType() == Combination.Type.TWO_PAIR) {
                if(social.IsConnected()) {
                    social.AddTwoPair();
                }
            }
            if(currentCombination.getType() == Combination.Type.FLUSH) {
                if(social.IsConnected()) {
                    social.AddFlush();
                }
            }
            if(currentCombination.getType() == Combination.Type.STRAIGHT) {
                if(social.IsConnected()) {
                    social.AddStraight();
                    if(currentCombination.contains("5") && currentCombination.contains("A")) {
                        social.AchieveLowCombi();
                    }
                }
            }

            if(currentCombination.getType() == Combination.Type.QUADS) {
                if(social.IsConnected()) {
                    social.AddQuads();
                    AudioSource.PlayClipAtPoint(achievementAudio, new Vector3(0f, 0f, -5f));
                }
            }

            if(currentCombination.getType() == Combination.Type.FULL_HOUSE) {
                if(social.IsConnected()) {
                    social.AddFullHouse();
                    AudioSource.PlayClipAtPoint(achievementAudio, new Vector3(0f, 0f, -5f));
                }
            }

            // Only the first time a matching combination goal is met does it flash, get marked ok
            // and tick the second toggle.
            foreach(Goal g in combinationLevel.GetGoals()) {
                if(g.GetType() == Goal.GoalType.COMBINATION) {
                    if(g.GetCombination().getType() == currentCombination.getType()) {
                        if(!g.isOk()) {
                            FlashMessage("Great!", "You achieved a goal!");
                            g.setOk();
                            secondGoal.isOn = true;
                        }
                    }
                }
            }

            // Checked again because a combination goal may have been the last unmet goal.
            CheckGoals();

            Combination.SpecialType special = currentCombination.GetSpecial();
            // A bomb clears the whole hand and the selection after goals are checked, and grants
            // one life.
            if(special == Combination.SpecialType.BOMB) {
                FlashMessage("Special!", "You made a Bomb Pair!");
                debugString.text = "Bomb Pairs remove all cards.";
                AudioSource.PlayClipAtPoint(aceBombAudio, new Vector3(0f, 0f, -5f));
                ChangeLives(1);
                StartCoroutine(ShowLives(1));

                foreach(Card c in movingCards) {
                    c.Destroy();
                }
                hand.Clear();
                selectedCards = new List<Card>();

                if(social.IsConnected()) {
                    social.AddBomb();
                }

            }
            if(special == Combination.SpecialType.POINTS) {
                FlashMessage("Special!", "You made a Special Pair!");
                debugString.text = "Diamond Kings: +200 points!";
                AudioSource.PlayClipAtPoint(achievementAudio, new Vector3(0f, 0f, -5f));
                ChangeScore(200);
            }
        } else {
        }
    }

    /// <summary>
    /// Adds change to the score and shows it. It marks any score goal whose threshold is now
    /// reached, then may level up and recomputes speed.
    /// </summary>
    public void ChangeScore(int change) {
        score += change;
        scoreText.text = "Score: " + score;
        StartCoroutine(ShowScore(change));


        foreach(Goal g in currentLevel.GetGoals()) {
            if(g.GetType() == Goal.GoalType.SCORE) {
                if(score >= g.GetInfo()) {
                    if(!g.isOk()) {
                        FlashMessage("Great!", "You achieved a goal!");
                        AudioSource.PlayClipAtPoint(achievementAudio, new Vector3(0f, 0f, -5f));
                        g.setOk();
                        firstGoal.isOn = true;
                    }
                }
            }
        }

        // CheckGoals comes before updateSpeed; after a level-up, initGame has already recomputed
        // speed for the new level.
        CheckGoals();
        updateSpeed();

        // Fires only when the score lands exactly on 501 after a change; it does not check
        // social.IsConnected first.
        if(score == 501) {
            social.AchieveCoStompi();
        }
    }

    public void RemoveMovingCard(Card c) {
        movingCards.Remove(c);
    }

    /// <summary>
    /// Only losses show the popup, play the sound and test for game over; callers that add lives
    /// start ShowLives themselves.
    /// </summary>
    public void ChangeLives(int change) {
        lives += change;
        livesText.text = "Lives: " + lives;
        if(change < 0) {
            StartCoroutine(ShowLives(change));
            AudioSource.PlayClipAtPoint(lostLifeAudio, new Vector3(0f, 0f, -5f));
            // The game ends when lives reach exactly 0, or on any loss while the level forbids
            // losing lives.
            if(lives == 0 || doNotLoseLives) {
                GameOver();
            }
        }
    }

    /// <summary>
    /// Destroys all moving and held cards, then starts an empty hand and empty card lists.
    /// </summary>
    void ClearScreen() {
        foreach(Card c in movingCards) {
            c.Destroy();
        }
        hand.Clear();
        movingCards = new List<Card>();
        hand = new Hand();
        hand.Rearrange();
        selectedCards = new List<Card>();
    }

    /// <summary>
    /// Clears the board, pauses, shows the final score and the game-over canvas, and submits the
    /// score when connected.
    /// </summary>
    void GameOver() {
        AudioSource.PlayClipAtPoint(gameOverAudio, new Vector3(0f, 0f, -5f));
        ClearScreen();
        instance.PauseGame();
        FlashMessage("Game Over!", "You scored: " + score);
        gameoverCanvas.enabled = true;
        state = State.GAME_OVER;

        if(social.IsConnected()) {
            social.SubmitScore(score);
        }



        instance.PauseGame();
    }
    public void ResetGame() {
        ClearScreen();
        StartNewGame();
    }
    /// <summary>
    /// Restarts from level 1. It rebuilds all levels so earlier goal flags are gone, and reports
    /// the old score. The game stays paused until AdComplete.
    /// </summary>
    public void StartNewGame() {
        gameoverCanvas.enabled = false;

        DisableMenu();
        DisableHelp();
        // DisableMenu and DisableHelp resume the game, so it is paused again here while the ad
        // step runs.
        instance.PauseGame();
        int oldScore = score;

        initLevels();
        initGame(START_LEVEL);
        // initGame(START_LEVEL) already resets the score; oldScore is read before that happens.
        score = START_SCORE;
        FlashMessage("Good luck!", "Your previous score was " + oldScore +  ".");

        ShowAds();
    }

    public void PauseGame() {
        paused = true;
    }

    public void ResumeGame() {
        paused = false;
    }

    /// <summary>
    /// Ends the ad step: it sets PLAYING, opens the leaderboard when connected, and unpauses.
    /// </summary>
    void AdComplete() {
        state = State.PLAYING;
        ShowGoogleLeaderboard();
        instance.ResumeGame();
    }

    public void ShowGoogleLeaderboard() {
        if(state != State.GAME_OVER && social.IsConnected()) {
            Social.ShowLeaderboardUI();
        }
    }

    public void FlashMessage(string big, string small) {
        StartCoroutine(ShowMessage(big, small, 5.5f));
    }

    public void SignOut() {
        social.SignOut();
    }
    public void ShowAchievements() {
        if(social.IsConnected()) {
            social.ShowAchievements();
        }
    }

    /// <summary>
    /// Does nothing while a menu state is already active or after game over; otherwise it shows the
    /// main menu and pauses.
    /// </summary>
    public void EnableMenu() {
        if(state == State.START_MENU || state == State.MAIN_MENU) {
            return;
        }
        if(state != State.GAME_OVER) {
            spawnTextBig.enabled = false;
            spawnTextSmall.enabled = false;
            helpCanvas.enabled = false;
            aboutCanvas.enabled = false;
            genericMenuCanvas.enabled = true;
            menuCanvas.enabled = true;

            if(state != State.START_MENU) {
                state = State.MAIN_MENU;
            }
            instance.PauseGame();
        }
    }

    /// <summary>
    /// Keeps START_MENU unchanged so that closing help from the start screen still triggers
    /// FirstClose. It also logs a "help" analytics event.
    /// </summary>
    public void EnableHelp() {
        if(state != State.GAME_OVER) {
            spawnTextBig.enabled = false;
            spawnTextSmall.enabled = false;
            menuCanvas.enabled = false;
            aboutCanvas.enabled = false;
            genericMenuCanvas.enabled = true;
            helpCanvas.enabled = true;

            if(state != State.START_MENU) {
                state = State.HELP_MENU;
            }

            string customEvent = "help";

            var parameters = new Dictionary<string, object>();
            parameters.Add ("help_show", 1);
            UnityEngine.Analytics.Analytics.CustomEvent(customEvent, parameters);

            instance.PauseGame();
        }
    }

    /// <summary>
    /// Leaving the start menu triggers FirstClose once, because state becomes PLAYING right after.
    /// </summary>
    public void DisableMenu() {
        if(state == State.START_MENU) {
            FirstClose();
        }
        menuCanvas.enabled = false;
        genericMenuCanvas.enabled = false;
        state = State.PLAYING;
        instance.ResumeGame();
    }

    /// <summary>
    /// Opens the about panel over the generic menu canvas, logs an analytics event and keeps the
    /// game paused.
    /// </summary>
    public void EnableAboutUs() {
        menuCanvas.enabled = false;
        aboutCanvas.enabled = true;
        genericMenuCanvas.enabled = true;
        string customEvent = "about_us";
        var parameters = new Dictionary<string, object> ();
        parameters.Add ("about_us_show", 1);
        UnityEngine.Analytics.Analytics.CustomEvent (customEvent, parameters);

        instance.PauseGame();
    }

    public void CloseAboutUs() {
        menuCanvas.enabled = true;
        genericMenuCanvas.enabled = true;
        aboutCanvas.enabled = false;

        instance.PauseGame();
    }

    /// <summary>
    /// Runs on the first close of the start menu or help: it relabels the start button to "Resume
    /// Game" and greets the player, by name when connected.
    /// </summary>
    void FirstClose() {
            startGameButton.text = "Resume Game";
        if(social.IsConnected()) {
            string userName = Social.localUser.userName;
            FlashMessage("Here we go!", "Good luck, " + userName + ".");
        } else {
            FlashMessage("Here we go!", "Good luck.");

        }
    }

    public void DisableHelp() {
        if(state == State.START_MENU) {
            FirstClose();
        }
        helpCanvas.enabled = false;
        genericMenuCanvas.enabled = false;
        state = State.PLAYING;
        instance.ResumeGame();
    }

    /// <summary>
    /// Toggles a card in or out of the selection, with at most five selected. Adding the 2nd to 5th
    /// card triggers checkCombinations; removing a card never does.
    /// </summary>
    public void SwitchSelected(Card card) {
        int maxSelected = 5;
        if(selectedCards.Contains(card)) {
            selectedCards.Remove(card);
            card.setSelected(false);
        } else {
            if(selectedCards.Count < maxSelected) {
                selectedCards.Add(card);
                card.setSelected(true);
                if(selectedCards.Count == maxSelected) {
                    checkCombinations();
                } else {
                    if(selectedCards.Count >= 2 && selectedCards.Count <= 4) {
                        checkCombinations();
                    }
                }
            } else {
                // A sixth card is ignored, and the selected count text is left unchanged.
                return;
            }
        }
        selectedText.text = selectedCards.Count + " / 5";
    }

    public void MessagePlayer(string text) {
        debugString.text = text;
    }

    public void PlayCardRushSound() {
        AudioSource.PlayClipAtPoint(cardRushAudio, new Vector3(0f, 0f, -5f));
    }

    public void AddCardToHand(Card card) {
        hand.AddCard(card);
        AudioSource.PlayClipAtPoint(selectCardAudio, new Vector3(0f, 0f, -5f));
    }

    public void RemoveCard(Card card) {
        hand.RemoveCard(card);
    }

    public void AddMovingCard(Card card) {
        movingCards.Add(card);
    }

    /// <summary>
    /// Shows the two message texts, then hides both after delay seconds. If a newer message starts
    /// meanwhile, this coroutine's timer still hides the texts when it ends.
    /// </summary>
    private IEnumerator ShowMessage(string big, string small, float delay) {
        spawnTextBig.text = big;
        spawnTextBig.enabled = true;
        spawnTextSmall.text = small;
        spawnTextSmall.enabled = true;


        yield return new WaitForSeconds(delay);
        spawnTextBig.enabled = false;
        spawnTextSmall.enabled = false;
    }
    /// <summary>
    /// Always prefixes "+", so it is meant for score gains.
    /// </summary>
    private IEnumerator ShowScore(int score) {
        float delay = 2.2f;
        scoreChange.text = "+" + score;
        scoreChange.enabled = true;
        yield return new WaitForSeconds(delay);
        scoreChange.enabled = false;
    }
    private IEnumerator ShowLives(int lives) {
        float delay = 2.2f;
        // Gains get a "+" prefix, and losses keep their own sign. For example, 5 shows "+5" and -1
        // shows "-1".
        livesChange.text = (lives > 0) ? ("+" + lives) : ("" + lives);
        livesChange.enabled = true;
        yield return new WaitForSeconds(delay);
        livesChange.enabled = false;
    }

    /// <summary>
    /// Lazy singleton: it uses the GameLogic found in the scene, or creates a new GameObject
    /// carrying one if none exists.
    /// </summary>
    public static GameLogic instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(GameLogic)) as GameLogic;
            }

            if (s_Instance == null) {
                GameObject singObj = new GameObject();
                s_Instance = singObj.AddComponent(typeof(GameLogic)) as GameLogic;
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit() {
        // release reference on exit
        s_Instance = null;
    }

    public Hand GetHand() {
        return hand;
    }

    public int GetScore() {
        return score;
    }

    public int GetLives() {
        return lives;
    }

    public int GetLevel() {
        return level;
    }

    /// <summary>
    /// Returns -1 until updateSpeed has run; after that it returns one of the speedLevels values.
    /// </summary>
    public float GetSpawnRate() {
        return spawnRate;
    }
}
