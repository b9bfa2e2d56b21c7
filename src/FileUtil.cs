using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Loads files and URLs through WWW, and downloads files one at a time into persistentDataPath.
/// </summary>
public class FileUtil : MonoBehaviour {
	static FileUtil instance;
	Queue<string> downloads = new Queue<string>();
	bool downloading;

	public static FileUtil getInstance(){
		if(instance==null){
			GameObject go = new GameObject("FileUtil");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<FileUtil>();
		}
		return instance;
	}

	public void loadFileByWWW(string url, Action<WWW> callback){
		StartCoroutine(load(new WWW(url), callback));
	}

	public IEnumerator load(WWW www, Action<WWW> callback){
		yield return www;
		if(www.error!=null){
			Debug.Log("load " + www.url + ": " + www.error);
		}
		if(callback!=null){
			callback(www);
		}
	}

	public void loadfile(string path, Action<string> callback){
		loadfile<string>(path, callback);
	}

	/// <summary>
	/// "jar:{0}" in the path stands for the streaming assets folder; the text is handed on as it is
	/// or read as JSON into T, and null when it can't be read.
	/// </summary>
	public void loadfile<T>(string path, Action<T> callback){
		string url = string.Format(path.Replace("jar:", "file://"), Application.streamingAssetsPath + "/");
		loadFileByWWW(url, (www) => {
			string text = www.error==null ? www.text : null;
			if(callback==null)
				return;
			if(text==null)
				callback(default(T));
			else if(typeof(T)==typeof(string))
				callback((T)(object)text);
			else
				callback(JsonMapper.ToObject<T>(text));
		});
	}

	/// <summary>
	/// Queues the download; a file already there is fetched again only when overwrite is set.
	/// </summary>
	public void downloadOneByOne(string url, bool overwrite){
		if(downloads.Contains(url)||(!overwrite&&File.Exists(savePath(url))))
			return;
		downloads.Enqueue(url);
		if(!downloading){
			StartCoroutine(downloadNext());
		}
	}

	string savePath(string url){
		return Path.Combine(Application.persistentDataPath, Path.GetFileName(new Uri(url).AbsolutePath));
	}

	IEnumerator downloadNext(){
		downloading = true;
		while(downloads.Count>0){
			string url = downloads.Peek();
			WWW www = new WWW(url);
			yield return www;
			if(www.error==null){
				File.WriteAllBytes(savePath(url), www.bytes);
			}else{
				Debug.Log("download " + url + ": " + www.error);
			}
			downloads.Dequeue();
		}
		downloading = false;
	}
}
