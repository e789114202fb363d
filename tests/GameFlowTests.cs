using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// The game's flows, through the scene as the start builds it and the stand-in's input hooks.
/// </summary>
public class GameFlowTests
{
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
	public void TrainingRoundPlaysToItsEndMessage()
	{
		Game game = Start();
		Click("Training");
		Assert.Equal("King Thomas", Text("P2Area/Name"));
		Assert.True(Until(() => game.mHand.Cards.Count == 13));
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
		Assert.Equal(Message(game) == "Better luck next time.", game.mHand.Cards.Count > 0);
		Click("MessageOkButton");
		Assert.True(game.mInterfaces[13].activeSelf && !game.isTraining && !game.isOnNetwork);
		Assert.Empty(Engine.Errors);
	}
}
