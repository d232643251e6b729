/*
 * Handles the game's social platform. Connect activates Play Games and signs the local player in;
 * on success it writes the player's name into GameLogic.instance.playUsername, and SignOut clears
 * that name again. The score and achievement methods reach the platform through Social or
 * PlayGamesPlatform.Instance and depend on that activation, so Connect comes first. Every report
 * passes an empty callback, so a refused or failed report is dropped without notice. One-shot
 * achievements are reported at full progress, while counted ones go up by one step per call.
 */
using UnityEngine;
using GooglePlayGames;

public class SocialStuff {

    private const string LEADERBOARD_SCORE = "leaderboard_score";

    /// <summary>
    /// One-shot achievements, each unlocked in full through its Achieve method.
    /// </summary>
    private const string ACHIEVEMENT_NEWBEE = "achievement_newbee";
    private const string ACHIEVEMENT_BEGINNER = "achievement_beginner";
    private const string ACHIEVEMENT_JUNIOR = "achievement_junior";
    private const string ACHIEVEMENT_REGULAR = "achievement_regular";
    private const string ACHIEVEMENT_HERO = "achievement_hero";
    private const string ACHIEVEMENT_THE_BOSS = "achievement_the_boss";
    private const string ACHIEVEMENT_PRO_COMBI = "achievement_pro_combi";
    private const string ACHIEVEMENT_STRAIGHT_FLUSH = "achievement_straight_flush";
    private const string ACHIEVEMENT_ROYAL_FLUSH = "achievement_royal_flush";
    private const string ACHIEVEMENT_LOW_COMBI = "achievement_low_combi";
    private const string ACHIEVEMENT_CO_STOMPI = "achievement_co_stompi";

    /// <summary>
    /// Counted achievements, each raised by one step through Increment for every call to the
    /// matching Add method.
    /// </summary>
    private const string ACHIEVEMENT_PAIRS = "achievement_pairs";
    private const string ACHIEVEMENT_TWO_PAIRS = "achievement_two_pairs";
    private const string ACHIEVEMENT_STRAIGHTS = "achievement_straights";
    private const string ACHIEVEMENT_FLUSHES = "achievement_flushes";
    private const string ACHIEVEMENT_FULL_HOUSES = "achievement_full_houses";
    private const string ACHIEVEMENT_QUADS = "achievement_quads";
    private const string ACHIEVEMENT_BOMBS = "achievement_bombs";

    public void Connect() {
        PlayGamesPlatform.Activate();
        // The name is set only when sign-in succeeds, so after a failed sign-in playUsername keeps
        // its previous text.
        Social.localUser.Authenticate((bool success) => {
            if(success) {
                GameLogic.instance.playUsername.text = Social.localUser.userName;
            }
        });
    }

    public bool IsConnected() {
        return Social.localUser.authenticated;
    }

    public void SignOut() {
        PlayGamesPlatform.Instance.SignOut();
        // Clearing the name means the UI no longer shows a player after sign-out.
        GameLogic.instance.playUsername.text = "";
    }

    public void ShowAchievements() {
        Social.ShowAchievementsUI();
    }

    public void SubmitScore(int score) {
        // The result is discarded, so a refused score is neither retried nor shown to the player.
        Social.ReportScore(score, LEADERBOARD_SCORE, (bool success) => {});
    }

    // Unlocks an achievement; the platform refuses it while nobody is signed in.
    private void Unlock(string achievement) {
        // A progress of 100.0 is full progress, so one call unlocks the achievement outright.
        Social.ReportProgress(achievement, 100.0, (bool success) => {});
    }

    // Adds one step to an incremental achievement.
    private void Increment(string achievement) {
        // This goes to PlayGamesPlatform.Instance directly because the Social calls used here have
        // no incremental form; the result is discarded like the others.
        PlayGamesPlatform.Instance.IncrementAchievement(achievement, 1, (bool success) => {});
    }

    public void AchieveNewbee() { Unlock(ACHIEVEMENT_NEWBEE); }
    public void AchieveBeginner() { Unlock(ACHIEVEMENT_BEGINNER); }
    public void AchieveJunior() { Unlock(ACHIEVEMENT_JUNIOR); }
    public void AchieveRegular() { Unlock(ACHIEVEMENT_REGULAR); }
    public void AchieveHero() { Unlock(ACHIEVEMENT_HERO); }
    public void AchieveTheBoss() { Unlock(ACHIEVEMENT_THE_BOSS); }
    public void AchieveProCombi() { Unlock(ACHIEVEMENT_PRO_COMBI); }
    public void AchieveStraightFlush() { Unlock(ACHIEVEMENT_STRAIGHT_FLUSH); }
    public void AchieveRoyalFlush() { Unlock(ACHIEVEMENT_ROYAL_FLUSH); }
    public void AchieveLowCombi() { Unlock(ACHIEVEMENT_LOW_COMBI); }
    public void AchieveCoStompi() { Unlock(ACHIEVEMENT_CO_STOMPI); }

    public void AddPair() { Increment(ACHIEVEMENT_PAIRS); }
    public void AddTwoPair() { Increment(ACHIEVEMENT_TWO_PAIRS); }
    public void AddStraight() { Increment(ACHIEVEMENT_STRAIGHTS); }
    public void AddFlush() { Increment(ACHIEVEMENT_FLUSHES); }
    public void AddFullHouse() { Increment(ACHIEVEMENT_FULL_HOUSES); }
    public void AddQuads() { Increment(ACHIEVEMENT_QUADS); }
    public void AddBomb() { Increment(ACHIEVEMENT_BOMBS); }
}
