using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Classifies a list of cards as a poker hand and keeps the cards that form it.
/// </summary>
public class Combination {

	// Suit type enum for checking specific combinations
	public enum Type { INVALID, PAIR, TWO_PAIR, THREE_OF_A_KIND, STRAIGHT, FLUSH, FULL_HOUSE, QUADS, STRAIGHT_FLUSH, ROYAL_FLUSH};

	// Attributes for combination object
	private Type type;
	private List<Card> cards;

	// Constructor for directly setting a suit type
	public Combination(Type type) {
		this.type = type;
		cards = new List<Card> ();
	}

	// Constructor for filling in a combination object
	public Combination(List<Card> checkCards) {
		this.type = Type.INVALID;
		this.cards = new List<Card> ();
		determineCombination (checkCards);
	}

	public enum SpecialType { NONE, BOMB, POINTS };
	/// <summary>
	/// Applies only to a pair made of exactly two cards. Two Aces of Spades give BOMB and two Kings
	/// of Diamonds give POINTS.
	/// </summary>
	public SpecialType GetSpecial() {

		if (type == Type.PAIR && cards.Count == 2) {
			Card[] temp = cards.ToArray ();
			if (temp [0].getRankString ().Equals ("A") && temp [1].getRankString ().Equals ("A") && temp [0].GetSuit () == Card.Suit.Spades && temp [1].GetSuit () == Card.Suit.Spades) {
				return SpecialType.BOMB;
			}
			if (temp [0].getRankString ().Equals ("K") && temp [1].getRankString ().Equals ("K") && temp [0].GetSuit () == Card.Suit.Diamonds && temp [1].GetSuit () == Card.Suit.Diamonds) {
				return SpecialType.POINTS;
			}
		}

		return SpecialType.NONE;
	}

	// Gets the type of the suit.
	public Type getType() {
		return type;
	}

	// Gets the cards used to form the suit.
	public List<Card> getCards() {
		return cards;
	}

	// Attempts to determine the hand type from the provided set of cards.
	private void determineCombination(List<Card> checkCards) {
		// Sorted ascending by rank. The pair, three and straight checks depend on equal or
		// consecutive ranks sitting next to each other.
		List<Card> temp = checkCards.OrderBy (card => card.GetRank ()).ToList ();
		Card[] newTemp = temp.ToArray ();

		// Order matters: checkThree only upgrades a PAIR or TWO_PAIR that checkPair has already
		// set.
		checkPair (newTemp);
		checkThree (newTemp);

		bool isFlush = checkFlush (newTemp);
		bool isStraight = checkStraight (newTemp);

		// A flush or straight overrides pairs and three of a kind, but not quads or a full house.
		// When both apply, a straight flush replaces the result below.
		if (type != Type.QUADS && type != Type.FULL_HOUSE) {
			if (isFlush || isStraight) {
				cards = new List<Card> ();
				cards.AddRange (checkCards);
				if (isFlush) {
					type = Type.FLUSH;
				}
				if (isStraight) {
					type = Type.STRAIGHT;
				}
			}
		}

		// Straight flush special case check.
		if (isFlush && isStraight) {
			type = Type.STRAIGHT_FLUSH;
			cards = new List<Card> ();
			cards.AddRange (checkCards);

			// Royal flush special case check
			if (contains ("T") && contains ("A")) {
				type = Type.ROYAL_FLUSH;
			}
		}
	}

	// Returns true when the cards in the hand contains the rank specified by the argument. I know it's a hack :(
	public bool contains(string rank) {
		foreach (Card crd in cards) {
			if (crd.getRankString ().Equals (rank)) {
				return true;
			}
		}
		return false;
	}

	// Checks for three of a kind or four of a kind
	private void checkThree(Card[] crds) {

		// Check for three of a kind first.
		if (crds.Count() >= 3 && (type == Type.PAIR || type == Type.TWO_PAIR)) {
			// Slides a window of three adjacent sorted cards; the last matching window wins.
			for (int i = 0; i < crds.Length - 2; i++) {
				Card card1 = crds [i];
				Card card2 = crds [i + 1];
				Card card3 = crds [i + 2];
				if (card1.GetRank () == card2.GetRank () && card2.GetRank () == card3.GetRank()) {
					type = Type.THREE_OF_A_KIND;
					cards = new List<Card> ();
					cards.Add (card1);
					cards.Add (card2);
					cards.Add (card3);
				}
			}
		}

		// Check for four of a kind.
		if (crds.Count () >= 4 && type == Type.THREE_OF_A_KIND) {
			// Returns early, so a five-card hand holding quads skips the full house check.
			for (int i = 0; i < crds.Length - 3; i++) {
				Card card1 = crds [i];
				Card card2 = crds [i + 1];
				Card card3 = crds [i + 2];
				Card card4 = crds [i + 3];
				if (card1.GetRank () == card2.GetRank () && card2.GetRank () == card3.GetRank() && card3.GetRank() == card4.GetRank()) {
					type = Type.QUADS;
					cards = new List<Card> ();
					cards.Add (card1);
					cards.Add (card2);
					cards.Add (card3);
					cards.Add (card4);
					return;
				}
			}
		}

		// Check for full house.
		if (crds.Count () == 5) {
			if (type == Type.THREE_OF_A_KIND || type == Type.TWO_PAIR) {
				Card card1 = crds [0];
				Card card2 = crds [1];
				Card card3 = crds [2];
				Card card4 = crds [3];
				Card card5 = crds [4];
				if (card1.GetRank () == card2.GetRank () && card2.GetRank () == card3.GetRank() && card4.GetRank() == card5.GetRank()) {
					type = Type.FULL_HOUSE;
				} else if (card1.GetRank () == card2.GetRank () && card3.GetRank () == card4.GetRank() && card4.getRankString().Equals(card5.getRankString())) {
					type = Type.FULL_HOUSE;
				}

				if (type == Type.FULL_HOUSE) {
					cards = new List<Card> ();
					cards.AddRange (crds);
				}
			}
		}
	}

	// Checks for a straight
	private bool checkStraight(Card[] crds) {
		if (crds.Count () < 5) {
			return false;
		}

		// Each rank must be exactly one above the previous rank, so any repeated rank fails. An
		// Ace after a 5 is accepted, as in 2,3,4,5,14.
		int rank = -1;

		foreach(Card card in crds) {
			if(rank == -1) {
				rank = card.GetRank();
			} else if(card.GetRank() == rank + 1){
				rank = card.GetRank();
			} else {
				if(card.GetRank() == 14 && rank == 5) {
					continue;
				}
				return false;
			}
		}

		return true;
	}

	// Checks for a pair and two pair
	private void checkPair(Card[] crds) {
		if (crds.Count() < 2) {
			return;
		}

		for (int i = 0; i < crds.Length; i++) {
			// Starting j at i includes the self pairing, which the reference check skips. After
			// the first pair, only a pair sharing no card with it makes TWO_PAIR.
			for (int j = i; j < crds.Length; j++) {
				Card card1 = crds [i];
				Card card2 = crds [j];
				if (card1.GetRank () == card2.GetRank () && card1 != card2) {
					if (type == Type.PAIR) {
						if (!cards.Contains (card1) && !cards.Contains (card2)) {
							type = Type.TWO_PAIR;
							cards.Add (card1);
							cards.Add (card2);
							return;
						}
					} else {
						type = Type.PAIR;
						cards = new List<Card> ();
						cards.Add (card1);
						cards.Add (card2);
					}
				}
			}
		}
	}

	// Checks for a flush
	private bool checkFlush(Card[] checkCards) {
		// Needs exactly five cards, all of one suit.
		if (checkCards.Count() == 5) {
			foreach (Card.Suit type in Enum.GetValues(typeof(Card.Suit))) {
				bool fail = false;
				foreach (Card crd in checkCards) {
					if (crd.GetSuit () != type) {
						fail = true;
					}
				}
				if (!fail) {
					return true;
				}
			}
		}
		return false;
	}

	// Returns the rank of the suit, 1-9, invalid is 0.
	public int GetRank() {
		if (type == Type.PAIR) { return 1; }
		if (type == Type.TWO_PAIR) { return 2;}
		if (type == Type.THREE_OF_A_KIND) { return 3;}
		if (type == Type.QUADS) { return 4;}
		if (type == Type.STRAIGHT) { return 5;}
		if (type == Type.FLUSH) { return 6;}
		if (type == Type.FULL_HOUSE) { return 7;}
		if (type == Type.STRAIGHT_FLUSH) { return 8;}
		if (type == Type.ROYAL_FLUSH) { return 9;}
		return 0;
	}

	// Gets the point total of the combination object.
	public int GetPoints() {
		// Sum of the kept cards' ranks plus a bonus for the type; an invalid hand scores 0. For
		// example, a pair of Kings scores 13+13+3 = 29.
		int points = 0;
		foreach (Card crd in cards) {
			points += crd.GetRank ();
		}
		if (type == Type.PAIR) {
			points += 3;
		} else if (type == Type.TWO_PAIR) {
			points += 10;
		} else if (type == Type.THREE_OF_A_KIND) {
			points += 15;
		} else if (type == Type.QUADS) {
			points += 15;
		} else if (type == Type.STRAIGHT) {
			points += 60;
		} else if (type == Type.FLUSH) {
			points += 70;
		} else if (type == Type.FULL_HOUSE) {
			points += 50;
		} else if (type == Type.STRAIGHT_FLUSH) {
			points += 250;
		} else if (type == Type.ROYAL_FLUSH) {
			points += 350;
		} else {
			points = 0;
		}
		return points;
	}

	// Displays the suit type as a "human-readable" string
	public override string ToString() {
		if(type == Type.PAIR) {
			return "a Pair";
		}
		if(type == Type.TWO_PAIR) {
			return "Two Pair";
		}
		if(type == Type.THREE_OF_A_KIND) {
			return "Three of a Kind";
		}
		if(type == Type.STRAIGHT) {
			return "a Straight";
		}
		if(type == Type.FLUSH) {
			return "a Flush";
		}
		if(type == Type.FULL_HOUSE) {
			return "a Full House";
		}
		if(type == Type.QUADS) {
			return "Four of a Kind";
		}
		if(type == Type.STRAIGHT_FLUSH) {
			return "a Straight Flush";
		}
		if(type == Type.ROYAL_FLUSH) {
			return "a Royal Flush";
		}
		return "Unknown";
	}
}
