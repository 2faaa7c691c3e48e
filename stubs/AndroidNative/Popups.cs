// Stand-in for the Android Native plug-in's native pop-ups and proxies: AndroidDialog, AndroidMessage,
// AndroidRateUsPopUp, AN_PoupsProxy, AN_GMSGeneralProxy, SA_StatusBar. Nothing is shown: each logs what it
// is given. A dialog is never answered (nothing raises the accounts event that opens one); the rate-us pop-up
// dispatches "complete" in the next frame (MANAGER.LinkRating adds its listener after Create returns).
using System;
using UnityEngine;
using UnionAssets.FLE;

public enum AndroidDialogResult
{
	YES,
	NO,
}

public class AndroidDialog : MonoBehaviour
{
	public event Action<AndroidDialogResult> OnComplete = delegate { };

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		Debug.Log("[AndroidDialog] " + title + ": " + message + " [" + yes + "] [" + no + "]");
		GameObject go = new GameObject("AndroidDialog");
		DontDestroyOnLoad(go);
		return go.AddComponent<AndroidDialog>();
	}
}

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Debug.Log("[AndroidMessage] " + title + ": " + message);
		return new AndroidMessage();
	}
}

public class AndroidRateUsPopUp : EventDispatcher
{
	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		Debug.Log("[AndroidRateUsPopUp] " + title + ": " + message + " (" + url + ")");
		GameObject go = new GameObject("AndroidRateUsPopUp");
		DontDestroyOnLoad(go);
		return go.AddComponent<AndroidRateUsPopUp>();
	}

	void Update()
	{
		Destroy(gameObject);
		dispatch("complete");
	}
}

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message)
	{
		Debug.Log("[AN_PoupsProxy] " + title + ": " + message);
	}
}

public static class AN_GMSGeneralProxy
{
	public static void clearDefaultAccount()
	{
		Debug.Log("[AN_GMSGeneralProxy] clearDefaultAccount");
	}
}

public static class SA_StatusBar
{
	static string m_text = string.Empty;

	public static string text
	{
		get { return m_text; }
		set
		{
			m_text = value;
			Debug.Log("[SA_StatusBar] " + value);
		}
	}
}
