/*
 * Builds and runs a friend-invite panel: Start finds the panel's parts under the sixth interface
 * and wires the invite and close buttons. ListFriend turns the "data" list of a dictionary into a
 * stacked row per friend, and clicking a row stores that friend's id in selectedId. The invite
 * button sends selectedId through the network and closes the panel. UserImage later places a
 * loaded picture into a row by its 1-based number, and Clear empties the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Friends : MonoBehaviour 
{
	private Game mGame;
	private string selectedId = string.Empty;
	private GameObject friendList, friendInv, friendSet;
	private OTAnimatingSprite friendButton;
	private List<OTSprite> listProfile = new List<OTSprite>();
	private Transform lastPick;

	void Start()
	{
		mGame = Game.instance.GetComponent<Game>();
		friendList = mGame.mInterfaces[5].transform.Find("FriendInvite/FrInvCanvas/FrInvScroll/FrInvContent").gameObject;
		friendSet = Resources.Load("PlayerSet") as GameObject;
		friendInv = mGame.mInterfaces[5].transform.Find("FriendInvite").gameObject;
		friendButton = mGame.mInterfaces[5].transform.Find("FriendInvite/FrInviteButton").GetComponent<OTAnimatingSprite>();
		friendButton.onInput = FInvite;
		friendInv.transform.Find("FrInvClose").GetComponent<OTSprite>().onInput = delegate(OTObject s) {
			if(s.clicked) {
				// Closing without inviting drops the pending selection so a later invite cannot
				// send it.
				selectedId = string.Empty;
				CloseInvite();
			}
		};
	}

	private void FInvite(OTObject owner) {
		if(owner.clicked) {
			// With no row picked nothing is sent, but the panel still closes.
			if(selectedId != string.Empty) {
				mGame.mNetwork.SendInviteFB(selectedId);
			}
			CloseInvite();
		}
	}

	public void ListFriend(System.Collections.IDictionary dict) {
		List<object> data = new List<object>();
		int count = 0;
		try {
			data = (List<object>)dict["data"];
			if(data.Count > 0) {
				foreach(object o in data) {
					Dictionary<string, object> deo = (Dictionary<string, object>)o;
					GameObject momo = Instantiate(friendSet);
					momo.transform.parent = friendList.transform;
					momo.name = "FSet" + count;
					momo.transform.localPosition = new Vector2(0, 0);
					// Height is set before count grows, so the content always fits the newest row:
					// with count 2 the height is 102*2+65 = 269.
					friendList.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 102 * count + 65);
					// The post-increment makes count 1-based from here on, matching UserImage's
					// id-1 lookup.
					momo.transform.Translate(-120f, -102 * count++, 0f);
					string onSelectId = deo["id"].ToString();
					
					momo.transform.GetChild(4).GetComponent<OTSprite>().onInput = delegate(OTObject s) {
						if(s.clicked) {
							// Only one row shows as picked: the previous one loses its highlight
							// (child 0) and its sprite goes transparent.
							if(lastPick != null) {
								lastPick.GetChild(0).gameObject.SetActive(false);
								lastPick.GetChild(4).GetComponent<OTSprite>().alpha = 0;
							}
							selectedId = onSelectId;
							s.transform.parent.GetChild(0).gameObject.SetActive(true);
							s.GetComponent<OTSprite>().alpha = 1;
							lastPick = s.transform.parent;
						}
					};
					momo.transform.GetChild(1).GetComponent<Text>().text = deo["name"].ToString();
					listProfile.Add(momo.transform.GetChild(3).GetComponent<OTSprite>());
					// count is already incremented, so the first friend is image 1.
					mGame.mImage.SetFriend(deo["id"].ToString(), count, "https://graph.facebook.com/" 
					                                         	+ deo["id"].ToString() + "/picture");
				}
			}
		} catch(System.NullReferenceException e) {
			print(e.Message);
		}
	}

	public void OpenInvite()
	{
		friendInv.SetActive(true);
	}

	public void CloseInvite()
	{
		GInput.isClearance = false;
		friendInv.SetActive(false);
	}

	public void Clear()
	{
		for(int i = 0; i < friendList.transform.childCount; i++) {
			OT.DestroyObject(friendList.transform.GetChild(i).gameObject);
		}
		listProfile.Clear();
	}

	public void MakeRoom(GameObject[] names, OTSprite[] areabox, int index = -1) {
		// With -1 all four slots lose their names, but slot 0 keeps its texture.
		if(index == -1) {
			for(int i = 0; i < 4; i++) {
				names[i].GetComponent<TextMesh>().text = string.Empty;
				if(i != 0) {
					areabox[i].texture = null;
				}
			}
		} else {
			names[index].GetComponent<TextMesh>().text = string.Empty;
			areabox[index].texture = null;
		}
	}

	public void UserImage(UnityEngine.Texture texture, int id) {
		listProfile[id - 1].texture = texture;
	}
}
