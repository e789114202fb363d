using UnityEngine;
using System.Collections;

/// <summary>
/// The login state: the Facebook user that the sign-in service answers with, or a guest with an id
/// of this device.
/// </summary>
public class FBLogin {

	public int Gender;
	public bool isGuest;
	public string ID;
	public string Name;
	public bool isOffline;
	public bool isInitiating;

	public void LogIn () {
		isInitiating = true;
		IDictionary user = Facebook.SignIn.LogIn ();
		isGuest = user == null;
		if (isGuest) {
			if (PlayerPrefs.GetInt ("UserID") == 0) {
				PlayerPrefs.SetInt ("UserID", Random.Range (100000, 1000000));
			}
			ID = PlayerPrefs.GetInt ("UserID").ToString ();
			Name = "Guest " + ID;
			Gender = 0;
		} else {
			ID = user["id"].ToString ();
			Name = user["name"].ToString ();
			Gender = int.Parse (user["gender"].ToString ());
		}
		isOffline = false;
		isInitiating = false;
	}

	/// <summary>
	/// Closes the profile editor before a game; this build has no editor open at that point.
	/// </summary>
	public void CloseEdit () {
	}

	public void LogOfftoOn () {
		LogIn ();
	}
}
