/*
 * Checks how Combination names and scores a hand and when a hand counts as special. Each card is
 * built from a two-character name, so every case reads like a hand of cards. The extra card in a
 * pair, which rank forms the triple in a full house, and an ace-low straight each get their own
 * case.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The rules that the combination job rests on, through Combination and Card as GameLogic uses them.
public class CombinationTests
{
    // The id of a card such as "7h", as Card.ToString() prints it.
    public static int Id(string card)
    {
        // The suit's place in "cdsh" picks a block of 13, and the rank's place in "23456789TJQKA"
        // gives the offset within it: "7h" is 3 * 13 + 5 = 44.
        return "cdsh".IndexOf(card[1]) * 13 + "23456789TJQKA".IndexOf(card[0]);
    }

    private static Combination Of(string cards)
    {
        return new Combination(cards.Split(' ').Select(c => new Card(Id(c))).ToList());
    }

    /// <summary>
    /// The 9h in the second case changes neither type nor points. The two full houses differ only
    /// in which rank is tripled, scoring 89 against 91. The ace-low straight scores 88, against 95
    /// for 5 to 9.
    /// </summary>
    [Theory]
    [InlineData("7c 7d", Combination.Type.PAIR, 17)]
    [InlineData("7c 9h 7d", Combination.Type.PAIR, 17)]
    [InlineData("7c 7d 9h 9s", Combination.Type.TWO_PAIR, 42)]
    [InlineData("7c 7d 7h", Combination.Type.THREE_OF_A_KIND, 36)]
    [InlineData("7c 7d 7h 7s", Combination.Type.QUADS, 43)]
    [InlineData("7c 9s 7d 9c 7h", Combination.Type.FULL_HOUSE, 89)]
    [InlineData("9c 7c 9h 7d 9s", Combination.Type.FULL_HOUSE, 91)]
    [InlineData("5c 9c 6d 8s 7h", Combination.Type.STRAIGHT, 95)]
    [InlineData("Ac 2d 3h 4s 5c", Combination.Type.STRAIGHT, 88)]
    [InlineData("2h 5h 9h Jh Kh", Combination.Type.FLUSH, 110)]
    [InlineData("5h 6h 7h 8h 9h", Combination.Type.STRAIGHT_FLUSH, 285)]
    [InlineData("Th Jh Qh Kh Ah", Combination.Type.ROYAL_FLUSH, 410)]
    [InlineData("2c 5d 9h", Combination.Type.INVALID, 0)]
    [InlineData("2c 3d 4h 5s 7c", Combination.Type.INVALID, 0)]
    public void TypeAndPoints(string cards, Combination.Type type, int points)
    {
        var combination = Of(cards);
        Assert.Equal(type, combination.getType());
        Assert.Equal(points, combination.GetPoints());
    }

    /// <summary>
    /// Two identical As make a bomb, but Ac As, of different suits, make nothing special. Two
    /// identical Kd are a points special, while three are not.
    /// </summary>
    [Theory]
    [InlineData("As As", Combination.SpecialType.BOMB)]
    [InlineData("Kd Kd", Combination.SpecialType.POINTS)]
    [InlineData("Ac As", Combination.SpecialType.NONE)]
    [InlineData("Kd Kd Kd", Combination.SpecialType.NONE)]
    public void Special(string cards, Combination.SpecialType special)
    {
        Assert.Equal(special, Of(cards).GetSpecial());
    }
}
