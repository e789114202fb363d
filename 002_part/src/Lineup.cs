/*
 * Sends queue, unqueue and broadcast requests to the game's gateway over HTTP, each in its own
 * coroutine. The user id comes from the PlayerPrefs key "UserID", which is 0 when unset. Only the
 * broadcast reply is read: on success its text goes to onReceive, which starts as an empty
 * delegate and so can be invoked without a null check.
 */
using UnityEngine;
using System.Collections;
using System;

public class Lineup : MonoBehaviour 
{
    private static Action<string> processData;

    public Action<string> onReceive = delegate {};
    
	public void Queue() 
	{
        StartCoroutine("QueueWeb");
	}

	public void Unqueue() 
	{
        StartCoroutine("UnqueueWeb");
	}
	
	public void Broadcast() 
	{
        StartCoroutine("BroadcastWeb");
	}
	
	private IEnumerator QueueWeb()
	{
		WWW url = new WWW("http://" + Game.domain + "/gateway.php?queue=Queue&uid=" + PlayerPrefs.GetInt("UserID").ToString());
		yield return url;
	}
    

	private IEnumerator UnqueueWeb()
	{
        WWW url = new WWW("http://" + Game.domain + "/gateway.php?queue=Unqueue&uid=" + PlayerPrefs.GetInt("UserID").ToString());    
		yield return url;
	}
	
	private IEnumerator BroadcastWeb()
	{		
		WWW url = new WWW("http://" + Game.domain + "/gateway.php?queue=Broadcast");    
		yield return url;

        if (string.IsNullOrEmpty(url.error))
        {
            onReceive(url.text);
        }
	}
}
