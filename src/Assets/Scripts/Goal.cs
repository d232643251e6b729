/*
 * Holds one level goal: a score threshold, a combination to make, or a no-lost-lives rule, plus a
 * one-way ok flag. GameLogic sets the flag when the goal is met, and Level.GetGoals exposes the
 * goals.
 */
using UnityEngine;

public class Goal {
    /// <summary>
    /// The score threshold for SCORE goals; it is 1 for the other types and is read only for SCORE
    /// goals.
    /// </summary>
    private int info;
    private GoalType type;
    /// <summary>
    /// Only ever changes from false to true; a fresh Goal from initLevels is the only way back to
    /// false.
    /// </summary>
    private bool ok;

    private Combination combination;

    public enum GoalType {
        SCORE,
        COMBINATION,
        NO_LOST_LIVES,
    }

    public Goal(GoalType type, int info) {
        this.type = type;
        this.info = info;
        this.combination = null;
        this.ok = false;
    }

    public Goal(Combination combination) {
        this.type = GoalType.COMBINATION;
        this.info = 1;
        this.combination = combination;
        this.ok = false;
    }

    public Combination GetCombination() {
        return combination;
    }

    public int GetInfo() {
        return info;
    }
    /// <summary>
    /// Hides object.GetType, so calling GetType on a Goal reference returns the GoalType instead of
    /// the runtime Type.
    /// </summary>
    public GoalType GetType() {
        return type;
    }
    public bool isOk() {
        return ok;
    }
    public void setOk() {
        ok = true;
    }
    
    public string GetText() {
        string text = "Unknown Goal!";
        switch(type) {
            case GoalType.NO_LOST_LIVES:
                text = "Do not lose any lives!";
            break;
            case GoalType.COMBINATION:
                text = "Make " + combination.ToString() + "!";
            break;
            case GoalType.SCORE:
                text = "Score " + info + " Points";
            break;
        }

        return text;
    }
}
