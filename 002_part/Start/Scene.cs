/*
 * Creates the objects the game scripts look up by name and fills the fields they expect. Build
 * wires up the card game and returns its Game hub, while Tweens sets up the tween demo. Both
 * create their objects through Child and Add, which give each new object a name and a parent.
 */
using System;
using SocketIO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the engine would load from the scene: the objects that the scripts find by name,
/// with the fields an editor would have set. Art and prefabs are blank placeholders.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The game's scene; the server's address comes from the setting GAME_SERVER.
	/// </summary>
	public static Game Build()
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		Game.domain = string.IsNullOrEmpty(server) ? "localhost:4567" : server;
		new GameObject("SocketIO").AddComponent<SocketIOComponent>().url = "http://" + Game.domain;

		// Chat tree: Centre holds the bubble interface, whose canvas holds the scroll content, the
		// history with its close and delete sprites, and the smog sprite.
		Transform canvas = Child(Child(new GameObject("Centre").transform, "ChatBubbleIntf"), "ChatCanvas");
		Transform content = Child(Child(canvas, "ChatScroll"), "ChatContent");
		content.gameObject.AddComponent<RectTransform>();
		Child(content, "ChatInner");
		Transform history = Child(canvas, "ChatTree");
		Add<OTSprite>(history, "ChatClose");
		Add<OTSprite>(history, "ChatDelete");
		Add<OTSprite>(canvas, "ChatSmog");

		// One entry per seat, in seat order. Each of P1Area to P4Area gets a sprite, a Name text
		// and a Cards text. These names repeat under every area, so Game reaches them through
		// these arrays by seat number minus one.
		GameObject[] names = new GameObject[4];
		OTSprite[] areas = new OTSprite[4];
		TextMesh[] cards = new TextMesh[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject area = new GameObject("P" + (i + 1) + "Area");
			areas[i] = area.AddComponent<OTSprite>();
			names[i] = Add<TextMesh>(area.transform, "Name").gameObject;
			cards[i] = Add<TextMesh>(area.transform, "Cards");
		}

		// Game picks panels by index, so only the indexes it uses get real names. The others stay
		// Panel2, Panel3 and so on, and the length of 14 is what makes index 13 exist.
		GameObject[] panels = new GameObject[14];
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i] = new GameObject("Panel" + i);
		}
		panels[0].name = "MenuBackdrop";
		panels[1].name = "Table";
		panels[5].name = "FriendLobby";
		panels[6].name = "NoticeBackdrop";
		panels[9].name = "Message";
		panels[13].name = "MainMenuIntf";

		// Game's Update tests clicks by these object names, so Play and Pass must keep them.
		Add<OTSprite>(panels[1].transform, "Play");
		Add<OTSprite>(panels[1].transform, "Pass");
		Add<OTSprite>(panels[1].transform, "ChatOpen");

		OTSprite startGame = Add<OTSprite>(panels[5].transform, "FriendStart");
		Transform invite = Child(panels[5].transform, "FriendInvite");
		Child(Child(Child(invite, "FrInvCanvas"), "FrInvScroll"), "FrInvContent").gameObject.AddComponent<RectTransform>();
		Add<OTAnimatingSprite>(invite, "FrInviteButton");
		Add<OTSprite>(invite, "FrInvClose");
		Transform invites = Child(panels[5].transform, "InviteButtons");

		Add<Text>(Child(panels[9].transform, "Canvas"), "MessageText");
		Add<OTAnimatingSprite>(panels[9].transform, "MessageOkButton");
		Add<OTAnimatingSprite>(panels[9].transform, "MessageRejectButton");

		Transform menu = Child(Child(Child(Child(panels[13].transform, "Lightboard"), "Woodenboard"), "MainMenu"), "MenuPanel");
		OTSprite slider = Add<OTSprite>(panels[13].transform, "MenuSlider");
		slider.gameObject.AddComponent<MenuDrag>();

		// Game is added last, so every component its Awake fetches with GetComponent is already on
		// the object. The two Player children become its hand and its table.
		GameObject game = new GameObject("Game");
		Player hand = Add<Player>(game.transform, "Hand");
		Player table = Add<Player>(game.transform, "TableCards");
		game.AddComponent<LightNet>();
		game.AddComponent<Query>();
		game.AddComponent<Messenger>();
		Linguistic lang = game.AddComponent<Linguistic>();
		game.AddComponent<NetworkManager>();
		game.AddComponent<ImageSystem>();
		game.AddComponent<Friends>();
		game.AddComponent<ChatSystem>();
		game.AddComponent<AISystem>();
		game.AddComponent<Animate>();
		game.AddComponent<AnimateBackup>();
		game.AddComponent<Lineup>();
		Game hub = game.AddComponent<Game>();

		// The menu buttons hang under MenuPanel; Training, which Game's Update clicks by name, is
		// among them.
		lang.autoMatch = Add<OTSprite>(menu, "NewGame");
		lang.withFriends = Add<OTSprite>(menu, "PlayTogether");
		lang.trainingMode = Add<OTSprite>(menu, "Training");
		lang.match = Add<OTSprite>(menu, "Match");
		lang.mainMenu = Add<OTSprite>(menu, "MainMenuButton");
		lang.startGame = startGame;
		lang.inviteRed = Add<OTSprite>(invites, "InviteRed");
		lang.inviteBlue = Add<OTSprite>(invites, "InviteBlue");
		lang.inviteGreen = Add<OTSprite>(invites, "InviteGreen");
		lang.inviteOrange = Add<OTSprite>(invites, "InviteOrange");

		// These fields are set after AddComponent<Game>; Awake reads none of them.
		hub.mInterfaces = panels;
		hub.mSeatNames = names;
		hub.mSeatAreas = areas;
		hub.mSeatCards = cards;
		hub.mHand = hand;
		hub.mTable = table;
		// Every panel starts hidden; Game's ShowMenu turns the menu panels on.
		foreach (GameObject panel in panels)
		{
			panel.SetActive(false);
		}
		return hub;
	}

	/// <summary>
	/// The demo scene of the tween scripts: two cubes for Basics, one target for Sequences.
	/// </summary>
	public static void Tweens()
	{
		// The cubes and the target are root objects with these names, which is what Show looks for
		// when it prints position, turn and scale.
		GameObject demo = new GameObject("Demo");
		Basics basics = demo.AddComponent<Basics>();
		basics.cubeA = new GameObject("CubeA").transform;
		basics.cubeB = new GameObject("CubeB").transform;
		demo.AddComponent<Sequences>().target = new GameObject("Target").transform;
	}

	static Transform Child(Transform parent, string name)
	{
		// Names are not made unique, so the same name can appear under many parents.
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		return child;
	}

	static T Add<T>(Transform parent, string name) where T : Component
	{
		// Returns the added component rather than the object, so callers can store it straight
		// into typed fields.
		return Child(parent, name).gameObject.AddComponent<T>();
	}
}
