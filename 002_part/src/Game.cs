/*
 * Runs a four-seat card game from one scene object. The host seats players and bots and deals 13
 * cards to each seat taken, and every client applies the calls lNet delivers by method name, such
 * as DrawCard, SyncTableCard, SyncStat, EndRound and SetUser. Seats are numbered 1 to 4, and each
 * per-seat array is indexed by seat minus one. The local player acts in Update only on its own
 * turn. Each play or pass sends the table cards and then the whole turn state to everyone. The
 * server, or the client itself in training, forwards that state to the AI for the bots.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The hub of the game on the object named "Game": holds the scene's panels and the scripts, seats
/// the players and bots, deals, hands the turns to the local player, the bots and the other clients,
/// and settles each round in chips.
/// </summary>
public class Game : MonoBehaviour {

	/// <summary>
	/// Set in Awake; if there is more than one Game, the last one awakened wins.
	/// </summary>
	public static Game instance;
	/// <summary>
	/// Scene.Build overwrites this from GAME_SERVER.
	/// </summary>
	public static string domain = "localhost:4567";

	// Scene panels: [0] menu backdrop, [1] table, [5] friend lobby, [6] notice backdrop,
	// [9] message panel, [13] main menu.
	public GameObject[] mInterfaces;
	/// <summary>
	/// Four entries each, indexed by seat minus one, matching the P1Area to P4Area objects.
	/// </summary>
	public GameObject[] mSeatNames;
	public OTSprite[] mSeatAreas;
	public TextMesh[] mSeatCards;
	public Player mHand;
	public Player mTable;

	public LightNet lNet;
	public Query mQuery;
	public Messenger mMessenger;
	public Linguistic mLang;
	public NetworkManager mNetwork;
	public ImageSystem mImage;
	public FBLogin mFB;
	public AdBanner adBanner;
	private AISystem mAI;
	private Friends mFriends;
	private ChatSystem mChat;

	/// <summary>
	/// The local seat, 1 to 4; Disconnect sets it back to 0.
	/// </summary>
	public int mId;
	/// <summary>
	/// How many seats are taken. NextSeat counts around this many, and DrawCard recomputes it from
	/// the dealt hands.
	/// </summary>
	public int connectedPlayer;
	public int friendPlayer;
	public int mCash;
	public bool isTraining;
	public bool isOnNetwork;
	public bool notificationBusy;
	public bool isFriendLobby;
	public bool friendMatch;
	public bool mAtLobby;
	public bool firstPress;
	public bool isFingerLifted;
	public float worldScale = 1f;
	/// <summary>
	/// Per seat: "-2000" marks a bot, an empty string a player without an id, and null a free or
	/// vacated seat. StartPlay deals nothing to a null seat.
	/// </summary>
	public string[] mPlayerID = new string[4];

	/// <summary>
	/// True from DrawCard to EndRound. While it is false, Update ignores cards and ShowSeats shows
	/// no counts.
	/// </summary>
	private bool mRound;
	private bool mWasOnline = true;
	/// <summary>
	/// mOnTurn is the seat to act and mOnPlayer the seat whose cards lie on the table; when the two
	/// are equal, the seat on turn leads.
	/// </summary>
	private int mOnTurn;
	private int mOnPlayer;
	/// <summary>
	/// Per-seat round state indexed by seat minus one; SyncStat replaces these arrays with the ones
	/// it receives.
	/// </summary>
	private int[] mCardCount = new int[4];
	private bool[] mPassState = new bool[4];
	private bool[] mQuitStat = new bool[4];
	private int[] mMultipliers = new int[] { 1, 1, 1, 1 };
	private List<Player.Card> mTableCards = new List<Player.Card> ();
	private Texture[] mSuits;

	public bool menuRelease {
		// Menu clicks count only while the main menu panel is shown and firstPress is false.
		get { return mInterfaces[13].activeSelf && !firstPress; }
	}

	void Awake () {
		instance = this;
		lNet = GetComponent<LightNet> ();
		mQuery = GetComponent<Query> ();
		mMessenger = GetComponent<Messenger> ();
		mLang = GetComponent<Linguistic> ();
		mNetwork = GetComponent<NetworkManager> ();
		mImage = GetComponent<ImageSystem> ();
		mAI = GetComponent<AISystem> ();
		mFriends = GetComponent<Friends> ();
		mChat = GetComponent<ChatSystem> ();
		adBanner = new AdBanner ();
		// Login runs in Awake, so mFB's name and id exist before Start and before any SendUser.
		mFB = new FBLogin ();
		mFB.LogIn ();
	}

	void Start () {
		mQuery.Init ();
		mMessenger.Init ();
		lNet.Register (this);
		lNet.Register (mChat);
		mLang.Transform ();
		// Cash arrives through this callback; text that does not parse becomes 0 through IntParse.
		mQuery.Access ("users", "name", "cash", (string name, string cash) => {
			mCash = IntParse (cash);
		});
		ShowMenu ();
	}

	void Update () {
		// Training: NewGame seats the local player alone as seat 1. AssignPlayer(1) then announces
		// that seat without a second NewGame, because the id is not above 1. After that the AI is
		// set up.
		if (menuRelease && GInput.Clicked ("Training")) {
			isTraining = true;
			NewGame ();
			AssignPlayer (1);
			mAI.AssignRoyal ();
		}
		// Back online during a network game: the room is taken up again.
		if (lNet.isOnline && !mWasOnline && isOnNetwork && !isTraining) {
			mNetwork.Reconnect ();
		}
		// Updated after the test, so the reconnect above fires once each time the link comes back,
		// not on every frame.
		mWasOnline = lNet.isOnline;
		// Everything below runs only on the local player's own turn during a round.
		if (!mRound || mOnTurn != mId) {
			return;
		}
		foreach (Player.Card card in mHand.Cards) {
			if (GInput.Clicked ("Card" + card.cardNumber)) {
				Select (card);
				// Only one card per frame: the loop stops at the first clicked card.
				break;
			}
		}
		if (GInput.Clicked ("Play")) {
			Play ();
		} else if (mOnTurn != mOnPlayer && GInput.Clicked ("Pass")) {
			Pass ();
		}
	}

	void LateUpdate () {
		// Runs after every Update, so each script sees the same frame's clicks before they are
		// cleared.
		GInput.Clear ();
	}

	public int IntParse (string value) {
		int result;
		// TryParse leaves 0 on null or bad text, so a failure reads as 0.
		int.TryParse (value, out result);
		return result;
	}

	/// <summary>
	/// Suit 1 to 4 of a card number: diamonds, clubs, hearts, spades.
	/// </summary>
	public int ToSymbolInt (int cardNumber) {
		// Card numbers 0 to 51 change suit fastest: 0 is suit 1, 3 is suit 4, 4 is suit 1 again,
		// and 51 gives 51 % 4 + 1 = 4.
		return cardNumber % 4 + 1;
	}

	/// <summary>
	/// Rank text: 3 to 10, J, Q, K, A, 2.
	/// </summary>
	public string ToNumber (int cardNumber) {
		// Four numbers per rank. 0 to 3 give 3, and 32 gives 32 / 4 + 3 = 11, which is index 0, J.
		// 48 to 51 give 15, index 4, the 2. So 0 is the lowest card and 51 the highest.
		int rank = cardNumber / 4 + 3;
		return rank <= 10 ? rank.ToString () : new string[] { "J", "Q", "K", "A", "2" }[rank - 11];
	}

	/// <summary>
	/// The suit's art; the art is not in this build, so each suit is a blank texture of its name.
	/// </summary>
	public Texture ToTexture (int cardNumber) {
		// Built once on first use and reused afterwards.
		if (mSuits == null) {
			mSuits = new Texture[4];
			string[] names = { "Diamond", "Club", "Heart", "Spade" };
			for (int i = 0; i < 4; i++) {
				mSuits[i] = new Texture2D (64, 64, TextureFormat.RGB24, false);
				mSuits[i].name = names[i];
			}
		}
		return mSuits[ToSymbolInt (cardNumber) - 1];
	}

	public string streamCard (List<Player.Card> cards) {
		// For example, cards 4 and 17 become "4,17"; SyncTableCard splits the same text back into
		// cards.
		return string.Join (",", cards.Select (c => c.cardNumber.ToString ()).ToArray ());
	}

	/// <summary>
	/// 0 none, 1 straight, 2 flush, 3 full house, 4 four of a kind and one, 5 straight flush.
	/// </summary>
	public int FiveCardsValue (List<Player.Card> cards) {
		// Any count other than five ranks 0, so Beats checks singles and pairs itself.
		if (cards.Count != 5) {
			return 0;
		}
		List<int> ranks = cards.Select (c => c.realVal).OrderBy (r => r).ToList ();
		bool flush = cards.All (c => ToSymbolInt (c.cardNumber) == ToSymbolInt (cards[0].cardNumber));
		// A straight is five different values spanning exactly 4, for example 5, 6, 7, 8, 9.
		bool straight = ranks.Distinct ().Count () == 5 && ranks[4] - ranks[0] == 4;
		// Group sizes in ascending order: a full house gives [2,3], four of a kind [1,4], one pair
		// [1,1,1,2].
		int[] groups = ranks.GroupBy (r => r).Select (g => g.Count ()).OrderBy (n => n).ToArray ();
		if (straight && flush) {
			return 5;
		}
		// Tested before the two-group check, because [1,4] also has two groups.
		if (groups[groups.Length - 1] == 4) {
			return 4;
		}
		if (groups.Length == 2) {
			return 3;
		}
		if (flush) {
			return 2;
		}
		return straight ? 1 : 0;
	}

	/// <summary>
	/// The card that decides between five-card hands of one value: the triple or the four of a
	/// kind (the middle card once sorted), otherwise the highest card.
	/// </summary>
	int KeyCard (List<Player.Card> cards) {
		// Sorted by card number, a group of three or four equal cards spans the middle. Ranks
		// 3,3,3,5,5 and 5,5,7,7,7 both put a group member at index 2.
		List<Player.Card> sorted = cards.OrderBy (c => c.cardNumber).ToList ();
		int value = FiveCardsValue (sorted);
		return value == 3 || value == 4 ? sorted[2].cardNumber : sorted[4].cardNumber;
	}

	public void AddBot () {
		// The bot takes the next seat: with connectedPlayer at 2, it becomes 3 and mPlayerID[2] is
		// set.
		connectedPlayer++;
		mPlayerID[connectedPlayer - 1] = "-2000";
		SeatTaken ();
	}

	/// <summary>
	/// The room hears of each seat taken; a full table closes it and deals a moment later.
	/// </summary>
	void SeatTaken () {
		if (!isTraining) {
			// The room stays open while fewer than 4 seats are taken; training has no room to
			// tell.
			mNetwork.Toggle (connectedPlayer < 4, isFriendLobby, connectedPlayer);
		}
		if (connectedPlayer == 4 && !isFriendLobby) {
			// Invoke calls StartPlay by name after one second; in a friend lobby a full table does
			// not deal here.
			Invoke ("StartPlay", 1f);
		}
	}

	public void NewGame () {
		mInterfaces[0].SetActive (false);
		mInterfaces[13].SetActive (false);
		mInterfaces[1].SetActive (true);
		mRound = false;
		friendPlayer = 0;
		mHand.Clear ();
		mTable.Clear ();
		mTableCards.Clear ();
		// A friend lobby keeps its seats and ids; otherwise the room is cleared and the local
		// player sits alone as seat 1.
		if (!isFriendLobby) {
			mFriends.MakeRoom (mSeatNames, mSeatAreas);
			mPlayerID = new string[4];
			connectedPlayer = 1;
		}
		isOnNetwork = true;
		ShowSeats ();
		// Only the server of a game outside a friend lobby starts the AI.
		if (lNet.isServer && !isFriendLobby) {
			mAI.StartAI ();
		}
	}

	[LGT]
	public void AssignPlayer (int id) {
		mId = id;
		// Seat 1 is the host and is already set up; a joining seat shows the lobby panel or builds
		// the table first.
		if (id > 1) {
			if (isFriendLobby) {
				mInterfaces[5].SetActive (true);
			} else {
				NewGame ();
			}
		}
		// Every client learns this seat's name, gender and id; a guest sends an empty id.
		SendUser ();
	}

	void SendUser () {
		lNet.RPC ("SetUser", Light.Mode.All, mId, mFB.Name, mFB.Gender, mFB.isGuest ? string.Empty : mFB.ID);
	}

	[LGT]
	void NewPlayer () {
		// Runs on the host: the newcomer gets the next seat, and RPCTo tells it that number by
		// calling AssignPlayer.
		int seat = ++connectedPlayer;
		mPlayerID[seat - 1] = string.Empty;
		lNet.RPCTo ("AssignPlayer", seat);
		SendUser ();
		// Re-sends seats 2 to seat minus one so the newcomer sees the earlier players. Seat 1
		// already went out with SendUser, and bots and empty seats are skipped. Gender goes out as
		// 0.
		for (int i = 1; i < seat - 1; i++) {
			if (mPlayerID[i] != null && mPlayerID[i] != "-2000") {
				lNet.RPC ("SetUser", Light.Mode.Others, i + 1, mSeatNames[i].GetComponent<TextMesh> ().text, 0, mPlayerID[i]);
			}
		}
		mAI.RequestUser ();
		SeatTaken ();
	}

	public void NewLobby () {
		mInterfaces[0].SetActive (false);
		mInterfaces[13].SetActive (false);
		mInterfaces[5].SetActive (true);
		// Same reset as NewGame but with the lobby panel shown; AssignPlayer(1) makes this client
		// the host seat before the friends are listed.
		mFriends.MakeRoom (mSeatNames, mSeatAreas);
		mPlayerID = new string[4];
		connectedPlayer = 1;
		friendMatch = false;
		isOnNetwork = true;
		AssignPlayer (1);
		mFriends.Clear ();
		mFriends.ListFriend (Facebook.SignIn.Friends ());
		mFriends.OpenInvite ();
	}

	[LGT]
	void GetToLobby () {
		mInterfaces[5].SetActive (false);
		mInterfaces[0].SetActive (false);
		mInterfaces[1].SetActive (true);
	}

	/// <summary>
	/// On the host of a friend match: one more player is back in the lobby.
	/// </summary>
	[LGT]
	void LobbyReturn () {
		friendPlayer++;
	}

	/// <summary>
	/// Shuffles and deals 13 cards to each seat taken, none to a seat whose player left; the holder
	/// of the lowest card plays first.
	/// </summary>
	public void StartPlay () {
		// Draws without replacement: each card dealt is removed from the deck.
		List<int> deck = Enumerable.Range (0, 52).ToList ();
		string[] hands = { string.Empty, string.Empty, string.Empty, string.Empty };
		// Tracks the lowest card dealt so far; its seat plays first, so card 0 going to seat 3
		// gives onTurn 3.
		int lowest = 52;
		int onTurn = 1;
		for (int seat = 0; seat < connectedPlayer; seat++) {
			// A vacated seat keeps an empty hand string, which DrawCard turns into 0 cards and a
			// quit mark.
			if (mPlayerID[seat] == null) {
				continue;
			}
			List<int> hand = new List<int> ();
			for (int i = 0; i < 13; i++) {
				int card = deck[UnityEngine.Random.Range (0, deck.Count)];
				deck.Remove (card);
				hand.Add (card);
				if (card < lowest) {
					lowest = card;
					onTurn = seat + 1;
				}
			}
			hands[seat] = string.Join (",", hand.Select (c => c.ToString ()).ToArray ());
		}
		// Always sends four hand strings, empty for seats beyond connectedPlayer.
		lNet.RPC ("DrawCard", Light.Mode.All, hands[0], hands[1], hands[2], hands[3], onTurn);
	}

	[LGT]
	void DrawCard (string hand1, string hand2, string hand3, string hand4, int onTurn) {
		string[] hands = { hand1, hand2, hand3, hand4 };
		// The seat count becomes the last seat holding cards; non-empty hands for seats 1 and 2
		// only give 2.
		connectedPlayer = System.Array.FindLastIndex (hands, h => h != string.Empty) + 1;
		for (int i = 0; i < 4; i++) {
			mCardCount[i] = hands[i].Split (new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Length;
			mPassState[i] = false;
			// A seat dealt nothing counts as out for the round.
			mQuitStat[i] = mCardCount[i] == 0;
			mMultipliers[i] = 1;
		}
		mOnTurn = onTurn;
		mOnPlayer = onTurn;
		mTableCards.Clear ();
		mTable.Clear ();
		mHand.Clear ();
		mHand.CardOnSeq.Clear ();
		// Only the local seat's cards are drawn, in ascending card number.
		foreach (int card in hands[mId - 1].Split (new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select (IntParse).OrderBy (c => c)) {
			mHand.Draw (card);
		}
		ShowHand ();
		mRound = true;
		ShowSeats ();
		// Bots are run by the server, or by the client itself in training; a bot leading the first
		// turn is prompted at once.
		if ((lNet.isServer || isTraining) && mAI.mHasAI) {
			mAI.DrawCard (hands, onTurn);
			if (mPlayerID[onTurn - 1] == "-2000") {
				mAI.SyncBot (connectedPlayer, onTurn, onTurn, mCardCount, mPassState, mQuitStat, mMultipliers, mTableCards);
			}
		}
	}

	/// <summary>
	/// The state after a play or a pass. Seats that have left are passed over; the turn coming back
	/// to onPlayer, who played the table's cards, is a lead.
	/// </summary>
	[LGT]
	void SyncStat (int playerNos, int onTurn, int onPlayer, int[] cardCount, bool[] passState, bool[] quitstat, int[] multipliers) {
		connectedPlayer = playerNos;
		// Skips seats that have left, at most four steps. If the skipped seat was onPlayer, the
		// lead moves with the turn. With 4 seats, onTurn 2 gone and onPlayer 2, both move to 3, so
		// seat 3 leads.
		for (int i = 0; i < 4 && quitstat[onTurn - 1]; i++) {
			if (onTurn == onPlayer) {
				onPlayer = NextSeat (onTurn);
			}
			onTurn = NextSeat (onTurn);
		}
		mOnTurn = onTurn;
		mOnPlayer = onPlayer;
		// The received arrays are stored as they come, not copied.
		mCardCount = cardCount;
		mPassState = passState;
		mQuitStat = quitstat;
		mMultipliers = multipliers;
		ShowSeats ();
		if ((lNet.isServer || isTraining) && mAI.mHasAI) {
			mAI.SyncBot (playerNos, onTurn, onPlayer, cardCount, passState, quitstat, multipliers, mTableCards);
		}
	}

	[LGT]
	void SyncTableCard (string cards) {
		// The table shows only the latest play, so earlier table cards are dropped.
		mTableCards.Clear ();
		mTable.Clear ();
		foreach (string number in cards.Split (new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
			Player.Card card = mTable.Draw (IntParse (number));
			mTableCards.Add (card);
			// Each new card steps 70 along the third argument: the first card sits at -140 and the
			// fifth at 140.
			mTable.SpawnCard (card, 0f, mTableCards.Count * 70f - 210f);
			// Named Table plus the card number, just as hand cards are named Card plus the number.
			mTable.CardObj[mTable.CardObj.Count - 1].name = "Table" + card.cardNumber;
		}
	}

	int NextSeat (int seat) {
		// Wraps at connectedPlayer: with 4 seats, 4 goes to 1 and 2 to 3; with 2 seats, 2 goes to
		// 1.
		return seat % connectedPlayer + 1;
	}

	void Select (Player.Card card) {
		// Toggles selection: a selected card drops back by 30, and an unselected one rises by 30
		// and joins CardOnSeq.
		GameObject obj = GameObject.Find ("Card" + card.cardNumber);
		if (mHand.CardOnSeq.Contains (card)) {
			mHand.CardOnSeq.Remove (card);
			obj.transform.Translate (0f, -30f, 0f);
		} else {
			mHand.CardOnSeq.Add (card);
			obj.transform.Translate (0f, 30f, 0f);
		}
	}

	/// <summary>
	/// One card, a pair or a five-card hand; when not leading, as many cards as the table's that
	/// beat them.
	/// </summary>
	bool Beats (List<Player.Card> cards) {
		int value = FiveCardsValue (cards);
		// Valid shapes are one card, a pair of equal realVal, or a five-card hand of value 1 or
		// more.
		if (cards.Count != 1 && !(cards.Count == 2 && cards[0].realVal == cards[1].realVal) && value == 0) {
			return false;
		}
		// A lead accepts any valid shape.
		if (mOnTurn == mOnPlayer) {
			return true;
		}
		if (cards.Count != mTableCards.Count) {
			return false;
		}
		if (cards.Count < 5) {
			// Singles and pairs compare their highest card numbers, so a pair holding card 51
			// beats any other pair.
			return cards.Max (c => c.cardNumber) > mTableCards.Max (c => c.cardNumber);
		}
		int tableValue = FiveCardsValue (mTableCards);
		// Five cards: the higher hand value wins, and equal values go to the higher key card.
		return value > tableValue || (value == tableValue && KeyCard (cards) > KeyCard (mTableCards));
	}

	void Play () {
		List<Player.Card> cards = mHand.CardOnSeq.OrderBy (c => c.cardNumber).ToList ();
		if (!Beats (cards)) {
			return;
		}
		// A lead starts a new trick, so every seat still in loses its pass mark.
		if (mOnTurn == mOnPlayer) {
			for (int i = 0; i < 4; i++) {
				if (!mQuitStat[i]) {
					mPassState[i] = false;
				}
			}
		}
		foreach (Player.Card card in cards) {
			mHand.Cards.Remove (card);
		}
		mHand.CardOnSeq.Clear ();
		ShowHand ();
		// The local count is updated before the state goes out, so the other clients see the new
		// number.
		mCardCount[mId - 1] = mHand.Cards.Count;
		// The table cards go out before the state, so when delivered in order, SyncStat hands the
		// AI the new table.
		lNet.RPC ("SyncTableCard", Light.Mode.All, streamCard (cards));
		// The next seat acts, with this seat recorded as the one that played.
		lNet.RPC ("SyncStat", Light.Mode.All, connectedPlayer, NextSeat (mId), mId, mCardCount, mPassState, mQuitStat, mMultipliers);
		// An empty hand ends the round for everyone, with this seat as the winner.
		if (mHand.Cards.Count == 0) {
			lNet.RPC ("EndRound", Light.Mode.All, mId);
		}
	}

	void Pass () {
		mPassState[mId - 1] = true;
		mHand.CardOnSeq.Clear ();
		ShowHand ();
		// mOnPlayer stays the same, so once the others have passed, the turn comes back to the
		// player who played and becomes a lead.
		lNet.RPC ("SyncStat", Light.Mode.All, connectedPlayer, NextSeat (mId), mOnPlayer, mCardCount, mPassState, mQuitStat, mMultipliers);
	}

	void ShowHand () {
		// Respawns every card in hand, named Card plus the number, so Update can match clicks.
		mHand.ClearTable ();
		foreach (Player.Card card in mHand.Cards) {
			mHand.SpawnCard (card, OT.view.worldRect.yMin + 60f);
			mHand.CardObj[mHand.CardObj.Count - 1].name = "Card" + card.cardNumber;
		}
	}

	void ShowSeats () {
		for (int i = 0; i < 4; i++) {
			// For example, the seat on turn with 13 cards on a lead reads "13 cards, to lead".
			// Seats that have left, and every seat between rounds, show nothing.
			mSeatCards[i].text = !mRound || mQuitStat[i] ? string.Empty : mCardCount[i] + " cards" + (mPassState[i] ? ", passed" : string.Empty) + (mOnTurn != i + 1 ? string.Empty : mOnTurn == mOnPlayer ? ", to lead" : ", to play");
		}
	}

	/// <summary>
	/// Each loser pays 10 chips a card left, times its multiplier; the winner takes it all.
	/// </summary>
	[LGT]
	void EndRound (int pid) {
		mAI.CloseAI ();
		mRound = false;
		int won = 0;
		// Example: seat 2 wins at a four-seat table where the others hold 3, 5 and 0 cards at
		// multiplier 1, so won is 10 × (3 + 5 + 0) = 80.
		for (int i = 0; i < connectedPlayer; i++) {
			if (i + 1 != pid) {
				won += 10 * mCardCount[i] * mMultipliers[i];
			}
		}
		// The winner is shown the whole pot; a loser sees only its own share.
		int amount = pid == mId ? won : 10 * mCardCount[mId - 1] * mMultipliers[mId - 1];
		string message;
		if (isTraining) {
			message = mLang.getDialog (pid == mId ? "You have completed\r\nthe training." : "Better luck next time.");
		} else {
			// Training changes no cash; otherwise the new total is written back to the users table
			// under the login name.
			mCash += pid == mId ? amount : -amount;
			message = mLang.getDialog (pid == mId ? "You've earned" : "You've lost") + " " + amount;
			mQuery.ChangeEntity ("users", "name", "cash", mFB.Name, mCash.ToString ());
		}
		// Once the message is closed: training returns to the menu, a friend lobby goes back to
		// its panel and tells the server, and any other game disconnects everyone.
		mMessenger.OpenInfo (message, () => {
			if (isTraining) {
				Disconnect ();
			} else if (isFriendLobby) {
				mInterfaces[1].SetActive (false);
				mInterfaces[5].SetActive (true);
				mHand.Clear ();
				mTable.Clear ();
				lNet.RPC ("LobbyReturn", Light.Mode.Server);
			} else {
				lNet.DisconnectAll ();
			}
		});
	}

	[LGT]
	void SetUser (int pid, string name, int gender, string id) {
		mSeatNames[pid - 1].GetComponent<TextMesh> ().text = name;
		mPlayerID[pid - 1] = id;
		// Bots and players without an id get no picture fetch.
		if (id != string.Empty && id != "-2000") {
			mImage.SetImage (id, pid, "https://graph.facebook.com/" + id + "/picture");
		}
	}

	[LGT]
	void SetBotUser (int pid, string name, int gender, int botid) {
		mSeatNames[pid - 1].GetComponent<TextMesh> ().text = name;
		// A bot gets a blank texture named after its bot id in place of a picture.
		Texture2D picture = new Texture2D (128, 128, TextureFormat.RGB24, false);
		picture.name = "Bot" + botid;
		mSeatAreas[pid - 1].texture = picture;
	}

	[LGT]
	void SendChat (int id, int emoID, string message, int gender) {
		mChat.AddChat (id, emoID, message, gender);
	}

	[LGT]
	public void PlayerOut (int seat) {
		mFriends.MakeRoom (mSeatNames, mSeatAreas, seat - 1);
		mPlayerID[seat - 1] = null;
		mQuitStat[seat - 1] = true;
		// Between rounds in a friend lobby the seat count drops; during a round it stays the same,
		// so seat numbers do not shift.
		if (isFriendLobby && !mRound) {
			connectedPlayer--;
		}
		// If the player leaving is on turn, the server resends the state so that SyncStat moves
		// the turn past the empty seat.
		if (mRound && mOnTurn == seat && lNet.isServer) {
			lNet.RPC ("SyncStat", Light.Mode.All, connectedPlayer, mOnTurn, mOnPlayer, mCardCount, mPassState, mQuitStat, mMultipliers);
		}
		ShowSeats ();
	}

	public void Disconnect () {
		// Returns to the menu and clears every round, seat and mode flag, so a later NewGame or
		// NewLobby starts fresh.
		ShowMenu ();
		mAI.CloseAI ();
		mAI.Delete ();
		mRound = false;
		isOnNetwork = false;
		isTraining = false;
		isFriendLobby = false;
		friendMatch = false;
		mId = 0;
		connectedPlayer = 0;
		mHand.Clear ();
		mTable.Clear ();
		mTableCards.Clear ();
		mFriends.MakeRoom (mSeatNames, mSeatAreas);
		ShowSeats ();
	}

	public void UserImage (Texture texture, int pid) {
		// pid is a seat number from 1 to 4.
		mSeatAreas[pid - 1].texture = texture;
	}

	void ShowMenu () {
		mInterfaces[0].SetActive (true);
		mInterfaces[13].SetActive (true);
		mInterfaces[1].SetActive (false);
		mInterfaces[5].SetActive (false);
	}
}
