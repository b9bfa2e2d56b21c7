using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class Util {
	const string LETTERS = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
	static System.Random random = new System.Random();

	/// <summary>
	/// Runs the action after the given seconds of game time.
	/// </summary>
	public static IEnumerator DelayToDo(Action action, float seconds){
		yield return new WaitForSeconds(seconds);
		if(action!=null){
			action();
		}
	}

	public static string randStr(int length){
		StringBuilder sb = new StringBuilder();
		for(int i=0;i<length;i++){
			sb.Append(LETTERS[random.Next(LETTERS.Length)]);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Unix time in seconds.
	/// </summary>
	public static long getUtcTime(){
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// Lower-case hex MD5 of the UTF-8 bytes.
	/// </summary>
	public static string EncodeMd5(string text){
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}

	/// <summary>
	/// count points along the quadratic Bézier curve from p0 to p2, p1 pulling it.
	/// </summary>
	public static Vector3[] getBezierPoints(Vector3 p0, Vector3 p1, Vector3 p2, int count){
		Vector3[] points = new Vector3[count];
		for(int i=0;i<count;i++){
			float t = count==1 ? 1f : i/(float)(count-1);
			points[i] = (1-t)*(1-t)*p0 + 2*(1-t)*t*p1 + t*t*p2;
		}
		return points;
	}
}
