using UnityEngine;

/// <summary>
/// A playing card with a stored rank and suit, plus an optional scene transform and controller.
/// Ranks run 2 to 14, with 14 the Ace.
/// </summary>
public class Card {

	// Suit constant values
	public enum Suit { Clubs, Diamonds, Spades, Hearts };

	// Attribute values
	private int rank;
	private Suit suit;
	private bool usable;

	private Transform transform;
	private CardController cardController;
	private bool selected;

	// Card constructor for generating new cards.
	public Card(int rank, Suit suit) {
		this.rank = rank;
		this.suit = suit;
		usable = true;
	}

	// Card constructor for generating cards from an ID, constant from 0-51
	public Card(int id) {
		// Each suit takes a block of 13 ids in the enum's order. For example, id 27 falls in the
		// Spades block with offset 1.
		if (id < 13) {
			rank = id;
			suit = Suit.Clubs;
		}
		else if (id < 26) {
			rank = id - 13;
			suit = Suit.Diamonds;
		}
		else if (id < 39) {
			rank = id - 26;
			suit = Suit.Spades;
		}
		else if (id < 52) {
			rank = id - 39;
			suit = Suit.Hearts;
		}
		else {
		}
		// This shift moves the 0-12 offset to the 2-14 rank range. For example, id 12 gives rank
		// 14, the Ace of Clubs, and id 27 gives the 3 of Spades.
		rank = rank + 2;
		usable = true;
	}

	// Returns the rank value of the card, integer from 2-14
	public int GetRank() {
		return rank;
	}

	// Returns the suit value of the card, Suit enum value
	public Suit GetSuit() {
		return suit;
	}

	// Returns the suit as a string
	public string GetSuitString() {
		switch(suit) {
		case Suit.Clubs:
			return "c";
		case Suit.Diamonds:
			return "d";
		case Suit.Spades:
			return "s";
		case Suit.Hearts:
			return "h";
		default:
			return "Error";
		}
	}

	// Returns the rank to a string version
	public string getRankString() {
		// Ranks below 10 print as their digit. 10 and above use single letters, so every rank
		// string is one character.
		if (rank < 10) {
			return ""+rank;
		}
		if (rank == 10) {
			return "T";
		}
		if (rank == 11) {
			return "J";
		}
		if (rank == 12) {
			return "Q";
		}
		if (rank == 13) {
			return "K";
		}
		if (rank == 14) {
			return "A";
		}
		return "Error";
	}

	// Returns the card controller object attached to the card
	public CardController GetController() {
		return cardController;
	}

	// Destroys the card's game object through its controller, if any.
	public void Destroy() {
		if (cardController != null) {
			cardController.DestroyCard();
		}
	}

	// Adds the card controller and transform reference
	public void AddController(Transform transform, CardController cardController) {
		this.transform = transform;
		this.cardController = cardController;
	}

	// To string is just the rank + suit string.
	public override string ToString() {
		// For example, rank 14 in Hearts gives "Ah".
		return getRankString() + GetSuitString();
	}

	// Sets the card location
	public void SetLocation(float x, float y, float z) {
		transform.position =  new Vector3(x, y, z);
	}

	// Disables the card usage.
	public void Disable() {
		usable = false;
	}

	// Returns true or false depending if card is usable.
	public bool Enabled() {
		return usable;
	}

	public void switchSelected() {
		selected = !selected;

		// This needs a transform from AddController, since the field is not set otherwise. Only
		// the y coordinate changes, lifting the card to mark it as selected.
		transform.position = new Vector3 (transform.position.x, selected ? GameLogic.STORAGE_Y_SELECTED : GameLogic.STORAGE_Y, transform.position.z);
	}

	public void setSelected(bool selected) {
		this.selected = selected;

		transform.position = new Vector3 (transform.position.x, selected ? GameLogic.STORAGE_Y_SELECTED : GameLogic.STORAGE_Y, transform.position.z);
	}

	public bool IsSelected() {
		return selected;
	}
}
