/*
 * Runs online matchmaking, friend lobbies and push invites through a LightNet component and the
 * Google Cloud Messaging service. Start wires LightNet's connect, disconnect, poll and reply
 * callbacks and the push listeners. Update then reacts to menu clicks, loads push messages at a
 * throttled rate, retries a lost link and times out room searches. A random search goes from Poll
 * to ListReceived, which joins the offered room or hosts a new one, and then to OnConnected. A
 * friend game hosts a generated room id and invites friends with gateway.php requests that carry
 * that id. The shared flags isPolling, isConnecting and isReconnecting decide which of these paths
 * may start.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnionAssets.FLE;
using Facebook.MiniJSON;

public class NetworkManager : MonoBehaviour {

	private Game mGame;
	private LightNet lNet;

	/// <summary>
	/// Set by a join or host request and cleared by OnConnected or OnDisconnected; while it is set,
	/// the Play and friend buttons are ignored.
	/// </summary>
	public bool isConnecting;
	public bool isNetStarting;
	/// <summary>
	/// True while a matchmaking poll is pending; Update counts joinTimeOut only while it is set,
	/// and a second Play click clears it to cancel.
	/// </summary>
	public bool isPolling;
	public bool isHavingInvite;
	public int selectedVip;
	private string roomId;
	private string invitedName;
	private HostData[] hostList;
	/// <summary>
	/// Throttle flag set when Update asks for the last push message and cleared 3.5 seconds later
	/// by LoadLastNotification.
	/// </summary>
	private bool isPollingNotification;
	/// <summary>
	/// Room ids whose search timed out; ListReceived hosts a fresh room instead of joining any id
	/// listed here.
	/// </summary>
	private List<string> denyList = new List<string> ();

	private float joinTimeOut;
	/// <summary>
	/// Set when Update emits a reconnect and cleared by any server reply or poll result; if it is
	/// still set 5 seconds later, isOnReconnect drops the session.
	/// </summary>
	private bool isReconnecting;
	private float reconnectTime;
	private int debugFriendId = 12345;

	// Use this for initialization
	void Start () {
		// Keeps Update and the network callbacks running while the app is not focused.
		Application.runInBackground = true;
		mGame = Game.instance;
		SA_Singleton<GoogleCloudMessageService>.instance.addEventListener("cloud_message_service_registration_failed", OnRegFailed);
		SA_Singleton<GoogleCloudMessageService>.instance.addEventListener("cloud_message_service_registration_recived", OnRegstred);
		SA_Singleton<GoogleCloudMessageService>.instance.addEventListener("cloud_message_loaded", OnMessageLoaded);
		SA_Singleton<GoogleCloudMessageService>.instance.InitPushNotifications();
		// Needs a GameObject named "Game" that carries a LightNet component; if Find returns null,
		// GetComponent throws.
		lNet = GameObject.Find ("Game").GetComponent<LightNet> ();
		lNet.OnConnect(OnConnected);
		lNet.OnDisconnect(OnDisconnected);
		lNet.OnPoll(ListReceived);
		lNet.OnReply(OnReply);
	}

	void OnReply(string message) {
		// Any server reply shows the link is back, so the pending isOnReconnect check does
		// nothing.
		isReconnecting = false;
	}

	void OnRegFailed() {
		print ("Failed Registered");
	}
	
	void OnRegstred() {
		// The registration id is now available, so RegisterNotification can send it to the server.
		StartCoroutine ("RegisterNotification");
	}

	void OnApplicationFocus(bool focusStatus) {
		// Skips the load while a throttled one is pending, so focus changes do not stack requests
		// on top of Update's own load.
		if (!isPollingNotification && mGame != null && mGame.mInterfaces[0].activeSelf) {
			SA_Singleton<GoogleCloudMessageService>.instance.LoadLastMessage();
		}
	}

	IEnumerator RegisterNotification() {
		string urlPiece = string.Empty;
		// Guests and Facebook users register under different gateway methods; fbid carries
		// mGame.mFB.ID in both cases.
		if (mGame.mFB.isGuest) urlPiece = "Notification"; else urlPiece = "NotificationFB";
		WWW url = new WWW("http://" + Game.domain + "/gateway.php?register="+urlPiece+"&fbid="+mGame.mFB.ID+"&registerid="+SA_Singleton<GoogleCloudMessageService>.instance.registrationId);
		yield return url;
	}

	IEnumerator PushNotificationFB(string fbid) {
		// flid carries the current roomId, so this should run only after hosting has set a room
		// id.
		WWW url = new WWW("http://"+Game.domain+"/gateway.php?method=PushFB&fbid="+fbid+"&fname="+Uri.EscapeDataString(mGame.mFB.Name)+"&flid="+roomId);
		yield return url;
	}

	IEnumerator PushFriendFB(string fbid) {
		WWW url = new WWW("http://"+Game.domain+"/gateway.php?method=PushFriendOnline&fbid="+fbid+"&fname="+Uri.EscapeDataString(mGame.mFB.Name));
		yield return url;
	}

	IEnumerator PushNotification(int uid) {
		WWW url = new WWW("http://"+Game.domain+"/gateway.php?method=Push&fbid="+uid+"&fname="+Uri.EscapeDataString(mGame.mFB.Name)+"&flid="+roomId);
		yield return url;
	}

	void OnMessageLoaded() {
		// An empty or whitespace-only message means nothing is pending.
		if (SA_Singleton<GoogleCloudMessageService>.instance.lastMessage.Trim()==string.Empty) return;
		if (mGame.notificationBusy) return;
		char[] splits = new char[]{'*', '*'};
		// The JSON payload is the text between the first and second '*'; for example, "x*{...}*"
		// yields "{...}". A message without a '*' makes index 1 throw.
		string lstevent = SA_Singleton<GoogleCloudMessageService>.instance.lastMessage.Split(splits)[1];
		IDictionary dict = Json.Deserialize(lstevent) as IDictionary;
		if (isJSComplete(dict)) {
			// Notifications are ignored while a network game is already running.
			if (!mGame.isOnNetwork) {
				string roomString = dict["flid"].ToString();
				// Ids containing "queue" take the auto-play path, which on accept polls
				// matchmaking at level 0 rather than joining that id.
				if (roomString.Contains("queue")) {
					// AutoPlay
					if (PlayerPrefs.GetString("lastID")!=roomString) {
						// The message is removed and the id is stored in lastID before the prompt
						// shows, so the same push is not prompted twice.
						SA_Singleton<GoogleCloudMessageService>.instance.RemoveLastMessageInfo();
						PlayerPrefs.SetString("lastID", roomString);
						mGame.mInterfaces[0].SetActive(false);
						mGame.mInterfaces[6].SetActive(true);
						mGame.mMessenger.Open("Game is ready. Play with competitive players now?", ()=>{
							PlayerPrefs.SetString("lastID", roomString);
							mGame.mInterfaces[0].SetActive(false);
							mGame.mInterfaces[6].SetActive(false);
							mGame.mInterfaces[13].SetActive(false);
							selectedVip = 0;
							lNet.Poll (0);
							isPolling = true;
							joinTimeOut = 0f;
						}, ()=>{
							// Decline
							mGame.mInterfaces[0].SetActive(true);
							mGame.mInterfaces[6].SetActive(false);
						});
					}
				} else {
					// Invites are checked against the last two ids seen. Example: with lastID=A
					// and lastID2=B, invite C shows and shifts the values to lastID=C, lastID2=A;
					// a repeat of C or A is then ignored. Names containing "waiting" are skipped.
					if (PlayerPrefs.GetString("lastID")!=roomString && PlayerPrefs.GetString("lastID2", string.Empty)!=roomString && !dict["name"].ToString().Contains("waiting")) {
						SA_Singleton<GoogleCloudMessageService>.instance.RemoveLastMessageInfo();
						PlayerPrefs.SetString("lastID2", PlayerPrefs.GetString("lastID"));
						PlayerPrefs.SetString("lastID", roomString);
						invitedName = dict["name"].ToString();
						roomId = roomString;
						mGame.mInterfaces[0].SetActive(false);
						mGame.mInterfaces[6].SetActive(true);
						// Declining clears this flag; accepting leaves it set.
						isHavingInvite = true;
						mGame.mMessenger.Open(invitedName+" "+mGame.mLang.getDialog("invites you to play a game. Join the game?"), ()=>{
							mGame.mInterfaces[0].SetActive(false);
							mGame.mInterfaces[6].SetActive(false);
							mGame.isFriendLobby = true;
							// Joins the inviter's room directly; OnConnected then reports whether
							// it was joinable.
							lNet.Connect(roomId);
							mGame.mInterfaces[13].SetActive(false);
							isConnecting = true;
							mGame.mFB.CloseEdit();
						}, ()=>{
							// Decline
							mGame.mInterfaces[0].SetActive(true);
							mGame.mInterfaces[6].SetActive(false);
							isHavingInvite = false;
						});
					}
				}
			}
		} else {
			if (Application.platform == RuntimePlatform.Android)
				print ("JSON Error: "+lstevent);
		}
	}

	public void SendInviteFB(string fbid) {
		StartCoroutine ("PushNotificationFB", fbid);
	}

	public void NotifyFriend(string fbid) {
		StartCoroutine ("PushFriendFB", fbid);
	}

	public void SendInvite(int uid) {
		StartCoroutine ("PushNotification", uid);
	}

	public void SetAndPoll(int vip) {
		selectedVip = vip;
		// A call made while a poll is pending cancels that poll instead of polling again.
		if (!isPolling) {
			if (lNet.isOnline && !mGame.mFB.isOffline) {
				// A search needs more than 99 cash, that is, at least 100.
				if (mGame.mCash>99) {
					mGame.mInterfaces[0].SetActive(false);
					mGame.mInterfaces[13].SetActive(false);
					lNet.Poll(selectedVip);
					isPolling = true;
					joinTimeOut = 0f;
				} else {
					mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("You are low on money to play."));
				}
			} else {
				if (mGame.mFB.isOffline) {
					mGame.mMessenger.Open(mGame.mLang.getDialog("You are playing offline. Only the Training Mode is available. Play online?"),()=>{
						mGame.mFB.LogOfftoOn();
					});
				} else {
					if (!lNet.isOnline) {
						mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Network connection has been lost. Make sure the internet is available."));
					} else {
						mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Server will be back in a moment."));
					}
				}
			}
		} else {
			isPolling = false;
		}
	}

	private bool isJSComplete(IDictionary dict) {
		// Returns false for a failed parse or when flid or name is absent or null; the non-generic
		// IDictionary indexer gives null for a missing key instead of throwing.
		if (dict==null) return false;
		if (dict["flid"]==null) return false;
		if (dict["name"]==null) return false;
		return true;
	}

	void isOnReconnect() {
		// Runs 5 seconds after Update emits "reconnect"; if no reply or poll result has cleared
		// isReconnecting and a non-training network game is on, all connections are dropped.
		if (isReconnecting && mGame.isOnNetwork && !mGame.isTraining) {
			lNet.DisconnectAll();
			mGame.mMessenger.OpenInfo (mGame.mLang.getDialog ("Network connection has been lost. Make sure the internet is available."));
		}
	}

	// Update is called once per frame
	void Update () {
		// Push messages are not loaded in the Windows editor.
		if (Application.platform != RuntimePlatform.WindowsEditor) {
			if (!isPollingNotification && mGame.mInterfaces[0].activeSelf) {
				isPollingNotification = true;
				// LoadLastNotification clears the flag after 3.5 seconds, so LoadLastMessage runs
				// at most once per 3.5 seconds while interface 0 is active.
				Invoke ("LoadLastNotification", 3.5f);
				SA_Singleton<GoogleCloudMessageService>.instance.LoadLastMessage();
			}
		}
		// Starts one reconnect attempt when LightNet reports offline but the player is not in
		// offline mode; isReconnecting blocks repeats until a reply or poll result arrives.
		if (!lNet.isOnline && !mGame.mFB.isOffline && !isReconnecting) {
			reconnectTime = 0f;
			isReconnecting = true;
			lNet.EmitCall("reconnect");
			Invoke ("isOnReconnect", 5f);
		}
		if (isReconnecting) reconnectTime += Time.deltaTime;
		// Start game if button enabled at friend lobby
		if (mGame.isFriendLobby && GInput.Clicked("FriendStart")) {
			// The first friend match needs more than one connected player; later matches start
			// only when friendPlayer equals connectedPlayer.
			if (mGame.connectedPlayer>1 && !mGame.friendMatch) {
				isNetStarting = true;
				mGame.NewGame ();
				lNet.RPC ("GetToLobby",Light.Mode.All);
				// The room is closed with Toggle(false, ...) and play starts 0.5 seconds after
				// GetToLobby is sent to all players.
				Toggle(false, false, mGame.connectedPlayer);
				Invoke ("NetStartPlay", 0.5f);
				mGame.friendMatch = true;
			} else {
				if (mGame.friendMatch) {
					if (mGame.friendPlayer==mGame.connectedPlayer) {
						isNetStarting = true;
						mGame.NewGame ();
						lNet.RPC ("GetToLobby",Light.Mode.All);
						Toggle(false, false, mGame.connectedPlayer);
						Invoke ("NetStartPlay", 0.5f);
					} else {
						mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Some players are still in the match."));
					}
				} else {
					mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("At least 2 players are required to start a game."));
				}
			}
		}
		if (isPolling) {
			joinTimeOut+=Time.deltaTime;
			// If a search gets no result within 10 seconds of frame time, the menu is restored; if
			// still online, the current roomId goes into denyList and a new search starts.
			if (joinTimeOut>=10f) {
				if (GameObject.Find ("LoadText")!=null) GameObject.Find ("LoadText").SetActive(false);
				joinTimeOut = 0f;
				isPolling = false;
				mGame.mInterfaces[0].SetActive(true);
				mGame.mInterfaces[13].SetActive(true);
				if (!lNet.isOnline) {
					mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Network connection has been lost. Make sure the internet is available."));
				} else {
					denyList.Add(roomId);
					lNet.DisconnectAll();
					mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Searching for new room..."), true);
					SearchRoom();
				}
			}
		}
		// Play button clicked
		if (!isConnecting && GInput.Clicked("NewGame") && mGame.menuRelease) {
			if (!isPolling) {
				if (lNet.isOnline && !mGame.mFB.isOffline) {
					if (mGame.mCash>99) {
						mGame.mInterfaces[0].SetActive(false);
						mGame.mInterfaces[13].SetActive(false);
						selectedVip = 0;
						lNet.Poll(0);
						isPolling = true;
						joinTimeOut = 0f;
					} else {
						mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("You are low on money to play."));
					}
				} else {
					if (mGame.mFB.isOffline) {
						mGame.mMessenger.Open(mGame.mLang.getDialog("You are playing offline. Only the Training Mode is available. Play online?"),()=>{
							mGame.mFB.LogOfftoOn();
						});
					} else {
						if (!lNet.isOnline) {
							mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Network connection has been lost. Make sure the internet is available."));
						} else {
							mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Server will be back in a moment."));
						}
					}
				}
			} else {
				isPolling = false;
			}
		}
		// Friend button clicked
		if (!isPolling && GInput.Clicked("PlayTogether") && mGame.menuRelease && !isConnecting) {
			// A friend room needs an online, non-guest Facebook session that has finished
			// initiating.
			if (lNet.isOnline && !mGame.mFB.isInitiating && !mGame.mFB.isOffline && !mGame.mFB.isGuest) {
				if (mGame.mCash>99) {
					mGame.mInterfaces[13].SetActive(false);
					// The generated id becomes the room id that later invites send as flid.
					roomId = GenerateGuid ();
					isConnecting = true;
					lNet.HostFriend (roomId);
					mGame.isFriendLobby = true;
				} else {
					mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("You are low on money to play."));
				}
			} else {
				if (mGame.mFB.isGuest) {
					mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("You must play with Facebook account to start this mode."));
				} else {
					if (mGame.mFB.isOffline) {
						mGame.mMessenger.Open(mGame.mLang.getDialog("You are playing offline. Only the Training Mode is available. Play online?"),()=>{
							mGame.mFB.LogOfftoOn();
						});
					} else {
						if (!lNet.isOnline) {
							mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Network connection has been lost. Make sure the internet is available."));
						} else {
							mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Server will be back in a moment."));
						}
					}
				}
			}
		}
	}

	void NetStartPlay() {
		mGame.StartPlay ();
	}

	private void OnConnected(bool isJoinable) {
		// Any connect result ends the search, which stops the Update timeout.
		isPolling = false;
		if (isJoinable) {
			// Connection OK
			if (lNet.isServer) {
				// As host, a matchmaking room starts a game with this side as player 1, while a
				// friend room opens a lobby.
				if (!mGame.isFriendLobby) {
					mGame.adBanner.Show();
					mGame.NewGame ();
					mGame.AssignPlayer (1);
				} else {
					mGame.NewLobby ();
				}
			} else {
				mGame.mInterfaces[0].SetActive(false);
				// A joining client asks the server to register it as a new player.
				lNet.RPC ("NewPlayer", Light.Mode.Server);
			}
		} else {
			// Connection Failed
			if (mGame.isFriendLobby) {
				mGame.isFriendLobby = false;
				mGame.mInterfaces[0].SetActive(false);
			}
			roomId = string.Empty;
			// If mAtLobby was set, only that flag is cleared; otherwise the friend lobby is left,
			// interface 13 is restored and a closed-game notice is shown.
			if (mGame.mAtLobby) {
				mGame.mAtLobby = false;
			} else {
				mGame.isFriendLobby = false;
				mGame.mInterfaces[13].SetActive(true);
				isConnecting = false;
				mGame.mMessenger.OpenInfo(mGame.mLang.getDialog("Game was closed by the player."));
			}
			lNet.Disconnect();
		}
		isConnecting = false;
	}

	private void OnDisconnected(int player) {
		isConnecting = false;
		// A positive player number means that player left; otherwise the local session ended.
		if (player>0) {
			mGame.PlayerOut(player);
		} else {
			mGame.Disconnect();
		}
	}

	public void SearchRoom() {
		mGame.mInterfaces[0].SetActive(false);
		mGame.mInterfaces[13].SetActive(false);
		// Reuses selectedVip, so a retry after a timeout stays at the same level.
		lNet.Poll(selectedVip);
		isPolling = true;
		joinTimeOut = 0f;
	}

	public void ConnectToFriend() {
		mGame.mMessenger.Open("Invite your friends to play?", ()=>{
			mGame.mInterfaces[1].SetActive(false);
			// Other players are told this one is leaving before the disconnect, and then a new
			// friend room is hosted.
			lNet.RPC ("PlayerOut", Light.Mode.Others, mGame.mId);
			lNet.Disconnect();
			mGame.mInterfaces[13].SetActive(false);
			roomId = GenerateGuid ();
			isConnecting = true;
			lNet.HostFriend (roomId);
			mGame.isFriendLobby = true;
		});
	}

	public void Reconnect() {
		// The host acts after 0.25 seconds and clients after 0.75 seconds, so the host's reopen is
		// issued before clients call Connect.
		if (lNet.isServer) {
			Invoke("RelayConnect",0.25f);
		} else {
			Invoke("RelayConnect",0.75f);
		}
	}

	public void Toggle(bool open, bool friendonly, int players) {
		lNet.ToggleRoom(roomId, open, friendonly, players);
	}

	void RelayConnect() {
		if (lNet.isServer) {
			// The host reopens its room as not friend-only with a player count of 1.
			lNet.ToggleRoom(roomId,true,false,1);
		} else {
			lNet.Connect(roomId);
		}
	}

	void ListReceived(string room) {
		isReconnecting = false;
		if (isPolling) {
			isConnecting = true;
			// An empty result or a denied id makes this side end polling and host a new room at
			// selectedVip; otherwise it joins the offered room. isConnecting stays set until
			// OnConnected.
			if (room==string.Empty || denyList.Contains(room)) {
				isPolling = false;
				roomId = GenerateGuid ();
				lNet.Host(roomId, selectedVip);
			} else {
				roomId = room;
				lNet.Connect(room);
			}
		}
	}

	void LoadLastNotification() {
		isPollingNotification = false;
	}

	public string GenerateUnique() {
		// Keeps the last 12 of the 32 hex digits and uppercases them, then replaces every 'F' with
		// one random letter and every 'B' with another; the int Random.Range(65,90) excludes 90,
		// so the letters run from 'A' to 'Y'.
		return System.Guid.NewGuid().ToString("N").Substring(20).ToUpper().Replace('F',(char)UnityEngine.Random.Range(65,90)).Replace('B',(char)UnityEngine.Random.Range(65,90));
	}

	public string GenerateGuid() {
		// Uses the same scheme as GenerateUnique but keeps the last 14 hex digits after a "SOC"
		// prefix, which gives a 17-character room id.
		return "SOC"+System.Guid.NewGuid().ToString("N").Substring(18).ToUpper().Replace('F',(char)UnityEngine.Random.Range(65,90)).Replace('B',(char)UnityEngine.Random.Range(65,90));
	}
}
