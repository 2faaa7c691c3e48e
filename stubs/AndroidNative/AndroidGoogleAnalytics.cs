// Stand-in for the Android Native plug-in's AndroidGoogleAnalytics: nothing is sent; each call logs what it is given.
using UnityEngine;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	public void StartTracking()
	{
		Debug.Log("[Analytics] StartTracking");
	}

	public void SetTrackerID(string trackingID)
	{
		// The ID is only logged, not kept. The plug-in passes it to the native Android tracker
		// instead.
		Debug.Log("[Analytics] SetTrackerID " + trackingID);
	}

	public void SendView(string view)
	{
		Debug.Log("[Analytics] SendView " + view);
	}

	public void SendEvent(string category, string action, string label)
	{
		Debug.Log("[Analytics] SendEvent " + category + " / " + action + " / " + label);
	}

	public void SendTiming(string category, long milliseconds, string name)
	{
		Debug.Log("[Analytics] SendTiming " + category + " / " + name + " " + milliseconds + " ms");
	}

	public void SetKey(string key, string value)
	{
		Debug.Log("[Analytics] SetKey " + key + " = " + value);
	}

	public void CreateTransaction(string transactionId, string affiliation, float revenue, float tax, float shipping, string currencyCode)
	{
		Debug.Log("[Analytics] CreateTransaction " + transactionId + " " + affiliation + " revenue " + revenue + " tax " + tax + " shipping " + shipping + " " + currencyCode);
	}

	public void CreateItem(string transactionId, string name, string sku, string category, float price, int quantity, string currencyCode)
	{
		Debug.Log("[Analytics] CreateItem " + transactionId + " " + name + " " + sku + " " + category + " " + price + " x" + quantity + " " + currencyCode);
	}
}
