/*
 * Runs the computer-controlled seats 2 to 4 of a four-seat card game. StartAI draws three distinct
 * name ids, and Update then adds one bot per timer expiry through AddBot, which fetches the bot's
 * name by query and broadcasts it. DrawCard parses each bot's thirteen cards, sorts them and sets
 * aside a five-card reserve hand. SyncBot is called with the table state whenever a turn changes;
 * it builds the bot's move as a closure in actionToTake, and Update runs that closure once
 * respondTime counts down to zero. The closures change the caller's arrays and list in place and
 * broadcast the result with lNet.RPC.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


public class AISystem : MonoBehaviour {
	Game mGame;
	/// <summary>
	/// Pending move built by SyncBot and run by Update when the acting bot's timer expires; a later
	/// SyncBot call replaces it.
	/// </summary>
	Action actionToTake;
	/// <summary>
	/// Bot is a struct, so fields are changed through mBots[i] in place; a local copy would leave
	/// the array unchanged, though the lists inside are shared.
	/// </summary>
	struct Bot {
		public List<Player.Card> cards;
		public List<Player.Card> reserves;
		/// <summary>
		/// Seat number 2 to 4 while the slot is in use, 0 when empty; slot index is always seat
		/// minus 2.
		/// </summary>
		public int pid;
		public int reserveval;//0 for none, 3 for fullhouse, 4 for fourkind
		/// <summary>
		/// Value taken from nameresult and sent as the id in the GetName query.
		/// </summary>
		public int botid;
		public string pname;
	}
	Bot[] mBots;
	/// <summary>
	/// Indexed by seat minus 1; the closures replace it with the passState array they were given,
	/// and the chat picker reads it.
	/// </summary>
	bool[] atPassState;
	HashSet<int> nameresult;
	public bool mHasAI;
	/// <summary>
	/// Shared countdown: before the game it times the next bot joining, and during play it times
	/// the acting bot's move.
	/// </summary>
	float respondTime;
	/// <summary>
	/// Counts down from the 6 set by ResetTime; once negative, passing responses are shortened to
	/// 0.95 to 1.5 seconds.
	/// </summary>
	float passTime;
	bool mStarted;
	bool mStartAI;
	/// <summary>
	/// Set when a bot plays a card of realVal 14 or above; while set, responding bots hold their
	/// cards back more often. Update clears it before each action.
	/// </summary>
	bool mAICard;
	/// <summary>
	/// currentPlayer is the seat whose bot timer is ticking; onPlayerTurn is the 1-based seat that
	/// moves next.
	/// </summary>
	int currentPlayer;
	int onPlayerTurn;
	bool playEmotion;
	/// <summary>
	/// The turn's chat message is sent once respondTime falls below this value.
	/// </summary>
	float emoSetTime=0.5f;
	void Start () {
		mGame = Game.instance;
		// Three slots for seats 2 to 4, while atPassState holds all four seats.
		mBots = new Bot[3];
		atPassState = new bool[4];
		for (int i = 0; i < 3; i++) {
			mBots [i] = new Bot ();
			mBots [i].cards = new List<Player.Card> ();
			mBots [i].reserves = new List<Player.Card> ();
			mBots [i].pid = 0;
			mBots [i].botid=0;
		}
	}
	void Update(){
		if (mStarted) {
			passTime-=Time.deltaTime;
			for (int i = 0; i < 3; i++) {
				// Only the bot whose seat matches currentPlayer advances its countdown.
				if (mBots [i].pid == currentPlayer) {
					respondTime-=Time.deltaTime;
					if (respondTime <= 0f) {
						// Rotation wraps after the last connected seat; with four players, seat 4
						// moves on to seat 1.
						onPlayerTurn++;
						if (onPlayerTurn > mGame.connectedPlayer) {
							onPlayerTurn = 1;
						}
						if (mGame.isTraining) {
							respondTime=0.6f;
						}
						else {
							// Random.Range with ints gives 22 to 44, and the integer division by
							// 10 turns that into 2, 3 or 4 whole seconds.
							respondTime=UnityEngine.Random.Range (22, 45)/10;
						}
						// mAICard is cleared before the action so that only a card played in this
						// action can set it; currentPlayer moves on afterwards so the next seat's
						// timer takes over.
						mAICard=false;
						actionToTake ();
						currentPlayer = onPlayerTurn;
					}
					if(playEmotion && respondTime<emoSetTime){
						playEmotion=false;
						if(!mGame.isTraining&&UnityEngine.Random.value>0.6f){
							int targetid = UnityEngine.Random.Range (0, 3);
							int messageID = 0;
							int messageRange = 18;
							// Draws again until it lands on an occupied slot; targetid + 2 is that
							// bot's seat and targetid + 1 its pass index.
							while (mBots [targetid].pid == 0) {
								targetid = UnityEngine.Random.Range (0, 3);
							}
							if(atPassState[targetid+1]){
								messageID=2;
							}
							if(UnityEngine.Random.value>0.6f&&messageID==0){
								if(UnityEngine.Random.value>0.5f){
									messageRange=2;
								}
								else{
									messageRange=13;
								}
							}
							// The int Range excludes its upper bound: the default range is 0 to
							// 17, 2 to 17 if the target has passed, and otherwise 40% of the time
							// it is narrowed to 0 to 1 or 0 to 12.
							mGame.lNet.RPC ("SendChat", Light.Mode.All, targetid + 2, UnityEngine.Random.Range (messageID, messageRange), string.Empty,1);
						}
					}
				}
			}
		}
		if (mStartAI) {
			respondTime-=Time.deltaTime;
			// Each expiry adds one bot at the next seat, until four players are connected.
			if (respondTime <= 0f && mGame.connectedPlayer<4) {
				mHasAI = true;
				mGame.AddBot ();
				AddBot (mGame.connectedPlayer);
				if (mGame.connectedPlayer == 4) {
					mStartAI = false;
				}
				else {
					// Integer arithmetic: Range(-3,3) gives -3 to 2, and the default botdelay of
					// 30 halved gives 15, so the next join comes after 12 to 17 seconds.
					respondTime = UnityEngine.Random.Range (-3, 3) + PlayerPrefs.GetInt ("botdelay", 30)/2;
				}
				if(mGame.isTraining){
					respondTime = 1f;
				}
			}
		}
	}
	public void ResetTime(){
		passTime = 6;
	}
	/// <summary>
	/// Sends each occupied slot's name and botid to all clients again.
	/// </summary>
	public void RequestUser(){
		for(int i=0;i<3;i++){
			if (mBots [i].pid != 0) {
				mGame.lNet.RPC ("SetUser", Light.Mode.All, mBots [i].pid, mBots [i].pname,0, "-2000");
				mGame.lNet.RPC ("SetBotUser", Light.Mode.All, mBots [i].pid, mBots [i].pname,0, mBots [i].botid);
			}
		}
	}
	public void StartAI(){
		// With the default botdelay of 30, the first bot joins after 27 to 32 seconds.
		respondTime = UnityEngine.Random.Range(-3,3)+ PlayerPrefs.GetInt("botdelay",30);
		if(mGame.isTraining){
			respondTime = 2f;
		}
		mStartAI = true;
		nameresult=new HashSet<int>();
		// Draws from 1 to botrange inclusive until three distinct values exist, so botrange must
		// be at least 3.
		while(nameresult.Count<3){
			nameresult.Add(UnityEngine.Random.Range(1,PlayerPrefs.GetInt("botrange",50)+1));
		}
	}
	/// <summary>
	/// Fills all three slots with fixed names and seats 2 to 4, without a name query or botid.
	/// </summary>
	public void AssignRoyal(){
		mHasAI = true;
		mGame.AddBot ();
		mBots[0].reserveval = 0;
		mBots [0].pid = 2;
		mBots [0].pname = "King Thomas";
		mGame.lNet.RPC ("SetUser", Light.Mode.All, 2, mBots[0].pname, 0,"-2000");

		mGame.AddBot();
		mBots[1].reserveval = 0;
		mBots [1].pid = 3;
		mBots [1].pname = "Queen Mary";
		mGame.lNet.RPC ("SetUser", Light.Mode.All, 3, mBots[1].pname,0, "-2000");

		mGame.AddBot();
		mBots[2].reserveval = 0;
		mBots [2].pid = 4;
		mBots [2].pname = "Prince Jack";
		mGame.lNet.RPC ("SetUser", Light.Mode.All, 4, mBots[2].pname,0, "-2000");
	}
	/// <summary>
	/// Stops both timers but keeps the bots; Delete is what empties the slots.
	/// </summary>
	public void CloseAI(){
		mStarted = false;
		mStartAI = false;
	}
	public void Delete(){
		if (mHasAI) {
			for (int i = 0; i < 3; i++) {
				mBots [i].pid = 0;
				mBots [i].cards.Clear ();
				mBots [i].reserves.Clear ();
			}
			mHasAI = false;
		}
	}
	/// <summary>
	/// id is the seat number, 2 to 4. StartAI must have filled nameresult first, and slot id-2
	/// takes the value at that position in the set's enumeration order. The name arrives later
	/// through the query callback, so pname stays unset until the callback runs and broadcasts it.
	/// </summary>
	public void AddBot(int id){
		mHasAI = true;
		mBots [id - 2].reserveval = 0;
		mBots [id - 2].pid = id;
		mBots [id - 2].botid = nameresult.ToList() [id - 2];
		if (!mGame.isTraining) {
			mGame.lNet.RPC ("SendChat", Light.Mode.All, id,11, string.Empty,1);
		}
		mGame.mQuery.QSingle ("access=GetName", "id=" + mBots [id - 2].botid, (string val) => {
			mBots [id - 2].pname = val;
			mGame.lNet.RPC ("SetUser", Light.Mode.All, id, mBots [id - 2].pname, 0,"-2000");
			mGame.lNet.RPC ("SetBotUser", Light.Mode.All, id, mBots [id - 2].pname, 0, mBots [id - 2].botid);
		});
	}
	/// <summary>
	/// cards[0] belongs to seat 1 and cards[i+1] to slot i; each string must hold at least 13
	/// comma-separated numbers. realVal groups four numbers per rank, so 0 to 3 become 3, 22
	/// becomes 8, and 48 to 51 become 15.
	/// </summary>
	public void DrawCard(string[] cards,int onTurn){
		for (int i = 0; i < 3; i++) {
			if (mBots [i].pid != 0) {
				string[] s2 = cards [i + 1].Split (new char[]{ ',' }, System.StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < 13; j++) {
					Player.Card card = new Player.Card ();
					card.cardNumber = mGame.IntParse (s2 [j]);
					card.realVal = card.cardNumber / 4 + 3;
					card.cardSeq = 0;
					mBots [i].cards.Add (card);
				}
				// Insertion sort by cardNumber in ascending order, which also puts equal ranks
				// next to each other; Reserve depends on that order.
				for (int j = 1; j < mBots [i].cards.Count; j++) {
					int k = j;
					Player.Card key = mBots [i].cards [j];
					while (k > 0 && mBots [i].cards [k - 1].cardNumber > key.cardNumber) {
						mBots [i].cards [k] = mBots [i].cards [k - 1];
						k--;
					}
					mBots [i].cards [k] = key;
				}
				Reserve (i);
			}
		}
		currentPlayer = onTurn;
		mStarted = true;
		if (mGame.isTraining) {
			respondTime = 3f;
		}
		else {
			respondTime = UnityEngine.Random.Range (8, 12);
		}
	}
	/// <summary>
	/// Works on the sorted hand, so the first scan can test cards i and i+3 alone to find four
	/// cards of one rank. Only the first such rank below 14 is tried. Its kicker is the lowest card
	/// of another rank, and the four are reserved only when their rank is below 12. For example,
	/// four 7s with a 3 at index 0 reserve the 7s plus that 3, with reserveval 4.
	/// </summary>
	void Reserve(int botid){
		bool success = false;
		for (int i = 0; i < mBots[botid].cards.Count - 3; i++) {
			if(mBots[botid].cards[i].realVal==mBots[botid].cards[i+3].realVal){
				if (mBots [botid].cards [i].realVal < 14) {
					for(int j=0;j<mBots[botid].cards.Count;j++){
						if(mBots[botid].cards[i].realVal!=mBots[botid].cards[j].realVal){
							if (mBots [botid].cards [i].realVal >= 12)
								break;
							mBots[botid].reserves.Add(mBots[botid].cards[i]);
							mBots[botid].reserves.Add(mBots[botid].cards[i+1]);
							mBots[botid].reserves.Add(mBots[botid].cards[i+2]);
							mBots[botid].reserves.Add(mBots[botid].cards[i+3]);
							mBots[botid].reserves.Add(mBots[botid].cards[j]);
							success=true;
							mBots[botid].reserveval=4;
							break;
						}
					}
					break;
				}
			}
		}
		if(!success){
			// If no four were reserved, it tries a full house instead: the first triple below rank
			// 14, plus the lowest pair of another rank. The triple is added first, so reserves[2]
			// is always a triple card. If no pair exists, nothing is reserved and reserveval stays
			// as it was.
			for (int i = 0; i < mBots[botid].cards.Count - 2; i++) {
				if (mBots[botid].cards[i].realVal == mBots[botid].cards[i + 2].realVal) {
					if (mBots[botid].cards[i].realVal < 14) {
						for (int j = 0; j < mBots[botid].cards.Count-1; j++) {
							if (mBots[botid].cards[i].realVal != mBots[botid].cards[j].realVal) {
								if(mBots[botid].cards[j].realVal==mBots[botid].cards[j+1].realVal){
									mBots[botid].reserves.Add(mBots[botid].cards[i]);
									mBots[botid].reserves.Add(mBots[botid].cards[i+1]);
									mBots[botid].reserves.Add(mBots[botid].cards[i+2]);
									mBots[botid].reserves.Add(mBots[botid].cards[j]);
									mBots[botid].reserves.Add(mBots[botid].cards[j+1]);
									success=true;
									mBots[botid].reserveval=3;
									break;
								}
							}
						}
						break;
					}
				}
			}
		}
	}
	public void SetRespondTime(int time){
		respondTime = time;
	}
	/// <summary>
	/// onTurn is the seat to move and onPlayer the seat that last played. When they match, everyone
	/// else has passed and the bot leads a new trick. Seat 1 is never a bot. The closures capture
	/// the caller's arrays and dealedCard list, so their changes reach the caller's objects.
	/// </summary>
	public void SyncBot(int playerNos,int onTurn, int onPlayer, int[] cardCount, bool[] passState,bool[] quitstat,int[] multipliers,List<Player.Card> dealedCard){
		bool botOnPlayer = false;
		onPlayerTurn = onTurn;
		int currentBot = onTurn;
		if (currentBot == onPlayer) {
			botOnPlayer = true;
		}
		if (currentBot == 1) {
			//bot doesn't need to play
			return;
		}
		currentPlayer = currentBot;
		currentBot -= 2;
		playEmotion = true;
		// Integer division makes this 0, 1 or 2 seconds.
		emoSetTime = UnityEngine.Random.Range (3, 30) / 10;
		if (botOnPlayer) {
			// Starting a new trick clears the pass flag of every seat that has not quit.
			actionToTake = () => {
				for(int i=0;i<4;i++){
					if(!quitstat[i]){
						passState[i]=false;
					}
				}
				ResetTime ();
				atPassState = passState;
				bool playedCard = false;
				bool playedReserve = false;
				dealedCard.Clear ();
				//check reserve first
				if (mBots [currentBot].reserveval > 0) {
					dealedCard.Clear ();
					for (int i = 0; i < 5; i++) {
						dealedCard.Add (mBots [currentBot].reserves [i]);
						mBots [currentBot].cards.Remove (dealedCard [i]);
					}
					mBots [currentBot].reserves.Clear ();
					mBots [currentBot].reserveval = 0;
					cardCount [currentBot + 1] = mBots [currentBot].cards.Count;
					playedReserve = true;
				}
				// Without a reserve, there is a 60% chance to lead the lowest adjacent pair. With
				// more than 7 cards, reaching a pair of rank 15 ends the search.
				if (!playedReserve&&UnityEngine.Random.value>0.4f) {
					for (int i = 0; i < mBots [currentBot].cards.Count; i++) {
						bool inReserve = false;
						if (i + 1 <= mBots [currentBot].cards.Count - 1) {
							if (mBots [currentBot].reserves.Contains (mBots [currentBot].cards [i]) || mBots [currentBot].reserves.Contains (mBots [currentBot].cards [i + 1])) {
								inReserve = true;
							}
						}
						if (mBots [currentBot].cards.Count < 5) {
							inReserve = false;
						}
						if (i + 1 <= mBots [currentBot].cards.Count - 1) {
							if (mBots [currentBot].cards [i].realVal == mBots [currentBot].cards [i + 1].realVal && !inReserve) {
								if (mBots [currentBot].cards.Count > 7) {
									if (mBots [currentBot].cards [i + 1].realVal == 15) {
										break;
									}
								}
								playedCard = true;
								if (mBots [currentBot].cards [i + 1].realVal >= 14) {
									mAICard = true;
								}
								dealedCard.Add (mBots [currentBot].cards [i]);
								dealedCard.Add (mBots [currentBot].cards [i + 1]);
								mBots [currentBot].cards.Remove (dealedCard [0]);
								mBots [currentBot].cards.Remove (dealedCard [1]);
								cardCount [currentBot + 1] = mBots [currentBot].cards.Count;
								break;
							}
						}
					}
				}
				//play 1 card
				if (!playedCard&&!playedReserve) {
					bool playedLast = false;
					// When the next seat holds one card, there is a 70% chance to lead the highest
					// card, which is the last in the ascending hand; otherwise the lowest card is
					// led.
					if (cardCount [this.onPlayerTurn - 1] == 1&&(mGame.mPlayerID[onPlayerTurn-1]!="-2000"||mGame.mPlayerID[onPlayerTurn-1]=="-2000")) {
						if (UnityEngine.Random.value > 0.3f) {
							dealedCard.Add (mBots [currentBot].cards [mBots [currentBot].cards.Count - 1]);
							mBots [currentBot].cards.Remove (dealedCard [0]);
							cardCount [currentBot + 1] = mBots [currentBot].cards.Count;
							playedLast = true;
						}
					}
					if (!playedLast) {
						if (mBots [currentBot].cards [0].realVal >= 14) {
							mAICard = true;
						}
						dealedCard.Add (mBots [currentBot].cards [0]);
						mBots [currentBot].cards.Remove (dealedCard [0]);
						cardCount [currentBot + 1] = mBots [currentBot].cards.Count;
					}
				}
				// The bot becomes the last player, so the others must beat its cards.
				onPlayer = currentBot + 2;
				mGame.lNet.RPC ("SyncStat", Light.Mode.All, playerNos,  onPlayerTurn, onPlayer, cardCount, passState, quitstat,multipliers);
				mGame.lNet.RPC ("SyncTableCard", Light.Mode.All, mGame.streamCard(dealedCard));
				//if bot win
				if(mBots[currentBot].cards.Count==0){
					mStarted=false;
					mGame.lNet.RPC("EndRound",Light.Mode.All,mBots[currentBot].pid);
				}
			};
		} else {
			// Scans the hand from low to high. Each failed position assigns a pass closure, and a
			// playable position assigns a play and breaks. If nothing fits, the last pass closure
			// remains.
			int index = 0;
			while (index < mBots [currentBot].cards.Count) {
				// Single card: it must have a higher cardNumber than the table card. With fewer
				// than 5 cards, it is held back only when mAICard is set and more than 2 cards
				// remain. Otherwise the bot holds by chance for high table cards or high own
				// cards, holds rank 15 while more than 11 cards remain, and holds whenever mAICard
				// is set.
				if (dealedCard.Count == 1) {
					bool inReserve = false;
					if (mBots [currentBot].reserves.Contains (mBots [currentBot].cards [index])) {
						inReserve = true;
					}
					if(mBots [currentBot].cards.Count<5){
						inReserve = false;
						if(mBots [currentBot].cards.Count>2&&mAICard){
							inReserve = true;
						}
					}
					else{
						if (dealedCard [0].realVal > 12 && UnityEngine.Random.value > 0.7f) {
							inReserve = true;
						}
						if (mBots [currentBot].cards.Count > 11) {
							if (mBots [currentBot].cards [index].realVal == 15)
								inReserve = true;
						}
						if (mBots [currentBot].cards.Count > 7) {
							if (mBots [currentBot].cards [index].realVal > 12 && UnityEngine.Random.value > 0.7f)
								inReserve = true;
						}
						if (mAICard) {
							inReserve = true;
						}
					}
					if (mBots [currentBot].cards [index].cardNumber > dealedCard [0].cardNumber&&!mBots[currentBot].reserves.Contains(mBots [currentBot].cards [index])&&!inReserve) {
						//order first then rotate
						onPlayer = currentBot + 2;
						// index is one shared captured variable; the break right after keeps it at
						// the chosen position. If the next seat then holds one card, the highest
						// card is played instead.
						actionToTake = () => {
							dealedCard.Clear ();
							if (cardCount [onPlayerTurn - 1] == 1) {
								dealedCard.Add (mBots [currentBot].cards [mBots [currentBot].cards.Count - 1]);
								mBots [currentBot].cards.Remove (dealedCard [0]);
							} else {
								if (mBots [currentBot].cards [index].realVal >= 14) {
									mAICard = true;
								}
								dealedCard.Add (mBots [currentBot].cards [index]);
								mBots [currentBot].cards.Remove (dealedCard [0]);
							}
							cardCount [currentBot + 1] = mBots [currentBot].cards.Count;
							mGame.lNet.RPC ("SyncStat", Light.Mode.All, playerNos, onPlayerTurn, onPlayer, cardCount, passState, quitstat,multipliers);
							mGame.lNet.RPC ("SyncTableCard", Light.Mode.All, mGame.streamCard(dealedCard));
							if(mBots[currentBot].cards.Count==0){
								mGame.lNet.RPC("EndRound",Light.Mode.All,mBots[currentBot].pid);
							}
						};
						break;
					}
					else {
						// Passing on a rank-15 card takes 1 second, and once passTime is negative
						// it takes 0.95 to 1.5 seconds.
						if (!mGame.isTraining) {
							if (dealedCard [0].realVal == 15) {
								respondTime = 1f;
							}
							if (passTime < 0) {
								respondTime = UnityEngine.Random.Range (0.95f, 1.5f);
							}
						}
						// Passing leaves onPlayer unchanged, so the seat that played last still
						// owns the trick.
						actionToTake = () => {
							passState [currentBot + 1] = true;
							atPassState = passState;
							mGame.lNet.RPC ("SyncStat", Light.Mode.All, playerNos, onPlayerTurn, onPlayer, cardCount, passState, quitstat,multipliers);
						};
					}
				} else if (dealedCard.Count == 2) {
					// Pair: a pair touching reserve cards is kept unless fewer than 5 cards
					// remain. It is also held by chance against high pairs, when mAICard is set,
					// and for a pair of rank 15.
					bool inReserve = false;
					if (index + 1 <= mBots [currentBot].cards.Count - 1) {
						if (mBots [currentBot].reserves.Contains (mBots [currentBot].cards [index]) || mBots [currentBot].reserves.Contains (mBots [currentBot].cards [index + 1])) {
							inReserve = true;
						}
					}
					if(mBots [currentBot].cards.Count<5){
						inReserve = false;
					}
					else {
						if(mBots [currentBot].cards.Count>7){
							if (dealedCard [0].realVal > 11 && UnityEngine.Random.value > 0.8f) {
								inReserve = true;
							}
						}
						if (mBots [currentBot].cards.Count > 4 && mAICard) {
							inReserve = true;
						}
					}
					if (mBots [currentBot].cards.Count > 3 && index + 1 <= mBots [currentBot].cards.Count - 1) {
						if (mBots [currentBot].cards [index].realVal == mBots [currentBot].cards [index + 1].realVal) {
							if (mBots [currentBot].cards [index + 1].realVal == 15)
								inReserve = true;
						}
					}
					if (index + 1 <= mBots [currentBot].cards.Count - 1) {
						if (mBots [currentBot].cards [index].realVal == mBots [currentBot].cards [index + 1].realVal) {
							// The higher card of the bot's pair must beat dealedCard[1].
							if (dealedCard [1].cardNumber < mBots [currentBot].cards [index + 1].cardNumber&&!inReserve) {
								//get the bigger one instead of first one
								onPlayer = currentBot + 2;
								actionToTake = () => {
									if (mBots [currentBot].cards [index].realVal >= 14) {
										mAICard = true;
									}
									dealedCard.Clear ();
									dealedCard.Add (mBots [currentBot].cards [index]);
									dealedCard.Add (mBots [currentBot].cards [index + 1]);
									mBots [currentBot].cards.Remove (dealedCard [0]);
									mBots [currentBot].cards.Remove (dealedCard [1]);
									cardCount [currentBot + 1] = mBots [currentBot].cards.Count;
									mGame.lNet.RPC ("SyncStat", Light.Mode.All, playerNos, onPlayerTurn, onPlayer, cardCount, passState, quitstat,multipliers);
									mGame.lNet.RPC ("SyncTableCard", Light.Mode.All, mGame.streamCard(dealedCard));
									if (mBots [currentBot].cards.Count == 0) {
										mGame.lNet.RPC ("EndRound", Light.Mode.All, mBots [currentBot].pid);
									}
								};
								break;
							}
						}
					}
					if (!mGame.isTraining) {
						if (passTime < 0) {
							respondTime = UnityEngine.Random.Range (0.95f, 1.5f);
						}
					}
					actionToTake = () => {
						passState [currentBot + 1] = true;
						atPassState = passState;
						mGame.lNet.RPC ("SyncStat", Light.Mode.All, playerNos, onPlayerTurn, onPlayer, cardCount, passState, quitstat,multipliers);
					};
				} else if (dealedCard.Count == 5) {
					// Five-card hands are answered only with the reserve. A reserve of higher
					// value wins outright, for example four of a kind (4) over a full house (3),
					// and the move waits 4 seconds longer.
					int valuate = mGame.FiveCardsValue (dealedCard);
					//order first then check reserve first
					if (mBots [currentBot].reserveval > valuate) {
						onPlayer = currentBot + 2;
						if (!mGame.isTraining) {
							respondTime += 4;
						}
						//return reserve
						actionToTake = () => {
							dealedCard.Clear ();
							for (int i = 0; i < 5; i++) {
								dealedCard.Add (mBots [currentBot].reserves [i]);
								mBots [currentBot].cards.Remove (dealedCard [i]);
							}
							mBots [currentBot].reserves.Clear ();
							mBots [currentBot].reserveval = 0;
							cardCount [currentBot + 1] = mBots [currentBot].cards.Count;
							mGame.lNet.RPC ("SyncStat", Light.Mode.All, playerNos, onPlayerTurn, onPlayer, cardCount, passState, quitstat,multipliers);
							mGame.lNet.RPC ("SyncTableCard", Light.Mode.All, mGame.streamCard(dealedCard));
							if (mBots [currentBot].cards.Count == 0) {
								mGame.lNet.RPC ("EndRound", Light.Mode.All, mBots [currentBot].pid);
							}
						};
						break;
					} else {
						//check for fullhouse pass index to 1
						if (valuate == 3 && mBots [currentBot].reserveval == valuate) {
							if (dealedCard [2].cardNumber < mBots [currentBot].reserves [2].cardNumber) {
								onPlayer = currentBot + 2;
								actionToTake = () => {
									dealedCard.Clear ();
									for (int i = 0; i < 5; i++) {
										dealedCard.Add (mBots [currentBot].reserves [i]);
										mBots [currentBot].cards.Remove (dealedCard [i]);
									}
									mBots [currentBot].reserves.Clear ();
									mBots [currentBot].reserveval = 0;
									cardCount [currentBot + 1] = mBots [currentBot].cards.Count;
									mGame.lNet.RPC ("SyncStat", Light.Mode.All, playerNos, onPlayerTurn, onPlayer, cardCount, passState, quitstat,multipliers);
									mGame.lNet.RPC ("SyncTableCard", Light.Mode.All, mGame.streamCard(dealedCard));
									if (mBots [currentBot].cards.Count == 0) {
										mGame.lNet.RPC ("EndRound", Light.Mode.All, mBots [currentBot].pid);
									}
								};
								break;
							}
						}
						if (!mGame.isTraining) {
							//passTime
							if (passTime < 0) {
								respondTime = UnityEngine.Random.Range (0.95f, 1.5f);
							}
						}
						//pass if no reserve fit
						actionToTake = () => {
							passState [currentBot + 1] = true;
							atPassState = passState;
							mGame.lNet.RPC ("SyncStat", Light.Mode.All, playerNos, onPlayerTurn, onPlayer, cardCount, passState, quitstat,multipliers);
						};
					}
				} else {
					//pass
					if (!mGame.isTraining) {
						//passTime
						if (passTime < 0) {
							respondTime = UnityEngine.Random.Range (0.95f, 1.5f);
						}
					}
					actionToTake = () => {
						passState [currentBot + 1] = true;
						atPassState = passState;
						mGame.lNet.RPC ("SyncStat", Light.Mode.All, playerNos, onPlayerTurn, onPlayer, cardCount, passState, quitstat,multipliers);
					};
				}
				index++;
			}
		}
	}
}
