/*
 * Static wrapper over an Android Java helper object. Every call goes through the ajo field, which
 * Init creates.
 */
using UnityEngine;

public class Bridge
{
	private static AndroidJavaObject ajo;

	/// <summary>
	/// Must run before any other method, since they all call through ajo. Initialize is handed the
	/// current Unity activity.
	/// </summary>
	public static void Init()
	{
		Bridge.ajo = new AndroidJavaObject("com.velvelix.unitynative.Bridge");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		Bridge.ajo.Call("Initialize", currentActivity);
	}

	public static string getPackageName()
	{
		return Bridge.ajo.Call<string>("GetPackageName");
	}

	public static bool isRunning()
	{
		return Bridge.ajo.Call<bool>("isMyServiceRunning");
	}

	public static int getInt()
	{
		return Bridge.ajo.Call<int>("GetInt");
	}

	public static int openKliks()
	{
		return Bridge.ajo.Call<int>("LaunchKliks");
	}

	public static int openProtectors()
	{
		return Bridge.ajo.Call<int>("LaunchProtectors");
	}
}
