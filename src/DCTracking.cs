/*
 * Sends an effect point and its string dictionary to a static Java method on Android, converting
 * the dictionary through DCEvent.dicToMap and skipping null point ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class DCTracking
{
	private static string JAVA_CLASS = "com.dataeye.tracking.DCTracking";
	
	private static AndroidJavaObject task = new AndroidJavaClass(JAVA_CLASS);

	public static void setEffectPoint (string pointId, Dictionary<string, string> dictionary)
	{
		if (pointId == null) {
			return;
		}
		// The converted Java map is disposed as soon as the static call returns.
		using (AndroidJavaObject jmap = DCEvent.dicToMap(dictionary))
			task.CallStatic ("setEffectPoint", pointId, jmap);
	}
}
