// Stand-in for the box's Java side (not its code): the activity PayCenter calls and the DataEye
// Java classes, reached through the engine's Android bridge. Billing is not rebuilt: charge answers
// unpaid unless a test's own call sets the answer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	public static class JavaSide
	{
		// Registers the classes, the activity under the name the game's PublishConfig gives.
		public static void register(string activityClass)
		{
			AndroidJavaObject.register(activityClass, typeof(BoxActivity));
			AndroidJavaObject.register("java.util.HashMap", typeof(JavaHashMap));
			AndroidJavaObject.register("com.dataeye.tracking.DCTracking", typeof(DataEyeTracking));
			AndroidJavaObject.register("com.dataeye.DCVirtualCurrency", typeof(DataEyeVirtualCurrency));
		}
	}

	public class BoxActivity
	{
		public static BoxActivity m_instance = new BoxActivity();
		// What charge answers through javaCallback; only a test sets it to "ok".
		public static string answer = "error";
		public static readonly List<string> charges = new List<string>();

		public string getUserName()
		{
			return "box-" + SystemInfo.deviceUniqueIdentifier;
		}

		// On "ok" the box also reports the order, as its payment side does.
		public void charge(string chargePoint, string price, string orderId, string deviceId, string productName)
		{
			charges.Add(productName + "|" + price + "|" + orderId + "|" + deviceId);
			Debug.Log("java: charge " + productName + " " + price + " -> " + answer);
			UnityPlayer.UnitySendMessage("PayCenter", "javaCallback", answer);
			if (answer == "ok") UnityPlayer.UnitySendMessage("PayCenter", "requestServerForOrder", orderId);
		}
	}

	public class JavaHashMap
	{
		public readonly Dictionary<string, string> map = new Dictionary<string, string>();

		public string put(string key, string value)
		{
			map.TryGetValue(key, out string old);
			map[key] = value;
			return old;
		}
	}

	public static class DataEyeTracking
	{
		public static readonly List<string> received = new List<string>();

		public static void setEffectPoint(string pointId, JavaHashMap map)
		{
			string line = pointId + " " + string.Join(",", map.map);
			received.Add(line);
			Debug.Log("java: DCTracking.setEffectPoint " + line);
		}
	}

	public static class DataEyeVirtualCurrency
	{
		public static readonly List<string> received = new List<string>();

		public static void paymentSuccess(string orderId, string iapId, double amount, string currencyType, string paymentType)
		{
			string line = iapId + " " + amount + " " + currencyType + " " + paymentType;
			received.Add(line);
			Debug.Log("java: DCVirtualCurrency.paymentSuccess " + line);
		}
	}
}
