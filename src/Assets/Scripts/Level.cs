/*
 * Bundles a level's goals with the extra lives given on reaching the next level; every constructor
 * puts a score goal first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level {
    private List<Goal> goals;
    private int extraLives;

    public Level(int scoreGoal) {
        goals = new List<Goal>();
        goals.Add(new Goal(Goal.GoalType.SCORE, scoreGoal));
        // The one-score-argument form grants 5 extra lives by default.
        extraLives = 5;
    }
    public Level(int scoreGoal, int extraLives) {
        goals = new List<Goal>();
        goals.Add(new Goal(Goal.GoalType.SCORE, scoreGoal));
        this.extraLives = extraLives;
    }
    public Level(int scoreGoal, int extraLives, Goal secondGoal) {
        goals = new List<Goal>();
        goals.Add(new Goal(Goal.GoalType.SCORE, scoreGoal));
        goals.Add(secondGoal);
        this.extraLives = extraLives;
    }

    public void AddGoal(Goal g) {
        goals.Add(g);
    }

    public List<Goal> GetGoals() {
        return goals;
    }

    public int GetExtraLives() {
        return extraLives;
    }
}
