/*
 * Pins the card rules through a Game component and its AISystem bots: how FiveCardsValue ranks
 * five cards, which selections the Play button accepts against the table, and which cards a bot
 * leads or answers with. Cards are built from card numbers with the value n / 4 + 3, so 0 to 3
 * share value 3 and 48 to 51 share 15. The play test feeds its state in through self-mode RPCs and
 * then clicks. The bot tests call SyncBot directly and run frames so the bot can move.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// The card rules that the game and its bots rest on.
/// </summary>
public class GameRulesTests
{
	static List<Player.Card> Cards(params int[] numbers)
	{
		// Only cardNumber and realVal are set; card 17 gives 17 / 4 + 3 = 7.
		return numbers.Select(n => new Player.Card { cardNumber = n, realVal = n / 4 + 3 }).ToList();
	}

	[Fact]
	public void FiveCardsValueRanksEachHandType()
	{
		Engine.Reset();
		Game game = new GameObject("Game").AddComponent<Game>();
		// Values 3, 4, 5, 6, 7 run consecutively and rank 1.
		Assert.Equal(1, game.FiveCardsValue(Cards(0, 5, 10, 15, 17)));
		// All numbers are divisible by 4 and the values 3, 5, 7, 9, 13 do not run, so this ranks
		// 2.
		Assert.Equal(2, game.FiveCardsValue(Cards(0, 8, 16, 24, 40)));
		// Values 3, 3, 3, 4, 4 are three of one value and two of another, ranked 3.
		Assert.Equal(3, game.FiveCardsValue(Cards(0, 1, 2, 4, 5)));
		// Values 3, 3, 3, 3, 4 are four of one value, ranked 4.
		Assert.Equal(4, game.FiveCardsValue(Cards(0, 1, 2, 3, 4)));
		// Consecutive values 3 to 7 whose numbers are all divisible by 4 rank highest, at 5.
		Assert.Equal(5, game.FiveCardsValue(Cards(0, 4, 8, 12, 16)));
		// Values 3, 3, 4, 5, 6 form no type and give 0, as do the four cards below.
		Assert.Equal(0, game.FiveCardsValue(Cards(0, 1, 4, 8, 13)));
		Assert.Equal(0, game.FiveCardsValue(Cards(0, 4, 8, 12)));
	}

	static void Select(params int[] numbers)
	{
		foreach (int number in numbers)
		{
			// Each Click runs 0.15 s of frames. A second click on a selected card unselects it,
			// and the play test relies on that.
			Click("Card" + number);
		}
	}

	[Fact]
	public void PlayRefusesWeakerOrMalformedSelections()
	{
		Game game = Start();
		game.NewGame();
		game.mId = 1;
		bool[] open = { false, false, true, true };
		// Self mode dispatches only to this scene; seat 1 receives the first 13-card hand.
		game.lNet.RPC("DrawCard", Light.Mode.Self, "0,1,5,9,4,12,20,28,44,33,40,48,51", "2,3,6,7,8,10,11,13,14,15,16,17,18", string.Empty, string.Empty, 2);
		game.lNet.RPC("SyncTableCard", Light.Mode.Self, "6");
		game.lNet.RPC("SyncStat", Light.Mode.Self, 2, 1, 2, new[] { 13, 12, 0, 0 }, new bool[4], open, new[] { 1, 1, 1, 1 });
		// Card 5 has value 4, the same as table card 6, so the play is refused and the hand keeps
		// 13 cards.
		Select(5);
		Click("Play");
		Assert.Equal(13, game.mHand.Cards.Count);
		// Card 5 is still selected, so clicking it again unselects it and only card 9, value 5, is
		// played.
		Select(5, 9);
		Click("Play");
		Assert.Equal(12, game.mHand.Cards.Count);
		Assert.NotNull(GameObject.Find("Table9"));
		Assert.Contains("to play", Text("P2Area/Cards"));

		// Table cards 2, 7, 11, 14, 19 have the consecutive values 3 to 7, a rank 1 five.
		game.lNet.RPC("SyncTableCard", Light.Mode.Self, "2,7,11,14,19");
		game.lNet.RPC("SyncStat", Light.Mode.Self, 2, 1, 2, new[] { 12, 7, 0, 0 }, new bool[4], open, new[] { 1, 1, 1, 1 });
		// A pair cannot answer five cards.
		Select(0, 1);
		Click("Play");
		Assert.Equal(12, game.mHand.Cards.Count);
		// Cards 0 and 1 toggle off, which leaves 4, 12, 20, 28, 44: numbers divisible by 4, a rank
		// 2 five.
		Select(0, 1, 4, 12, 20, 28, 44);
		// Against a rank 2 five on the table the same selection is refused. Against the rank 1
		// five it is played, and 12 - 5 leaves 7.
		game.lNet.RPC("SyncTableCard", Light.Mode.Self, "3,7,11,23,47");
		Click("Play");
		Assert.Equal(12, game.mHand.Cards.Count);
		game.lNet.RPC("SyncTableCard", Light.Mode.Self, "2,7,11,14,19");
		Click("Play");
		Assert.Equal(7, game.mHand.Cards.Count);

		game.lNet.RPC("SyncStat", Light.Mode.Self, 2, 1, 1, new[] { 7, 7, 0, 0 }, new[] { false, true, false, false }, open, new[] { 1, 1, 1, 1 });
		// Values 3 and 11 differ, so this pair is refused.
		Select(0, 33);
		Click("Play");
		Assert.Equal(7, game.mHand.Cards.Count);
		// Unselecting 33 leaves card 0 selected across the pass.
		Select(33);
		Click("Pass");
		Assert.Contains("to lead", Text("P1Area/Cards"));
		// Cards 0 and 1, both value 3, make a pair to lead, so the hand drops from 7 to 5.
		Select(1);
		Click("Play");
		Assert.Equal(5, game.mHand.Cards.Count);
		Assert.DoesNotContain("passed", Text("P2Area/Cards"));
	}

	/// <summary>
	/// Three training bots in seats 2 to 4 holding the hands given; the seat 1 hand stays empty.
	/// </summary>
	static AISystem Bots(Game game, string seat2, string seat3, string seat4)
	{
		AISystem ai = game.GetComponent<AISystem>();
		game.isTraining = true;
		ai.AssignRoyal();
		game.connectedPlayer = 4;
		ai.DrawCard(new[] { string.Empty, seat2, seat3, seat4 }, 2);
		return ai;
	}

	static List<Player.Card> Turn(AISystem ai, int seat, int onPlayer, List<Player.Card> table, bool[] passState = null)
	{
		// The same table list goes in and comes back, so the bot's play is read from it. An
		// omitted pass state becomes four false entries that the bot may set.
		ai.SyncBot(4, seat, onPlayer, new[] { 13, 13, 13, 13 }, passState ?? new bool[4], new bool[4], new[] { 1, 1, 1, 1 }, table);
		ai.SetRespondTime(0);
		// 0.1 s at 0.05 s per frame gives the bot two frames to answer.
		Frames(0.1f);
		return table;
	}

	[Fact]
	public void BotsLeadTheirReservedFourOfAKindOrFullHouse()
	{
		AISystem ai = Bots(Start(), "6,8,9,10,11,13,17,21,25,29,33,37,41", "1,2,3,4,5,14,18,22,26,30,34,38,42", "0,7,12,15,16,19,20,23,24,27,28,31,32");
		// Seat 2 holds values 4, 5, 5, 5, 5 in cards 6, 8, 9, 10, 11, that is four of one value
		// plus one card, and leads exactly those.
		Assert.Equal(new[] { 6, 8, 9, 10, 11 }, Turn(ai, 2, 2, Cards(0)).Select(c => c.cardNumber).OrderBy(n => n));
		// Seat 3 holds values 3, 3, 3, 4, 4 in cards 1 to 5 and leads them.
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Turn(ai, 3, 3, Cards(0)).Select(c => c.cardNumber).OrderBy(n => n));
	}

	[Fact]
	public void BotsAnswerSinglesPairsAndFives()
	{
		AISystem ai = Bots(Start(), "1,2,5,6,12,14,17,25,29,33,37,41,45", "4,8,13,18,20,21,22,24,26,28,34,38,42", "0,3,7,9,10,11,15,16,19,23,27,30,31");
		// Against value 8 the bot plays card 25, value 9, which is its lowest card above 8.
		Assert.Equal(new[] { 25 }, Turn(ai, 2, 1, Cards(20)).Select(c => c.cardNumber));
		// Against the value-5 pair it answers with 12 and 14, both value 6, its lowest pair above
		// 5.
		Assert.Equal(new[] { 12, 14 }, Turn(ai, 2, 1, Cards(8, 9)).Select(c => c.cardNumber));
		bool[] passed = new bool[4];
		// Seat 2 passes here: the table comes back unchanged and passed[1], at index seat - 1, is
		// set.
		Assert.Equal(new[] { 0, 5, 10, 15, 17 }, Turn(ai, 2, 1, Cards(0, 5, 10, 15, 17), passed).Select(c => c.cardNumber));
		Assert.True(passed[1]);
		// Seat 3 beats the run with 20, 21, 22 (value 8) and 24, 26 (value 9), a rank 3 set.
		Assert.Equal(new[] { 20, 21, 22, 24, 26 }, Turn(ai, 3, 1, Cards(0, 5, 10, 15, 17)).Select(c => c.cardNumber).OrderBy(n => n));
	}
}
