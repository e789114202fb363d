/*
 * Runs the game scene from Harness against the local node server and checks what crosses the
 * network. That covers LightNet RPC encoding and dispatch, gateway reads and writes, lineup
 * broadcasts, pushed invites, the image cache, room search and reconnection, and games shared with
 * Peer processes. Replies arrive asynchronously, so most checks poll with Until while frames run.
 * Peers are separate programs driven by command lines and read through the screen lines they
 * print. A test that needs a known user passes a sign-in string to Start.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// What goes through the stand-in server: rooms and RPCs, the gateway, pushes, and two programs in one game.
/// </summary>
public class NetworkTests
{
	/// <summary>
	/// One client is shared by every gateway request.
	/// </summary>
	static readonly HttpClient web = new HttpClient();

	internal static string Gateway(string query)
	{
		// Blocks until the response arrives and returns its body as text.
		return web.GetStringAsync("http://" + Server() + "/gateway.php?" + query).Result;
	}

	/// <summary>
	/// Records what reaches it, so the RPC test can tell which methods were dispatched.
	/// </summary>
	public class Receiver : MonoBehaviour
	{
		public object[] values;
		public bool hidden;

		[LGT]
		void Values(int i, string s, float f, bool b, int[] ints, float[] floats, bool[] bools)
		{
			values = new object[] { i, s, f, b, ints, floats, bools };
		}

		[LGT]
		void DrawCard(string hand1, string hand2, string hand3, string hand4, int onTurn)
		{
			values = new object[] { hand1, hand2, hand3, hand4, onTurn };
		}

		/// <summary>
		/// This method has no LGT attribute, so an RPC that names it must not run it.
		/// </summary>
		void Hidden(int i)
		{
			hidden = true;
		}
	}

	[Fact]
	public void LightNetEncodesEachValueTypeBothWaysAndDispatchesOnlyToLGT()
	{
		Game game = Start();
		// A fresh room name keeps this room apart from other rooms on the shared server.
		string room = "T" + Guid.NewGuid().ToString("N");
		Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();
		game.lNet.Register(receiver);
		game.lNet.Host(room, 0);
		// The host takes seat 1 once the room is open.
		Assert.True(Until(() => game.mId == 1));

		ConcurrentQueue<string> heard = new ConcurrentQueue<string>();
		// A raw Socket.IO client on Engine.IO version 3 acts as the second member of the room.
		SocketIOClient.SocketIO peer = new SocketIOClient.SocketIO("http://" + Server(), new SocketIOClient.SocketIOOptions { EIO = 3 });
		// Each event is logged as its name followed by the raw JSON of its first argument.
		peer.OnAny((name, response) => heard.Enqueue(name + " " + response.GetValue<JsonElement>(0).GetRawText()));
		peer.ConnectAsync().Wait();
		peer.EmitAsync("connect", new { current = string.Empty, room = room, host = false, friendonly = false }).Wait();
		// The join is confirmed by a connected event.
		Assert.True(Until(() => heard.Contains("connected {\"connect\":true}")));

		game.lNet.RPC("Values", Light.Mode.Others, 7, "text", 2.5f, true, new[] { 1, 2 }, new[] { 1f, 2.5f }, new[] { true, false });
		string data = "[7,\"text\",2.5,true,[1,2],[1,2.5],[true,false]]";
		// Ints, the float 2.5, bools and arrays are encoded as plain JSON, and Others sets the
		// target to other.
		Assert.True(Until(() => heard.Any(h => h.StartsWith("rpc") && h.Contains("\"method\":\"Values\",\"target\":\"other\",\"data\":" + data))));
		// Others leaves the sender's own receiver untouched.
		Assert.Null(receiver.values);

		peer.EmitAsync("send", new { room = room, method = "Hidden", target = "server", data = new[] { 1 } }).Wait();
		// This is sent as raw JSON, so 7 and 2.5 arrive as JSON numbers that dispatch must turn
		// back into int and float. Hidden was sent first and must be dropped.
		peer.EmitAsync("send", JsonDocument.Parse("{\"room\":\"" + room + "\",\"method\":\"Values\",\"target\":\"server\",\"data\":" + data + "}").RootElement).Wait();
		Assert.True(Until(() => receiver.values != null));
		// Every value comes back with its declared type, arrays included.
		Assert.Equal(new object[] { 7, "text", 2.5f, true, new[] { 1, 2 }, new[] { 1f, 2.5f }, new[] { true, false } }, receiver.values);
		Assert.False(receiver.hidden);

		game.lNet.RPCTo("Values", 1, "back", 0.25f, false, new[] { 3 }, new[] { 0.75f }, new[] { true });
		// The message carries the peer's socket id in sendto.
		Assert.True(Until(() => heard.Any(h => h.Contains("\"sendto\":\"" + peer.Id + "\"") && h.Contains("\"back\""))));
		receiver.values = null;
		// Self mode is checked with no frames run, so it calls the receiver at once; empty arrays
		// go through as well.
		game.lNet.RPC("Values", Light.Mode.Self, 1, "self", 0.5f, true, new int[0], new float[0], new bool[0]);
		Assert.Equal("self", receiver.values[1]);
		peer.DisconnectAsync().Wait();
	}

	[Fact]
	public void QueryWritesAndReadsTheGateway()
	{
		Game game = Start("5001,Eve,1");
		string name = null;
		string cash = null;
		string bot = null;
		game.mQuery.QSingle("access=GetName", "id=1", v => bot = v);
		game.mQuery.ChangeEntity("users", "name", "cash", "Eve", "4321");
		// Access is sent once per round. A callback that still sees the old cash resets cash to
		// null, so the next round asks again until the write shows.
		Assert.True(Until(() =>
		{
			if (cash == null)
			{
				cash = string.Empty;
				game.mQuery.Access("users", "name", "cash", (n, c) => { name = n; cash = c == "4321" ? c : null; });
			}
			return cash == "4321";
		}));
		Assert.Equal("Eve", name);
		Assert.Equal("Andi", bot);
		// Writes cash 50 and level 3 for Eve in one request, then polls level the same way.
		game.mQuery.ChangeEntityTri("users", "name", "cash", "level", "Eve", "50", "3");
		string level = null;
		Assert.True(Until(() =>
		{
			if (level == null)
			{
				level = string.Empty;
				game.mQuery.Access("users", "cash", "level", (c, l) => level = l == "3" ? l : null);
			}
			return level == "3";
		}));
		string json = null;
		game.mQuery.QJson("access=GetName", "id=2", v => json = v);
		game.mQuery.AccessForAll("users", "name", "cash", (n, c) => name = c);
		// QJson answers the name for id 2, and the AccessForAll callback keeps the cash it was
		// last given, which is expected to be 1000.
		Assert.True(Until(() => json == "Budi" && name == "1000"));
		// With the domain pointed at a missing path, neither call may answer or log an engine
		// error within two seconds.
		Game.domain = Server() + "/missing";
		game.mQuery.Access("users", "name", "cash", (n, c) => name = "answered");
		game.mQuery.AccessForAll("users", "name", "cash", (n, c) => name = "answered");
		Assert.False(Until(() => Engine.Errors.Count > 0 || name == "answered", 2f));
	}

	[Fact]
	public void LineupQueuesAndItsBroadcastOpensTheGameReadyDialog()
	{
		Game game = Start();
		Lineup lineup = game.GetComponent<Lineup>();
		string answer = null;
		lineup.onReceive = a => answer = a;
		lineup.Queue();
		Assert.True(Until(() =>
		{
			if (answer == null)
			{
				// answer becomes empty before Broadcast, so Broadcast goes out only once;
				// onReceive then overwrites answer.
				answer = string.Empty;
				lineup.Broadcast();
			}
			return Message(game) == "Game is ready. Play with competitive players now?";
		}));
		// The received answer is a positive number.
		Assert.True(int.Parse(answer) >= 1);
		Click("MessageOkButton");
		// Accepting the dialog hosts a room and opens the game screen.
		Assert.True(Until(() => game.lNet.isServer && game.mInterfaces[1].activeSelf));
		lineup.Unqueue();
	}

	[Fact]
	public void PushedInviteOpensTheInviteDialog()
	{
		Game game = Start("6001,Ann,1");
		Frames(1f);
		// Pushes an invite from Carl for this user's id straight through the gateway. The named
		// room is never hosted here, so accepting ends in the closed-game message.
		Gateway("method=PushFB&fbid=6001&fname=Carl&flid=SOCGONE");
		Assert.True(Until(() => Message(game) == "Carl invites you to play a game. Join the game?"));
		Click("MessageOkButton");
		Assert.True(Until(() => Message(game) == "Game was closed by the player."));
		Click("MessageOkButton");
		// Notifying this user's own id opens no dialog.
		game.mNetwork.NotifyFriend("6001");
		Assert.False(Until(() => Message(game) != null, 2f));
	}

	[Fact]
	public void ImageCacheDownloadsAgainOnlyAfter120Hours()
	{
		Game game = Start();
		// Deleting the data folder means nothing is cached before the first download.
		if (Directory.Exists(Application.persistentDataPath))
		{
			Directory.Delete(Application.persistentDataPath, true);
		}
		// The seat texture's PNG bytes are read as text, so they can be compared with the
		// gateway's name answer.
		Func<string> seat = () => game.mSeatAreas[0].texture == null ? null : Encoding.UTF8.GetString(((Texture2D)game.mSeatAreas[0].texture).EncodeToPNG());
		string url = "http://" + Server() + "/gateway.php?access=GetName&id=";
		game.mImage.SetImage("77", 1, url + "1");
		Assert.True(Until(() => seat() == "Andi"));
		// A failed download replaces the seat image and stores no timestamp under HDfb plus the
		// id.
		game.mImage.SetImage("78", 1, "http://" + Server() + "/missing");
		Assert.True(Until(() => seat() != "Andi"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("HDfb78", string.Empty));
		// A timestamp 121 hours old is past the limit, so the image for 77 downloads again.
		PlayerPrefs.SetString("HDfb77", DateTime.Now.AddHours(-121).ToBinary().ToString());
		game.mImage.SetImage("77", 1, url + "2");
		Assert.True(Until(() => seat() == "Budi"));
		// At 119 hours the cached image stays and the new URL is not fetched.
		PlayerPrefs.SetString("HDfb77", DateTime.Now.AddHours(-119).ToBinary().ToString());
		game.mImage.SetImage("77", 1, url + "3");
		Assert.False(Until(() => seat() != "Budi", 2f));
		Assert.Equal("Budi", Encoding.UTF8.GetString(game.mImage.Retrieve("HDfb77").EncodeToPNG()));
		Assert.Null(game.mImage.Retrieve("missing"));
		// RetrieveU loads straight from the file path under usercache.
		Assert.NotNull(game.mImage.RetrieveU(Path.Combine(Application.persistentDataPath, "usercache", "HDfb77")));
	}

	[Fact]
	public void NetworkManagerTimesOutSearchesAndMovesToAFriendsRoom()
	{
		Game game = Start("7001,Gus,0");
		NetworkManager net = game.mNetwork;
		// The offline prompt is expected in Indonesian.
		game.mLang.langStr = "ind";
		game.mFB.isOffline = true;
		Click("PlayTogether");
		Assert.Equal("Anda sedang bermain offline. Hanya Mode Pelatihan tersedia. Bermain online?", Message(game));
		Click("MessageOkButton");
		// Accepting the prompt switches the user back online.
		Assert.False(game.mFB.isOffline);
		game.mLang.langStr = string.Empty;
		Assert.Matches("^SOC[0-9A-Z]{14}$", net.GenerateGuid());
		Assert.Matches("^[0-9A-Z]{12}$", net.GenerateUnique());
		// Cash of 50 is too low to start the search.
		game.mCash = 50;
		net.SetAndPoll(3);
		Assert.Equal("You are low on money to play.", Message(game));
		Click("MessageOkButton");
		game.mCash = 500;
		net.isPolling = true;
		// 10.1 s is 202 frames of 0.05 s, enough for the search to time out with its message;
		// after that this user hosts.
		Frames(10.1f);
		Assert.Equal("Searching for new room...", Message(game));
		Assert.True(Until(() => game.lNet.isServer && game.mInterfaces[1].activeSelf));
		Click("MessageRejectButton");

		// Moving to the friend lobby makes this scene its host.
		net.ConnectToFriend();
		Click("MessageOkButton");
		Assert.True(Until(() => game.mInterfaces[5].activeSelf && game.lNet.isServer && game.isFriendLobby));
		// The restart drops the connection. The scene goes offline, reconnects, and six seconds
		// later shows no message and is still in the friend lobby.
		RestartServer();
		Assert.True(Until(() => !game.lNet.isOnline));
		Assert.True(Until(() => game.lNet.isOnline));
		Frames(6f);
		Assert.Null(Message(game));
		Assert.True(game.mInterfaces[5].activeSelf && game.isOnNetwork);
	}

	[Fact]
	public void AutoMatchSeatsASecondPlayerWhoChatsAndLeaves()
	{
		Game game = Start("2001,Alice,1");
		// A VIP level chosen before does not follow into a plain game.
		game.mNetwork.selectedVip = 1;
		Click("NewGame");
		Assert.True(Until(() => game.lNet.isServer && game.mId == 1 && game.mInterfaces[1].activeSelf));
		Assert.Equal("Alice", Text("P1Area/Name"));
		using (Peer bob = new Peer("2002,Bob,0"))
		{
			// Peer commands run in order: wait three seconds, then click NewGame.
			bob.Send("wait 3");
			bob.Send("click NewGame");
			Assert.True(Until(() => Text("P2Area/Name") == "Bob"));
			// Peer.Shows asks for the peer's screen, which it prints as path: text lines.
			Assert.True(bob.Shows("P1Area/Name: Alice"));
			Assert.True(bob.Shows("P2Area/Name: Bob"));
			Click("ChatOpen");
			// Text typed into the open chat is sent to the room.
			Engine.Type("hello bob");
			Assert.True(bob.Shows(": hello bob"));
			bob.Send("click ChatOpen");
			bob.Send("type hi alice");
			Assert.True(Until(() => Shows("hi alice")));
			using (Peer carol = new Peer("2003,Carol,1"))
			{
				carol.Send("wait 3");
				carol.Send("click NewGame");
				// The third player sees Bob in seat 2, and Bob sees Carol in seat 3.
				Assert.True(carol.Shows("P2Area/Name: Bob"));
				Assert.True(bob.Shows("P3Area/Name: Carol"));
			}
		}
		// Once both peers quit, Bob's name leaves seat 2 while the host stays on the game screen.
		Assert.True(Until(() => Text("P2Area/Name") == string.Empty));
		Assert.True(game.mInterfaces[1].activeSelf);
	}

	[Fact]
	public void ASeatLeftBeforeTheDealIsDealtNothingAndPassedOver()
	{
		Game game = Start("2201,Alice,1");
		Click("NewGame");
		Assert.True(Until(() => game.lNet.isServer && game.mInterfaces[1].activeSelf));
		using (Peer bob = new Peer("2202,Bob,0"))
		{
			bob.Send("wait 3");
			bob.Send("click NewGame");
			Assert.True(Until(() => Text("P2Area/Name") == "Bob"));
		}
		Assert.True(Until(() => Text("P2Area/Name") == string.Empty));
		// A short bot delay and zero respond time keep the bots within the 60 s limit.
		PlayerPrefs.SetInt("botdelay", 2);
		game.GetComponent<AISystem>().SetRespondTime(0);
		Assert.True(Until(() => game.mHand.Cards.Count == 13));
		Assert.StartsWith("13 cards", Text("P4Area/Cards"));
		bool played = false;
		Assert.True(Until(() =>
		{
			// Seat 2 must show no cards in every round.
			Assert.Equal(string.Empty, Text("P2Area/Cards"));
			if (Text("P1Area/Cards").Contains("to lead"))
			{
				// When leading, this plays the lowest card number; when answering, it passes.
				Click("Card" + game.mHand.Cards.Min(c => c.cardNumber));
				Click("Play");
				played = true;
			}
			else if (Text("P1Area/Cards").Contains("to play"))
			{
				Click("Pass");
				played = true;
			}
			// Ends once this seat has acted and the turn text has reached seat 4, which the
			// always-empty seat 2 never shows.
			return played && Text("P4Area/Cards").Contains("to ");
		}, 60f));
	}

	[Fact]
	public void HostClosingTheRoomSendsThePlayersToTheMenu()
	{
		// Alice runs in a separate process and hosts first; this scene joins as Bob in seat 2.
		Peer alice = new Peer("2101,Alice,1");
		alice.Send("wait 3");
		alice.Send("click NewGame");
		Game game = Start("2102,Bob,0");
		Assert.True(alice.Shows("P1Area/Name: Alice"));
		Click("NewGame");
		Assert.True(Until(() => game.mId == 2 && Text("P1Area/Name") == "Alice"));
		// Dispose sends quit, so the host leaves and this scene ends on screen 13, off the
		// network.
		alice.Dispose();
		Assert.True(Until(() => game.mInterfaces[13].activeSelf && !game.isOnNetwork));
	}

	[Fact]
	public void FriendLobbyInvitesAFriendWhoJoinsAndBothAreDealt()
	{
		Game game = Start("3001,Alice,1", "3002,Bob");
		using (Peer bob = new Peer("3002,Bob,0", "3001,Alice"))
		{
			// Bob's menu is up before any invite is sent.
			Assert.True(bob.Shows("MenuPanel/PlayTogether"));
			Click("PlayTogether");
			Assert.True(Until(() => game.mInterfaces[5].activeSelf && GameObject.Find("FSet0/1") != null));
			Assert.Equal("Bob", GameObject.Find("FSet0/1").GetComponent<UnityEngine.UI.Text>().text);
			GameObject invite = game.mInterfaces[5].transform.Find("FriendInvite").gameObject;
			// Inviting with no friend picked leaves the invite panel hidden.
			Click("FrInviteButton");
			Assert.False(invite.activeSelf);
			game.GetComponent<Friends>().OpenInvite();
			// Picks the first listed friend, after which the invite closes the panel and reaches
			// Bob's process.
			Click("FSet0/4");
			Click("FrInviteButton");
			Assert.False(invite.activeSelf);
			Assert.True(bob.Shows("Alice invites you to play a game. Join the game?"));
			bob.Send("click MessageOkButton");
			// Once Bob accepts, two players are in the room.
			Assert.True(Until(() => game.connectedPlayer == 2 && Text("P2Area/Name") == "Bob"));
			// FriendStart deals 13 cards to each player, as Bob's screen also shows.
			Click("FriendStart");
			Assert.True(Until(() => game.mHand.Cards.Count == 13));
			Assert.True(bob.Shows("P2Area/Cards: 13 cards"));
		}
	}
}
