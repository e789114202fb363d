using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// The game's flows, through the scene as the start builds it and the stand-in's input hooks.
/// </summary>
public class GameFlowTests
{
	/// <summary>
	/// A missing Cards object gives null text, which is read as empty, so Seat is then false for
	/// any text.
	/// </summary>
	static bool Seat(string text) { return (Text("P1Area/Cards") ?? string.Empty).Contains(text); }

	[Fact]
	public void StartUpEndsAtTheMainMenuWithTheChipsRead()
	{
		Game game = Start();
		Assert.True(game.mInterfaces[0].activeSelf && game.mInterfaces[13].activeSelf && game.menuRelease);
		Assert.False(game.mInterfaces[1].activeSelf || game.mInterfaces[9].activeSelf);
		Assert.Equal(1000, game.mCash);
		Assert.False(game.mInterfaces[5].transform.Find("InviteButtons").gameObject.activeSelf);
	}

	[Fact]
	public void OnlineRoundEndPaysTheWinnerTenChipsACardLeftTimesTheMultiplier()
	{
		Game game = Start("2301,Dan,1");
		Click("NewGame");
		Assert.True(Until(() => game.lNet.isServer && game.mId == 1));
		// Cards left per seat are {0, 4, 13, 0}, with multipliers {1, 2, 1, 1}.
		game.lNet.RPC("SyncStat", Light.Mode.Self, 3, 1, 1, new[] { 0, 4, 13, 0 }, new bool[4], new[] { false, false, false, true }, new[] { 1, 2, 1, 1 });
		game.lNet.RPC("EndRound", Light.Mode.Self, 1);
		// 210 is ten chips times each losing seat's cards times its multiplier: (4·2 + 13·1) · 10
		// = 21 · 10.
		Assert.Equal("You've earned 210", Message(game));
		// The stored cash is the starting 1000 plus the 210 earned.
		Assert.True(Until(() => NetworkTests.Gateway("access=AccessFB&table=users&fbid=2301&val1=name&val2=cash") == "{\"name\":\"Dan\",\"cash\":\"1210\"}"));
	}

	[Fact]
	public void TrainingRoundPlaysToItsEndMessage()
	{
		Game game = Start();
		NetworkTests.Receiver deal = new GameObject("Receiver").AddComponent<NetworkTests.Receiver>();
		game.lNet.Register(deal);
		Click("Training");
		Assert.Equal("King Thomas", Text("P2Area/Name"));
		Assert.True(Until(() => game.mHand.Cards.Count == 13));
		Assert.Contains("0", ((string)deal.values[(int)deal.values[4] - 1]).Split(','));
		// Stands in for the human seat: when it is to lead, it plays its lowest-numbered card, and
		// when it is to play, it passes. This repeats until a round-end message shows, with 60 as
		// Until's limit.
		Assert.True(Until(() =>
		{
			if (Seat("to lead"))
			{
				Click("Card" + game.mHand.Cards.Min(c => c.cardNumber));
				Click("Play");
			}
			else if (Seat("to play"))
			{
				Click("Pass");
			}
			return Message(game) != null;
		}, 60f));
		Assert.Contains(Message(game), new[] { "You have completed\r\nthe training.", "Better luck next time." });
		// The loss message must show exactly when cards are still left in the hand.
		Assert.Equal(Message(game) == "Better luck next time.", game.mHand.Cards.Count > 0);
		Click("MessageOkButton");
		Assert.True(game.mInterfaces[13].activeSelf && !game.isTraining && !game.isOnNetwork);
		// Engine.Errors holds every exception the frame loop caught from a script, so this checks
		// that none threw during the round.
		Assert.Empty(Engine.Errors);
	}
}
