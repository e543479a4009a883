/*
 * Static bridge to the Android activity. GetActivity fetches UnityPlayer.currentActivity once and
 * caches it, and each method forwards a named Java call with fixed arguments.
 */
using UnityEngine;

public class RangersAppLog
{

	static AndroidJavaObject activity;

	public static AndroidJavaObject GetActivity()
	{
		if (activity == null)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		return activity;
	}

	public static void Init(string id,string packgename)
	{
		GetActivity().Call("initRangersA", id, packgename);
	}

	public static void EventRegister()
    {
		GetActivity().Call("EventRegister", "wechat", true);
    }

	public static void EventPurchase()
    {
        // Every argument here is a literal, so no game state is passed across.
        GetActivity().Call("EventPurchase", "gift", "flower","008", 1, "wechat", "¥", true, 1);

    }
}
