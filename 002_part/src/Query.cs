/*
 * Sends gateway.php HTTP requests as coroutines and hands each response to a caller's callback.
 * Each public call takes the next workId as its key, starts a coroutine that carries it, then
 * stores the callback under that key. The coroutine waits for the WWW request, looks up the
 * callback, calls it and removes the entry. Init must run before any call, since it creates the
 * callback tables. ChangeEntity and ChangeEntityTri send updates that take no callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class Query : MonoBehaviour {

	Game mGame;
	int workId = 0;
	/// <summary>
	/// singleMethods and jsonMethods hold one-string callbacks keyed by workId, and workMethods
	/// holds two-string callbacks for Access and AccessForAll; one counter feeds all three, so a
	/// key is not reused while requests are pending.
	/// </summary>
	Dictionary<string,Action<string>> singleMethods;
	Dictionary<string,Action<string>> jsonMethods;
	Dictionary<string,Action<string,string>> workMethods;

	public void Init() {
		mGame = Game.instance;
		singleMethods = new Dictionary<string,Action<string>>();
		jsonMethods = new Dictionary<string,Action<string>>();
		workMethods = new Dictionary<string,Action<string,string>>();
	}

	void Update() {
	}

	public void QSingle(string groupMethod, string nameVal, Action<string> apply ) {
		StartCoroutine("QSingleWeb", new string[]{workId.ToString(),groupMethod,nameVal});
		// Adding after StartCoroutine still works because the coroutine runs only up to its yield
		// on the request before returning here, so the callback is stored before the response is
		// looked up.
		singleMethods.Add (workId.ToString(), apply);
		workId++;
	}
	IEnumerator QSingleWeb(string[] changes) {
		string urlPiece = string.Empty;
		urlPiece = changes[1];
		string fullURL = "http://" + Game.domain + "/gateway.php?"+urlPiece+"&"+changes[2];
		WWW url = new WWW(fullURL);
		yield return url;
		Action<string> apply;
		// A missing callback is skipped and the entry is removed either way; the raw response text
		// is passed without parsing, just as in QJsonWeb.
		if (singleMethods.TryGetValue(changes[0], out apply)) {
			apply(url.text);
		}
		singleMethods.Remove(changes[0]);
	}

	public void QJson(string groupMethod, string nameVal, Action<string> apply ) {
		StartCoroutine("QJsonWeb", new string[]{workId.ToString(),groupMethod,nameVal});
		jsonMethods.Add (workId.ToString(), apply);
		workId++;
	}
	IEnumerator QJsonWeb(string[] changes) {
		string urlPiece = string.Empty;
		urlPiece = changes[1];
		string fullURL = "http://" + Game.domain + "/gateway.php?"+urlPiece+"&"+changes[2];
		WWW url = new WWW(fullURL);
		yield return url;
		Action<string> apply;
		if (jsonMethods.TryGetValue(changes[0], out apply)) {
			apply(url.text);
		}
		jsonMethods.Remove(changes[0]);
	}

	public void Access(string table, string field1, string field2, Action<string,string> apply) {
		StartCoroutine("AccessWeb", new string[]{workId.ToString(),table,field1,field2});
		workMethods.Add (workId.ToString(), apply);
		workId++;
	}
	IEnumerator AccessWeb(string[] changes) {
		string urlPiece = string.Empty;
		if (mGame.mFB.isGuest) {
			urlPiece = "Access";
		} else {
			urlPiece = "AccessFB";
		}
		// Guests and Facebook users use different access methods; val1 and val2 name the fields
		// the server should return.
		string fullURL = "http://" + Game.domain + "/gateway.php?access="+urlPiece+"&table="+changes[1]+"&fbid="+mGame.mFB.ID+"&val1="+changes[2]+"&val2="+changes[3];
		WWW url = new WWW(fullURL);
		yield return url;
		IDictionary dict = Json.Deserialize(url.text) as IDictionary;
		Action<string,string> apply;
		// The callback runs only when the reply parses as a JSON object that holds both fields,
		// and it gets their values as strings in field1, field2 order.
		if (dict != null && dict[changes[2]] != null && dict[changes[3]] != null && workMethods.TryGetValue(changes[0], out apply)) {
			apply(dict[changes[2]].ToString(),dict[changes[3]].ToString());
		}
		workMethods.Remove(changes[0]);
	}

	public void AccessForAll(string table, string field1, string field2, Action<string,string> apply) {
		StartCoroutine("AccessForAllWeb", new string[]{workId.ToString(),table,field1,field2});
		workMethods.Add (workId.ToString(), apply);
		workId++;
	}
	IEnumerator AccessForAllWeb(string[] changes) {
		// Unlike AccessWeb, this always uses the guest method with an empty fbid.
		string fullURL = "http://" + Game.domain + "/gateway.php?access=Access"+"&table="+changes[1]+"&fbid="+""+"&val1="+changes[2]+"&val2="+changes[3];
		WWW url = new WWW(fullURL);
		yield return url;
		IDictionary dict = Json.Deserialize(url.text) as IDictionary;
		Action<string,string> apply;
		if (dict != null && dict[changes[2]] != null && dict[changes[3]] != null && workMethods.TryGetValue(changes[0], out apply)) {
			apply(dict[changes[2]].ToString(),dict[changes[3]].ToString());
		}
		workMethods.Remove(changes[0]);
	}

	public void ChangeEntity(string table, string field1, string field2, string val1, string val2) {
		StartCoroutine("ChangeEntityWeb", new string[]{table,field1,field2,val1,val2});
	}

	public void ChangeEntityTri(string table, string field1, string field2, string field3, string val1, string val2, string val3) {
		StartCoroutine("ChangeEntityWeb", new string[]{table,field1,field2,field3,val1,val2,val3});
	}
	IEnumerator ChangeEntityWeb(string[] changes) {
		string urlPiece = string.Empty;
		if (mGame.mFB.isGuest) {
			urlPiece = "Change";
		} else {
			urlPiece = "ChangeFB";
		}
		string fullURL = "http://" + Game.domain + "/gateway.php?modify="+urlPiece+"&table="+changes[0]+"&fbid="+mGame.mFB.ID+"&var1="+changes[1]+"&var2="+changes[2]+"&val1="+changes[3]+"&val2="+changes[4];
		// ChangeEntity sends five items and ChangeEntityTri sends seven, so a length of 6 or more
		// selects the three-field URL; the reply is not read.
		if (changes.Length>=6) fullURL = "http://" + Game.domain + "/gateway.php?modify="+urlPiece+"&table="+changes[0]+"&fbid="+mGame.mFB.ID+"&var1="+changes[1]+"&var2="+changes[2]+"&var3="+changes[3]+"&val1="+changes[4]+"&val2="+changes[5]+"&val3="+changes[6];
		WWW url = new WWW(fullURL);
		yield return url;
	}
}
