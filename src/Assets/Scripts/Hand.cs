/*
 * Keeps the cards held in storage, lays them out in a row and updates the "n / 10" count text on
 * GameLogic. Every change to the list goes through the instance singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hand {
    private List<Card> cards;
    
    public Hand() {
        cards = new List<Card>();
        // Calling Clear on the new, empty list only resets the count text, so building a Hand
        // requires GameLogic.instance.
        Clear();
    }
    
    public void AddCard(Card card) {
        cards.Add(card);
        GameLogic.instance.storageCount.text = cards.Count + " / 10";
        Rearrange();
    }
    
    /// <summary>
    /// Does not call Rearrange, so remaining cards keep their positions until the next AddCard.
    /// </summary>
    public void RemoveCard(Card card) {
        cards.Remove(card);
        GameLogic.instance.storageCount.text = cards.Count + " / 10";
    }
    
    public void Clear() {
        foreach(Card c in cards) {
            c.Destroy();
        }
        cards = new List<Card>();
        GameLogic.instance.storageCount.text = "0 / 10";
    }

    /// <summary>
    /// Position is advanced before each card is placed. For example, the first card sits at -7.6 +
    /// 1.35 = -6.25 and the second at -4.9. Selected cards drop to STORAGE_Y_SELECTED.
    /// </summary>
    public void Rearrange() {
        float position = GameLogic.STORAGE_START_X;
        float depth = 0f;
        foreach(Card c in cards) {
            position += GameLogic.HAND_DISTANCE;
            float yTemp = c.IsSelected() ? GameLogic.STORAGE_Y_SELECTED : GameLogic.STORAGE_Y;
            c.SetLocation(position, yTemp, depth);
        }
    }

    public int GetSize() {
        return cards.Count;
    }
}
