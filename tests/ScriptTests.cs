/*
 * Tests drive the scripts around Game through the Harness engine, which steps frames, clicks,
 * types and drags by object name. Each test begins with Engine.Reset or Start, builds the objects
 * it needs, advances time with Engine.Frame or Frames, and checks transforms, texts and flags.
 * GInput keeps static flags (isClearance, topClearance) that later tests depend on, so the input
 * test sets them itself and turns isClearance off again when it ends.
 */
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// The scripts beside Game: input gating, language, the message panel, chat, tweens and drags.
/// </summary>
public class ScriptTests
{
	/// <summary>
	/// One click on "Button" is consumed by the first matching Clicked, and topClearance and
	/// isClearance each block it in turn.
	/// </summary>
	[Fact]
	public void GInputLetsOneClickThroughAndHoldsOffTheRest()
	{
		Engine.Reset();
		// Both static flags are set explicitly because they hold whatever an earlier test left in
		// them.
		GInput.isClearance = false;
		GInput.topClearance = false;
		new GameObject("Button");
		Assert.True(Engine.Click("Button"));
		Assert.False(GInput.Clicked("Other"));
		Assert.True(GInput.Clicked("Button"));
		// The click was consumed by the previous query, so asking again fails.
		Assert.False(GInput.Clicked("Button"));
		Assert.False(GInput.ForceClicked("Button"));
		GInput.Clear();
		GInput.Clear();
		GInput.topClearance = true;
		Assert.False(GInput.Clicked("Button"));
		Assert.False(GInput.ForceClicked("Button"));
		// With topClearance on, only ForceClicked with true as its second argument still sees the
		// click.
		Assert.True(GInput.ForceClicked("Button", true));
		GInput.Clear();
		GInput.Clear();
		GInput.topClearance = false;
		GInput.isClearance = true;
		Assert.True(GInput.isClear());
		Assert.False(GInput.Clicked("Button"));
		// Turned off so later tests do not start with every Clicked blocked.
		GInput.isClearance = false;
	}

	[Fact]
	public void LinguisticTranslatesByTheDeviceLanguage()
	{
		Engine.Reset();
		// The culture is swapped for one frame so Linguistic reads "id-ID" while it starts, then
		// restored for other tests.
		CultureInfo machine = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("id-ID");
		Linguistic lang = new GameObject("Lang").AddComponent<Linguistic>();
		Engine.Frame(0.05f);
		CultureInfo.CurrentCulture = machine;
		Assert.Equal("ind", lang.langStr);
		Assert.Equal("Anda telah menerima", lang.getDialog("You've earned"));
		// Text with no translation comes back unchanged.
		Assert.Equal("Not a dialog", lang.getDialog("Not a dialog"));
		lang.langStr = "msa";
		Assert.Equal("Anda telah dapat", lang.getDialog("You've earned"));
		// Under "msa" this message has no entry, so the English text is returned.
		Assert.Equal("Login unsuccessful. Please check your internet connection. Retry?", lang.getDialog("Login unsuccessful. Please check your internet connection. Retry?"));
		lang.langStr = "eng";
		Assert.Equal("You've earned", lang.getDialog("You've earned"));
	}

	[Fact]
	public void MessengerButtonsRunTheirCallbacks()
	{
		Game game = Start();
		// The message panel's buttons are looked up under this transform.
		Transform panel = game.mInterfaces[9].transform;
		string said = null;
		game.mMessenger.Open("Sure?", () => said = "ok", () => said = "no");
		Assert.Equal("Sure?", Message(game));
		Click("MessageRejectButton");
		Assert.Equal("no", said);
		// Reject runs the second callback, closes the panel and leaves topClearance false.
		Assert.Null(Message(game));
		Assert.False(GInput.topClearance);
		game.mMessenger.Open("Again?", () => said = "again");
		Click("MessageOkButton");
		Assert.Equal("again", said);
		game.mMessenger.OpenInfo("Note", () => said = "noted");
		// OpenInfo with a callback hides the reject button.
		Assert.False(panel.Find("MessageRejectButton").gameObject.activeSelf);
		Click("MessageOkButton");
		Assert.Equal("noted", said);
		game.mMessenger.OpenInfo("Ignored", false);
		Assert.Null(Message(game));
		game.mMessenger.OpenInfo("Wait", true);
		// OpenInfo with true hides the ok button, and Cancel shows it again, moves reject to x 145
		// and closes the panel.
		Assert.False(panel.Find("MessageOkButton").gameObject.activeSelf);
		game.mMessenger.Cancel();
		Assert.True(panel.Find("MessageOkButton").gameObject.activeSelf);
		Assert.Equal(145f, panel.Find("MessageRejectButton").position.x);
		Assert.Null(Message(game));
	}

	[Fact]
	public void ChatShowsBubblesHistoryAndEmoji()
	{
		Game game = Start();
		game.NewGame();
		game.mId = 1;
		Click("ChatOpen");
		Assert.True(Engine.Type("hello"));
		Frames(0.1f);
		Assert.True(Shows("hello"));
		Click("ChatOpen");
		// Typing with true leaves the text unsent, so no bubble shows it.
		Assert.True(Engine.Type("not sent", true));
		Frames(0.1f);
		Assert.False(Shows("not sent"));
		RectTransform content = GameObject.Find("ChatContent").GetComponent<RectTransform>();
		Transform inner = GameObject.Find("ChatInner").transform;
		content.anchoredPosition = new Vector2(0f, -40f);
		Frames(0.1f);
		// Scrolling the chat content sets isClearance; closing the chat clears it and scrolls back
		// to 0.
		Assert.True(GInput.isClearance);
		Click("ChatClose");
		Frames(1f);
		Assert.False(GInput.isClearance);
		Assert.Equal(0f, content.anchoredPosition.y, 3);
		Assert.Equal(2, inner.childCount);
		content.anchoredPosition = new Vector2(0f, -40f);
		Frames(0.1f);
		Click("ChatDelete");
		Frames(1f);
		// ChatDelete empties the history that held two children before.
		Assert.Equal(0, inner.childCount);

		// The bubble path uses the player and index arguments: player 2 and index 0 give
		// P2Area/PMsgG0/Msg0, and the bubble is gone after 4 seconds.
		game.lNet.RPC("SendChat", Light.Mode.Self, 2, 0, "hi", 1);
		Assert.Equal("hi", Text("P2Area/PMsgG0/Msg0"));
		Frames(4f);
		Assert.Null(GameObject.Find("PMsgG0"));
		game.lNet.RPC("SendChat", Light.Mode.Self, 3, 15, "none", 1);
		game.lNet.RPC("SendChat", Light.Mode.Self, 3, 1, "love", 2);
		Assert.Equal("love", Text("P3Area/PMsgG1/Msg1"));
		game.GetComponent<ChatSystem>().ClearAll();
		Frames(0.1f);
		Assert.Null(GameObject.Find("PMsgG1"));
		// No errors may be logged anywhere in the chat flow.
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnimateTweensScaleMovesLoopsAndStops()
	{
		Engine.Reset();
		Animate animate = new GameObject("Animator").AddComponent<Animate>();
		GameObject label = new GameObject("Label");
		label.AddComponent<TextMesh>();
		label.transform.localScale = new Vector3(2f, 1f, 1f);
		animate.SetTextAttr("Label", 3, Ease.Linear);
		animate.Add(4f, 1f);
		Frames(1.1f);
		// For attribute 3 on Label, each value shows halved in localScale.y: 4 gives 2, 1 gives
		// 0.5, 3 gives 1.5, 6 gives 3 and 2 gives 1.
		Assert.Equal(2f, label.transform.localScale.y, 3);
		animate.AddAtStart(1f, 3f, 1f);
		Assert.Equal(0.5f, label.transform.localScale.y, 3);
		Frames(1.1f);
		Assert.Equal(1.5f, label.transform.localScale.y, 3);
		animate.SetTextAttr(label.GetComponent<TextMesh>(), 3, Ease.Linear);
		animate.AddS(6f, 1f);
		Frames(1.1f);
		Assert.Equal(3f, label.transform.localScale.y, 3);
		animate.AddAtStartS(2f, 4f, 1f);
		Assert.Equal(1f, label.transform.localScale.y, 3);

		GameObject box = new GameObject("Box");
		bool done = false;
		animate.SetObjAttr("Box", 0, Ease.Linear);
		animate.Add(10f, 1f);
		animate.SetDelay(0.5f);
		animate.OnComplete(() => done = true);
		// The 0.5 second delay holds x at 0 after 0.4 seconds; 1.2 seconds later the tween has
		// ended at 10 and OnComplete has run.
		Frames(0.4f);
		Assert.Equal(0f, box.transform.localPosition.x);
		Frames(1.2f);
		Assert.True(done);
		Assert.Equal(10f, box.transform.localPosition.x, 3);
		animate.SetObjAttr(box, 1, Ease.Linear);
		animate.AddS(4f, 1f);
		animate.SetLoop("BoxLoop", -1, 1);
		Frames(1.5f);
		Assert.Equal(2f, box.transform.localPosition.y, 1);
		// Stopping the loop by name freezes y at its current value.
		animate.Stop("BoxLoop");
		Frames(0.5f);
		Assert.Equal(2f, box.transform.localPosition.y, 1);

		Animate fresh = new GameObject("Fresh").AddComponent<Animate>();
		fresh.SetObjAttr("Box", 3, Ease.Linear);
		fresh.Add(2f, 1f);
		animate.SetTextAttr("Label", 0, Ease.Linear);
		animate.Add(10f, 1f);
		animate.SetObjAttr("Box", 4, Ease.Linear);
		animate.Add(90f, 1f);
		// Stopping "Label" removes its x tween before it moves, while the other tweens are left
		// running.
		animate.Stop("Label");
		Frames(1.1f);
		Assert.Equal(0f, label.transform.localPosition.x);
	}

	[Fact]
	public void AnimateBackupEasesFramesToTheirEnd()
	{
		Engine.Reset();
		AnimateBackup backup = new GameObject("Backup").AddComponent<AnimateBackup>();
		GameObject box = new GameObject("Crate");
		// One frame lets the component start before attributes are set.
		Engine.Frame(0.05f);
		backup.SetObjAttr("Crate", 0, 3);
		// AddAtStart puts the crate at -50 at once; after 3 seconds it lies within 0.5 of 100.
		backup.AddAtStart(-50f, 100f, 5f);
		Assert.Equal(-50f, box.transform.localPosition.x);
		Engine.Frame(0.05f);
		Assert.InRange(box.transform.localPosition.x, -49f, 100f);
		Frames(3f);
		Assert.InRange(box.transform.localPosition.x, 99.5f, 100.5f);
	}

	[Fact]
	public void TweenDemosMoveTheirCubes()
	{
		Engine.Reset();
		Scene.Tweens();
		Transform cubeA = GameObject.Find("CubeA").transform;
		Transform target = GameObject.Find("Target").transform;
		Frames(1.5f);
		// After 1.5 seconds CubeA is at (-1.5, 1.5) and CubeB sits on the same point.
		Assert.Equal(-1.5f, cubeA.position.x, 2);
		Assert.Equal(1.5f, cubeA.position.y, 2);
		Assert.Equal(cubeA.position, GameObject.Find("CubeB").transform.position);
		Assert.Equal(2f, target.position.y, 2);
		Assert.Equal(135f, target.eulerAngles.y, 2);
		Assert.Equal(0.4f, target.localScale.y, 2);
		Assert.Equal(3.75f, target.position.x, 2);
		// Two more seconds move Target to y 1.5 and x 1.75 and return its y scale to 1.
		Frames(2f);
		Assert.Equal(1.5f, target.position.y, 2);
		Assert.Equal(1.75f, target.position.x, 2);
		Assert.Equal(1f, target.localScale.y, 2);
	}

	[Fact]
	public void MenuDragMovesTheMenuPanel()
	{
		Game game = Start();
		Transform panel = game.mInterfaces[13].transform.Find("Lightboard/Woodenboard/MainMenu/MenuPanel");
		Frames(0.1f);
		// Dragging the slider by 50 moves MenuPanel to x 50 and sets menuRelease.
		Assert.True(Engine.Drag("MenuSlider", 50f));
		Assert.Equal(50f, panel.position.x);
		Assert.True(game.menuRelease);
	}
}
