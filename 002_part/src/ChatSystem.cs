/*
 * Runs two chat displays. One is a scrollable log of text bubbles, added through the AddBubble RPC
 * and taken from the on-screen keyboard. The other is short emoji messages that pop up in each
 * player's area through AddChat. Update reads the scroll offset of chatContent. Pulling it below
 * -8 shows the full history with a darkening overlay, and scrolling back hides it again. A
 * countdown in hideTimer slides the newest bubble away after a short while. Emoji messages are
 * animated through the shared Animate component and destroyed when their animation chain ends.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class ChatSystem : MonoBehaviour
{
	private Game mGame;

	private Animate mAnimate;

	/// <summary>
	/// chatHeight and lastHeight grow with each bubble. ClearBubble resets them to these starting
	/// values of 300 and 100.
	/// </summary>
	private float chatHeight = 300f;

	private float lastHeight = 100f;

	private GameObject chatBubbleObj;

	private OTSprite chatSmog;

	private GameObject chatElement;

	private GameObject currentBubble;

	private GameObject lastBubble;

	private Tweener chatTween;

	private RectTransform chatContent;

	private Transform chatInner;

	private Vector3 chatOrigin;

	/// <summary>
	/// A value of exactly 1 marks the countdown as stopped; any other value ticks down each frame.
	/// </summary>
	private float hideTimer;

	private float lasthideTimer;

	private GameObject chatObj;

	private OTAnimatingSprite[] malesprites;

	private OTAnimatingSprite[] femalesprites;

	private GameObject[] playerBoxes;

	private GameObject[] lastEmoji;

	private int chatID;

	private List<GameObject> chatList = new List<GameObject>();

	private TouchScreenKeyboard chatKeyboard;

	/// <summary>
	/// Per-player flag, indexed by player id minus 1. It is set while that player's emoji message
	/// is shown.
	/// </summary>
	private bool[] hasChat = new bool[4];

	private float emoDuration = 0.65f;

	private void Start()
	{
		this.mGame = Game.instance;
		this.mAnimate = this.mGame.GetComponent<Animate>();
		this.chatObj = (GameObject)Resources.Load("PMsgG");
		this.chatContent = GameObject.Find("Centre/ChatBubbleIntf/ChatCanvas/ChatScroll/ChatContent").GetComponent<RectTransform>();
		this.chatInner = GameObject.Find("Centre/ChatBubbleIntf/ChatCanvas/ChatScroll/ChatContent/ChatInner").transform;
		this.chatElement = GameObject.Find("Centre/ChatBubbleIntf/ChatCanvas/ChatTree");
		this.chatSmog = GameObject.Find("Centre/ChatBubbleIntf/ChatCanvas/ChatSmog").GetComponent<OTSprite>();
		this.chatSmog.alpha = 0f;
		// Parks the chat panel 50 units in from the left view edge and 700 units toward the
		// camera, then hides it until the history is opened.
		this.chatElement.transform.position = new Vector3(OT.view.worldRect.xMin + 50f, 0f, 0f);
		this.chatElement.transform.Translate(0f, 0f, -700f);
		this.chatElement.SetActive(false);
		this.chatBubbleObj = (GameObject)Resources.Load("UI/ChatObject");
		this.playerBoxes = new GameObject[4];
		this.lastEmoji = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			this.playerBoxes[i] = GameObject.Find("P" + (i + 1) + "Area");
			this.hasChat[i] = false;
		}
		this.malesprites = new OTAnimatingSprite[18];
		this.femalesprites = new OTAnimatingSprite[18];
		// Loads each emoji prefab by capitalising its name, e.g. "happy" gives "Frames/Happy", and
		// the female variant adds "F" to give "Frames/HappyF".
		for (int i = 0; i < 18; i++)
		{
			string text = string.Empty;
			if (i == 0)
			{
				text = "happy";
			}
			else if (i == 1)
			{
				text = "love";
			}
			else if (i == 2)
			{
				text = "sob";
			}
			else if (i == 3)
			{
				text = "angry";
			}
			else if (i == 4)
			{
				text = "shock";
			}
			else if (i == 5)
			{
				text = "speechl";
			}
			else if (i == 6)
			{
				text = "panic";
			}
			else if (i == 7)
			{
				text = "smirk";
			}
			else if (i == 8)
			{
				text = "dizzy";
			}
			else if (i == 9)
			{
				text = "flirt";
			}
			else if (i == 10)
			{
				text = "frustrated";
			}
			else if (i == 11)
			{
				text = "hello";
			}
			else if (i == 12)
			{
				text = "money";
			}
			else if (i == 13)
			{
				text = "pensive";
			}
			else if (i == 14)
			{
				text = "showoff";
			}
			else if (i == 15)
			{
				text = "slow";
			}
			else if (i == 16)
			{
				text = "tongue";
			}
			else if (i == 17)
			{
				text = "victory";
			}
			// Slots 15 and 16 get no sprites and stay null, which is why AddChat turns those ids
			// away.
			if (i == 15 || i == 16)
			{
				continue;
			}
			this.malesprites[i] = ((GameObject)Resources.Load("Frames/" + (char.ToUpper(text[0])) + text.Substring(1))).GetComponent<OTAnimatingSprite>();
			this.femalesprites[i] = ((GameObject)Resources.Load("Frames/" + (char.ToUpper(text[0])) + text.Substring(1) + "F")).GetComponent<OTAnimatingSprite>();
		}
	}

	public void ClearAll()
	{
		for (int i = 0; i < this.chatList.Count; i++)
		{
			OT.DestroyObject(this.chatList[i]);
		}
		this.chatList.Clear();
		this.hasChat = new bool[4];
	}

	private void Update()
	{
		if (GInput.Clicked("ChatOpen"))
		{
			this.chatKeyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
		}
		// A non-blank entry that was not cancelled goes to every client as an AddBubble RPC tagged
		// with the sender's id.
		if (this.chatKeyboard != null && this.chatKeyboard.done)
		{
			if (!this.chatKeyboard.wasCanceled && this.chatKeyboard.text.Trim() != string.Empty)
			{
				this.mGame.lNet.RPC("AddBubble", Light.Mode.All, this.mGame.mId, this.chatKeyboard.text);
			}
			this.chatKeyboard = null;
		}
		// Any value other than 1 ticks down. AddBubble sets 1.9, so the newest bubble hides about
		// 1.9 s after it arrives.
		if (this.hideTimer != 1f)
		{
			this.hideTimer -= Time.deltaTime;
		}
		// The newest bubble is only slid away while the history is not pulled open, i.e. while the
		// offset is above -8. The timer goes back to 1 so this runs once.
		if (this.hideTimer < 0f && this.currentBubble != null && this.chatContent.anchoredPosition.y > -8f)
		{
			this.hideTimer = 1f;
			GameObject obj = this.currentBubble;
			// Lifts the bubble 12 units over 0.28 s, then drops it 20 units. The inner container
			// is hidden only if the history is still closed at that point.
			this.chatTween = this.currentBubble.transform.DOMoveY(this.currentBubble.transform.position.y + 12f, 0.28f, false).SetEase(Ease.OutCubic).OnComplete(delegate()
			{
				obj.transform.Translate(0f, -20f, 0f);
				if (this.chatContent.anchoredPosition.y > -8f)
				{
					this.chatInner.gameObject.SetActive(false);
				}
			});
		}
		if (GInput.ForceClicked("ChatClose", false))
		{
			DOTween.To(() => this.chatContent.anchoredPosition, delegate(Vector2 x)
			{
				this.chatContent.anchoredPosition = x;
			}, new Vector2(0f, 0f), 0.5f + this.chatContent.anchoredPosition.y / 100000f);
		}
		if (GInput.ForceClicked("ChatDelete", false))
		{
			float ss = this.chatContent.anchoredPosition.y / 100000f;
			DOTween.To(() => this.chatContent.anchoredPosition, delegate(Vector2 x)
			{
				this.chatContent.anchoredPosition = x;
			}, new Vector2(0f, 0f), 0.5f + ss);
			// Clearing waits 0.15 s longer than the scroll-back tween, so the bubbles are
			// destroyed after the view has returned.
			base.Invoke("ClearBubble", 0.65f + ss);
		}
		if (this.lastBubble != null)
		{
			if (this.chatContent.anchoredPosition.y < -8f)
			{
				// Overlay alpha grows by 1/50 per unit past -8 and is capped at 0.7. An offset of
				// -33 gives 0.5; an offset of -50 would give 0.84, so it is capped to 0.7.
				this.chatSmog.alpha = -((this.chatContent.anchoredPosition.y + 8f) / 50f);
				if (this.chatSmog.alpha > 0.7f)
				{
					this.chatSmog.alpha = 0.7f;
				}
				// When the history opens, any hide tween is cancelled and the countdown is frozen
				// at 1. Its old value is saved so closing the history can restore it.
				if (this.lastBubble != null && !this.lastBubble.gameObject.activeSelf)
				{
					this.chatTween.Kill(false);
					this.chatInner.gameObject.SetActive(true);
					this.lasthideTimer = this.hideTimer;
					this.hideTimer = 1f;
					GInput.isClearance = true;
					this.chatElement.SetActive(true);
					this.lastBubble.gameObject.SetActive(true);
					return;
				}
			}
			else if (this.chatContent.anchoredPosition.y > -8f && this.lastBubble.gameObject.activeSelf)
			{
				// On close, the saved countdown is restored unless the timer currently holds 2.
				if (this.hideTimer != 2f)
				{
					this.hideTimer = this.lasthideTimer;
				}
				GInput.isClearance = false;
				this.chatSmog.alpha = 0f;
				this.lastBubble.gameObject.SetActive(false);
				this.chatElement.SetActive(false);
				this.chatInner.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the log to its empty layout and destroys every bubble under chatInner.
	/// </summary>
	private void ClearBubble()
	{
		this.lastHeight = 100f;
		this.chatHeight = 300f;
		this.chatContent.sizeDelta = new Vector2(0f, 300f);
		this.chatContent.anchoredPosition = new Vector2(0f, 0f);
		this.chatInner.localPosition = new Vector2(0f, 150f);
		for (int i = 0; i < this.chatInner.childCount; i++)
		{
			OT.DestroyObject(this.chatInner.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Reached through the network RPC sent from Update on every client. id 0 is a system line; ids
	/// 1 to 4 are players.
	/// </summary>
	[LGT]
	public void AddBubble(int id, string message)
	{
		this.chatTween.Kill(false);
		this.hideTimer = 1.9f;
		// The first player message of a session is preceded by a system "New Session" bubble,
		// added recursively with id 0.
		if (this.lastBubble == null && id != 0)
		{
			this.AddBubble(0, "New Session");
		}
		this.chatInner.gameObject.SetActive(true);
		GameObject bubble = UnityEngine.Object.Instantiate<GameObject>(this.chatBubbleObj);
		// Only the newest bubble stays visible in the compact view. The previous newest becomes
		// lastBubble and stops taking input.
		if (this.currentBubble != null)
		{
			this.currentBubble.transform.gameObject.SetActive(false);
			if (this.lastBubble != null)
			{
				this.lastBubble.transform.gameObject.SetActive(true);
			}
			this.lastBubble = this.currentBubble;
			this.lastBubble.transform.GetChild(2).GetComponent<OTSprite>().registerInput = false;
		}
		this.currentBubble = bubble;
		// Each bubble adds 50 to the content height and pushes the inner list up 46.9. The next
		// bubble is placed 45 lower.
		this.chatHeight += 50f;
		this.chatInner.Translate(0f, 46.9f, 0f);
		this.chatContent.sizeDelta = new Vector2(0f, this.chatHeight);
		bubble.transform.parent = this.chatInner;
		bubble.transform.localScale = new Vector3(40f, 40f, 1f);
		float xMax = OT.view.worldRect.xMax * 2f;
		if (id != 0)
		{
			// Player bubbles start under that player's area; id - 1 picks the box.
			bubble.transform.position = new Vector3(this.playerBoxes[id - 1].transform.position.x, 0f, 0f);
		}
		bubble.transform.localPosition = new Vector3(bubble.transform.localPosition.x, -this.lastHeight, -5f);
		this.lastHeight += 45f;
		bubble.transform.Translate(-120f, -210f, 0f);
		OTSprite background = bubble.transform.GetChild(2).GetComponent<OTSprite>();
		background.registerInput = true;
		background.onInput = delegate(OTObject s)
		{
		};
		OTSprite tail = bubble.transform.GetChild(3).GetComponent<OTSprite>();
		TextMesh label = bubble.transform.GetChild(0).GetComponent<TextMesh>();
		label.text = message;
		background.worldSize = new Vector2(label.GetComponent<Renderer>().bounds.size.x, background.worldSize.y);
		tail.position = new Vector2(background.size.x + 0.125f, 0f);
		if (id == 0)
		{
			label.color = new Color32(0, 0, 0, 120);
		}
		if (id == 1)
		{
			label.color = new Color32(240, 87, 92, 255);
		}
		if (id == 2)
		{
			// For players 2 to 4, a bubble that would run past twice the view's right edge is
			// pulled left. For example, with a limit of 1600 and a width of 900, player 3 gets 900
			// + 750 = 1650 > 1600, so x becomes 1600 − 1600 = 0.
			if (background.worldSize.x + 480f > xMax)
			{
				bubble.transform.position = new Vector3(xMax - (background.worldSize.x + 700f), bubble.transform.position.y, bubble.transform.position.z);
			}
			label.color = new Color32(251, 148, 57, 255);
		}
		if (id == 3)
		{
			if (background.worldSize.x + 750f > xMax)
			{
				bubble.transform.position = new Vector3(xMax - (background.worldSize.x + 700f), bubble.transform.position.y, bubble.transform.position.z);
			}
			label.color = new Color32(157, 196, 99, 255);
		}
		if (id == 4)
		{
			if (background.worldSize.x + 1040f > xMax)
			{
				bubble.transform.position = new Vector3(xMax - (background.worldSize.x + 700f), bubble.transform.position.y, bubble.transform.position.z);
			}
			label.color = new Color32(0, 193, 227, 255);
		}
		this.chatOrigin = bubble.transform.position;
	}

	/// <summary>
	/// playerID is 1 to 4 and indexes the per-player arrays at playerID - 1. emoID must be 0 to 17
	/// and neither 15 nor 16.
	/// </summary>
	public void AddChat(int playerID, int emoID, string message, int gender = 0)
	{
		if (emoID >= 18 || emoID == 15 || emoID == 16)
		{
			return;
		}
		// A player has at most one emoji message at a time; a new one destroys the previous one
		// first.
		if (this.lastEmoji[playerID - 1] != null)
		{
			UnityEngine.Object.Destroy(this.lastEmoji[playerID - 1]);
			this.chatList.Remove(this.lastEmoji[playerID - 1]);
		}
		this.hasChat[playerID - 1] = true;
		GameObject newChat = UnityEngine.Object.Instantiate<GameObject>(this.chatObj);
		newChat.transform.parent = this.playerBoxes[playerID - 1].transform;
		newChat.transform.localPosition = new Vector2(0f, 0f);
		newChat.name = this.chatObj.name + this.chatID;
		OTAnimatingSprite emoji;
		// gender 0 uses the local player's stored gender, 1 forces the male set, and any other
		// value uses the female set.
		if (gender == 0)
		{
			emoji = UnityEngine.Object.Instantiate<OTAnimatingSprite>((this.mGame.mFB.Gender == 0) ? this.malesprites[emoID] : this.femalesprites[emoID]);
		}
		else if (gender == 1)
		{
			emoji = UnityEngine.Object.Instantiate<OTAnimatingSprite>(this.malesprites[emoID]);
		}
		else
		{
			emoji = UnityEngine.Object.Instantiate<OTAnimatingSprite>(this.femalesprites[emoID]);
		}
		emoji.transform.parent = newChat.transform;
		newChat.transform.GetChild(0).name = "Msg" + this.chatID;
		newChat.transform.GetChild(0).GetComponent<TextMesh>().text = message;
		this.chatList.Add(newChat);
		this.lastEmoji[playerID - 1] = newChat;
		this.mAnimate.SetObjAttr(this.chatObj.name + this.chatID, 1, Ease.OutElastic);
		this.mAnimate.AddAtStart(-40f, -60f, 0.85f);
		// The name is captured now because chatID moves on before the completion callbacks run.
		string chName = this.chatObj.name + this.chatID;
		this.mAnimate.OnComplete(delegate()
		{
			this.mAnimate.SetObjAttr(chName, 1, 0);
			this.mAnimate.Add(-80f, 1f);
			this.mAnimate.SetDelay(this.emoDuration);
			this.mAnimate.SetAttr(newChat.transform.GetChild(1).name, 2, 0);
			this.mAnimate.Add(0f, 0.5f);
			this.mAnimate.SetDelay(this.emoDuration);
			this.mAnimate.OnComplete(delegate()
			{
				// The last callback clears the player's flag and destroys the message.
				this.hasChat[playerID - 1] = false;
				UnityEngine.Object.Destroy(newChat);
				this.chatList.Remove(newChat);
			});
		});
		this.chatID++;
		// Wraps to 0 so generated names keep at most five digits.
		if (this.chatID >= 99999)
		{
			this.chatID = 0;
		}
	}
}
