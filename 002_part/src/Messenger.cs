/*
 * Drives one shared message panel, mGame.mInterfaces[9], either as a two-button confirm prompt or
 * as a one-button notice. The Open and OpenInfo variants set the text, store the OK and reject
 * callbacks and lay out the buttons. Update polls for clicks while the panel is active, closes it
 * and then runs the stored callback. Init must run first, because every other method reads mGame
 * or the cached controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Messenger : MonoBehaviour 
{
	/// <summary>
	/// True only while a two-button Open prompt is showing; OpenInfo does not set it, and Close
	/// clears it.
	/// </summary>
	public bool isPrompt = false;
	/// <summary>
	/// Set only by the cancel-only OpenInfo, so Cancel runs rejectCall to restore the button layout
	/// only after that variant.
	/// </summary>
	bool isCancel = false;

	Game mGame;

	System.Action methodCall;
	System.Action rejectCall;

	Text msgTxt;
	OTAnimatingSprite OKButton;
	OTAnimatingSprite CancelButton;

	public void Init()
	{
		mGame = Game.instance;

		msgTxt = mGame.mInterfaces[9].transform.FindChild("Canvas").FindChild("MessageText").GetComponent<Text>();
		OKButton = mGame.mInterfaces[9].transform.FindChild("MessageOkButton").GetComponent<OTAnimatingSprite>();
		CancelButton = mGame.mInterfaces[9].transform.FindChild("MessageRejectButton").GetComponent<OTAnimatingSprite>();
	}

	void Update()
	{
		if(mGame.mInterfaces[9].activeSelf)
		{
			if(GInput.ForceClicked("MessageOkButton", true) == true)
			{
				// Closing before the callback lets the callback open a new message without having
				// it hidden straight away.
				Close();
				methodCall();
			}

			if(GInput.ForceClicked("MessageRejectButton", true) == true)
			{
				Close();

				if(rejectCall != null)
					rejectCall();
			}
		}
	}

	public void Open(string message, System.Action act)
	{	
		isPrompt = true;

		GInput.topClearance = true;
		mGame.isFingerLifted = true;
		mGame.mInterfaces[9].SetActive(true);

		msgTxt.text = message;
		methodCall = act;
		rejectCall = null;

		OKButton.size = new Vector2(240.0f, 112.0f);
		CancelButton.size = new Vector2(240.0f, 112.0f);
		// Cancel's position is not set here, so the two-button layout relies on the cancel-only
		// OpenInfo's rejectCall having moved it back to 145.
		OKButton.position = new Vector2(-145.0f, -110.0f);

		CancelButton.Activate();
	}

	public void Open(string message, System.Action act, System.Action rej)
	{	
		isPrompt = true;

		GInput.topClearance = true;
		mGame.isFingerLifted = true;
		mGame.mInterfaces[9].SetActive(true);

		msgTxt.text = message;
		methodCall = act;
		rejectCall = rej;

		OKButton.size = new Vector2(240.0f, 112.0f);
		CancelButton.size = new Vector2(240.0f, 112.0f);
		OKButton.position = new Vector2(-145.0f, -110.0f);

		CancelButton.Activate();
	}

	public void OpenInfo(string message)
	{
		GInput.topClearance = true;
		mGame.isFingerLifted = true;
		mGame.mInterfaces[9].SetActive(true);

		msgTxt.text = message;
		methodCall = () => {};

		OKButton.size = new Vector2(240.0f, 112.0f);
		OKButton.position = new Vector2(0.0f, -110.0f);

		CancelButton.Deactivate();
	}

	public void OpenInfo(string message, bool cancel)
	{
		// With cancel false, nothing opens and no state changes.
		if(cancel == false)
			return;

		GInput.topClearance = true;
		mGame.isFingerLifted = true;
		mGame.mInterfaces[9].SetActive(true);

		msgTxt.text = message;
		methodCall = () => {};

		// Undoes this variant's layout by re-showing OK and moving Cancel back to the right, so
		// the next Open starts with both buttons in place.
		rejectCall = () => 
		{ 
			OKButton.Activate();
			CancelButton.position = new Vector2(145.0f, -110.0f);
		};

		isCancel = true;

		CancelButton.size = new Vector2(240.0f, 112.0f);
		CancelButton.position = new Vector2(0.0f, -110.0f);

		CancelButton.Activate();
		OKButton.Deactivate();
	}

	public void OpenInfo(string message, System.Action act)
	{
		GInput.topClearance = true;
		mGame.isFingerLifted = true;
		mGame.mInterfaces[9].SetActive(true);

		msgTxt.text = message;
		methodCall = act;

		OKButton.size = new Vector2(240.0f, 112.0f);
		OKButton.position = new Vector2(0.0f, -110.0f);

		CancelButton.Deactivate();
	}

	public void Cancel()
	{
		if(isCancel == true && rejectCall != null)
			rejectCall();

		isCancel = false;

		Close();
	}

	void Close()
	{
		isPrompt = false;
		isCancel = false;

		GInput.topClearance = false;
		mGame.mInterfaces[9].SetActive(false);
	}

	void ClearClearance()
	{
		GInput.isClearance = false;
		GInput.topClearance = false;
	}
}
