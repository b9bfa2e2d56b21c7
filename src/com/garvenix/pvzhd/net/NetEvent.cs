using System;
using System.IO;
using UnityEngine;

namespace com.garvenix.pvzhd.net {
	public class NetEvent {
		/// <summary>
		/// Fetches the config and keeps the body under fileName in persistentDataPath; a failed
		/// fetch hands on the kept copy, or null when there is none.
		/// </summary>
		public static void getChannelConfig(string url, string fileName, Action<string> callback){
			string kept = Path.Combine(Application.persistentDataPath, fileName);
			FileUtil.getInstance().loadFileByWWW(url, (www) => {
				string body = null;
				if(www.error==null&&www.text!=null){
					body = www.text;
					File.WriteAllText(kept, body);
				}else if(File.Exists(kept)){
					body = File.ReadAllText(kept);
				}
				if(callback!=null){
					callback(body);
				}
			});
		}
	}
}
