using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HTTP through the engine's WWW; the callback gets the body, or null when the request failed.
/// </summary>
public static class HttpGlobal {
	public static void get(string url, Action<string> callback){
		FileUtil.getInstance().loadFileByWWW(url, (www) => {
			if(callback!=null)
				callback(www.error==null ? www.text : null);
		});
	}

	public static void post(string url, Dictionary<string, string> fields, Action<string> callback){
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> field in fields){
			form.AddField(field.Key, field.Value);
		}
		FileUtil file = FileUtil.getInstance();
		file.StartCoroutine(file.load(new WWW(url, form), (www) => {
			if(callback!=null)
				callback(www.error==null ? www.text : null);
		}));
	}
}
