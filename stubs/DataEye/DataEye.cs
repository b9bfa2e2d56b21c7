// Stand-in for the DataEye analytics SDK's C# side (not its code): the two calls the game makes,
// handed to the SDK's Java classes through the Android bridge.
using System.Collections.Generic;
using UnityEngine;

public class DCEvent
{
	// The dictionary as a java.util.HashMap.
	public static AndroidJavaObject dicToMap(Dictionary<string, string> dictionary)
	{
		AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
		if (dictionary != null)
			foreach (KeyValuePair<string, string> pair in dictionary)
				map.Call<string>("put", pair.Key, pair.Value);
		return map;
	}
}

public class DCVirtualCurrency
{
	public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType)
	{
		new AndroidJavaClass("com.dataeye.DCVirtualCurrency").CallStatic("paymentSuccess", orderId, iapId, currencyAmount, currencyType, paymentType);
	}
}
