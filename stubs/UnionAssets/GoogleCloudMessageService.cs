// Stand-in for the push-notification plug-in: registration gives this client an id, and messages come from the stand-in server's /gcm (address from the setting GAME_SERVER, as the game's).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class SA_Singleton<T> where T : MonoBehaviour
	{
		static T mInstance;

		public static T instance
		{
			get
			{
				if ((UnityEngine.Object)mInstance == null)
				{
					mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return mInstance;
			}
		}
	}

	public class GoogleCloudMessageService : MonoBehaviour
	{
		public string registrationId = string.Empty;
		public string lastMessage = string.Empty;

		readonly Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

		public void addEventListener(string eventName, Action handler)
		{
			if (!listeners.ContainsKey(eventName))
			{
				listeners[eventName] = new List<Action>();
			}
			listeners[eventName].Add(handler);
		}

		public void InitPushNotifications()
		{
			registrationId = Guid.NewGuid().ToString("N");
			Dispatch("cloud_message_service_registration_recived");
		}

		public void LoadLastMessage() { StartCoroutine("LoadMessage"); }

		public void RemoveLastMessageInfo() { lastMessage = string.Empty; }

		IEnumerator LoadMessage()
		{
			WWW url = new WWW("http://" + (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "localhost:4567") + "/gcm?registerid=" + registrationId);
			yield return url;
			if (url.error == null)
			{
				lastMessage = url.text;
				Dispatch("cloud_message_loaded");
			}
		}

		void Dispatch(string eventName)
		{
			if (listeners.TryGetValue(eventName, out List<Action> handlers))
			{
				foreach (Action handler in handlers.ToArray())
				{
					handler();
				}
			}
		}
	}
}
