/*
 * Builds the server and config endpoints, downloads the JSON configs and keeps them in one shared
 * instance. Endpoint properties choose dev or production hosts through PublishConfig.IsDevMode,
 * and some derive from SOCKET_IP, which onGetServerInfo can replace. Each down* method hands a URL
 * and file name to NetEvent.getChannelConfig. Its callback parses the reply with LitJson and asks
 * tryDownImage to fetch every linked image, then stores the result or null on failure.
 * checkConfigs repeats the download for each config that is still null. The getters return
 * whatever the last callback stored, and setVersion merges incoming version strings into version
 * and extVersion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.garvenix.pvzhd.net;

public class PConfigs
{
	/// <summary>
	/// These are public static fields, so any caller can change them. SOCKET_IP and SOCKET_PORT are
	/// overwritten by onGetServerInfo.
	/// </summary>
	public static string CHARGEURL = "http://api.game-host.example/charge.php";
	public static string LOGCATURL = "http://api.game-host.example/logcat.php";
	public static string SOCKET_IP = "203.0.113.10";
	public static int SOCKET_PORT = 8206;
	/// <summary>
	/// While this stays null, BASEURL is built from SOCKET_IP and port 8200.
	/// </summary>
	private static string REGISTERURL = null;

	/// <summary>
	/// This is read again on every access, so each config URL below follows the current IsDevMode
	/// value.
	/// </summary>
	private static string BASECONFIGURL {
		get {
			return PublishConfig.IsDevMode ? "http://dev-texas-server.game-host.example/config" : "http://texas-server.game-host.example/config";
		}
	}

	/// <summary>
	/// The EndsWith check puts exactly one slash between the base and the file name. A base ending
	/// in "/config" gives "/config/VipConfig.json", and a base ending in "/config/" gives the same.
	/// The other *CONFIG properties follow the same rule.
	/// </summary>
	public static string VIPCONFIGURL {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "VipConfig.json";
			else
				return BASECONFIGURL + "/VipConfig.json";
		}
	}

	public static string BONUSCONFIGURL {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "BonusConfig.json";
			else
				return BASECONFIGURL + "/BonusConfig.json";
		}
	}

	public static string ITEMSCONFIGURL {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "items.json";
			else
				return BASECONFIGURL + "/items.json";
		}
	}

	public static string ADVERTISEMENTS {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "advertisements.json";
			else
				return BASECONFIGURL + "/advertisements.json";
		}
	}

	public static string CHECKINCONFIG {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "CheckInConfig.json";
			else
				return BASECONFIGURL + "/CheckInConfig.json";
		}
	}

	public static string LOTTERYCONFIG {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "LotteryConfig.json";
			else
				return BASECONFIGURL + "/LotteryConfig.json";
		}
	}

	public static string MALLCONFIG {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "MallConfig.json";
			else
				return BASECONFIGURL + "/MallConfig.json";
		}
	}

	public static string PARTYCONFIG {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "PartyConfig.json";
			else
				return BASECONFIGURL + "/PartyConfig.json";
		}
	}

	public static string QUICKPAYCONFIG {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "QuickPayConfig.json";
			else
				return BASECONFIGURL + "/QuickPayConfig.json";
		}
	}

	public static string NOTIFYCONFIG {
		get {
			if (BASECONFIGURL.EndsWith("/"))
				return BASECONFIGURL + "NotifyConfig.json";
			else
				return BASECONFIGURL + "/NotifyConfig.json";
		}
	}

	/// <summary>
	/// This reads SOCKET_IP each time, so it points at the host set by the last accepted
	/// onGetServerInfo.
	/// </summary>
	public static string CDKEYURL {
		get {
			return "http://" + SOCKET_IP + ":8208";
		}
	}

	public static string OPAPIURL {
		get {
			return PublishConfig.IsDevMode ? "http://operation.game-host.example/api.php" : "http://op.game-host.example/api.php";
		}
	}

	public static string CHECKASSETSUPDATEURL {
		get {
			return PublishConfig.IsDevMode ? "http://dev-hot-chkver.game-host.example" : "http://hot-chkver.game-host.example";
		}
	}

	public static string ASSETSUPDATEURL {
		get {
			return PublishConfig.IsDevMode ? "http://hot-update3.game-host.example/texas/v1/" : "http://hot-update.game-host.example/texas/v1/";
		}
	}

	public static string BASEURL {
		get {
			return REGISTERURL == null ? "http://" + SOCKET_IP + ":8200" : REGISTERURL;
		}
	}
	
	public static string SERVERINFOURL {
		get {
			return PublishConfig.IsDevMode ? "http://operation.game-host.example/login/serverStatus" : "http://op.game-host.example/login/serverStatus";
		}
	}

	public void onAppStart ()
	{

	}

	#region 需要请求回来的
	/// <summary>
	/// These fields are filled by the download callbacks. Null means either not loaded yet or
	/// failed to parse, and checkConfigs treats null as the signal to download again.
	/// </summary>
	private LitJson.JsonData _vipConfig;
	private LitJson.JsonData _bonusConfig;
	/// <summary>
	/// This holds an int copy of the vip_exp array from the VIP config. It keeps its previous value
	/// when vip_exp is not an array.
	/// </summary>
	private int[] _vipExpConfig;

	private LitJson.JsonData _itemConfig;

	private Hashtable _advConfig;
	private LitJson.JsonData _checkInConfig;
	private LitJson.JsonData _lotteryConfig;
	private LitJson.JsonData _mallConfig;
	/// <summary>
	/// Maps the rmb value of each "bar" entry in the mall config to a Hashtable of that entry's
	/// fields.
	/// </summary>
	private Hashtable _mall98Config;
	private LitJson.JsonData _activityConfig;
	/// <summary>
	/// A single pending callback, fired once by the next downPartyConfig completion and then
	/// cleared.
	/// </summary>
	private Action<LitJson.JsonData> activityCallback;
	private LitJson.JsonData _quickPayConfig;

	/// <summary>
	/// getVersion joins these two values, and setVersion only moves them forward.
	/// </summary>
	public string version = "1.0.0";
	public string extVersion = "2016012001";


	/// <summary>
	/// The callback parses the reply, copies vip_exp into _vipExpConfig, and picks up vip_unit when
	/// it is present.
	/// </summary>
	public void downVipConfig ()
	{
		NetEvent.getChannelConfig (VIPCONFIGURL, "VipConfig.json", delegate(string res) {
			try {
				_vipConfig = LitJson.JsonMapper.ToObject (res);
				LitJson.JsonData tmp = _vipConfig ["vip_exp"];
				if (tmp.IsArray) {
					_vipExpConfig = new int[tmp.Count];
					for (int cc = 0; cc < tmp.Count; ++cc) {
						_vipExpConfig [cc] = (int)tmp [cc];
					}
				}
				if (_vipConfig.Keys.Contains ("vip_unit")) {
					_vip_unit = (string)_vipConfig ["vip_unit"];
				}
				tryDownImage (_vipConfig);
			} catch (Exception exc) {
				Debug.Log (exc.ToString ());
				_vipConfig = null;
			}
		});
	}

	

	public void downBonusConfig ()
	{
		NetEvent.getChannelConfig (BONUSCONFIGURL, "BonusConfig.json", delegate(string res) {
			try {
				_bonusConfig = LitJson.JsonMapper.ToObject (res);
				tryDownImage (_bonusConfig);
			} catch (Exception exc) {
				Debug.Log (exc.ToString ());
				_bonusConfig = null;
			}
		});
	}
	
	/// <summary>
	/// Turns the advertisements JSON into a Hashtable keyed by each top-level key. Entries without
	/// "image" are skipped. Each kept entry holds image, plus name and params when the event object
	/// has them.
	/// </summary>
	public void downAdvConfig ()
	{
		NetEvent.getChannelConfig (ADVERTISEMENTS, "advertisements.json", delegate(string res) {
			try {
				LitJson.JsonData tmp = LitJson.JsonMapper.ToObject (res);
				tryDownImage (tmp);
				// The table is rebuilt on every successful response, replacing the old one
				// completely.
				_advConfig = new Hashtable ();
				foreach (string key in tmp.Keys) {
					LitJson.JsonData value = tmp [key];
					ICollection<string> keys = value.Keys;
					if (keys.Contains ("image")) {
						Hashtable event_tmp = new Hashtable ();
						event_tmp.Add ("image", (string)value ["image"]);
						if (keys.Contains ("event")) {
							LitJson.JsonData event_conf = value ["event"];
							ICollection<string> event_conf_keys = event_conf.Keys;
							if (event_conf_keys.Contains ("name")) {
								event_tmp.Add ("name", (string)event_conf ["name"]);
							}
							if (event_conf_keys.Contains ("params")) {
								LitJson.JsonData params_conf = event_conf ["params"];
								// Only scalar params are kept. Doubles are narrowed to float.
								// Values of other types, such as arrays, objects or values LitJson
								// marks as long, are dropped without error.
								if (params_conf.IsObject) {
									ICollection<string> p_keys = params_conf.Keys;
									Hashtable params_tmp = new Hashtable ();
									foreach (string p_key in p_keys) {
										LitJson.JsonData p_value = params_conf [p_key];
										if (p_value.IsBoolean) {
											params_tmp.Add (p_key, (bool)p_value);
										} else if (p_value.IsDouble) {
											params_tmp.Add (p_key, (float)((double)p_value));
										} else if (p_value.IsInt) {
											params_tmp.Add (p_key, (int)p_value);
										} else if (p_value.IsString) {
											params_tmp.Add (p_key, (string)p_value);
										}
									}
									event_tmp.Add ("params", params_tmp);
								}
							}
						}
						_advConfig.Add (key, event_tmp);
					}
				}
			} catch (Exception exc) {
				Debug.Log (exc.ToString ());
				_advConfig = null;
			}
		});
	}

	public void downCheckInConfig ()
	{
		NetEvent.getChannelConfig (CHECKINCONFIG, "CheckInConfig.json", delegate(string res) {
			// An empty or null reply clears the config without parsing. downVipConfig,
			// downBonusConfig and downAdvConfig have no such check and pass every reply to the
			// parser.
			if (res == null || res == string.Empty) {
				_checkInConfig = null;
				return;
			}
			try {
				LitJson.JsonData tmp = LitJson.JsonMapper.ToObject (res);
				_checkInConfig = tmp;
				tryDownImage(_checkInConfig);
			} catch(Exception exc) {
				Debug.Log(exc.ToString());
				_checkInConfig = null;
			}
		});
	}

	public void downLotteryConfig ()
	{
		NetEvent.getChannelConfig (LOTTERYCONFIG, "LotteryConfig.json", delegate(string res) {
			if (res == null || res == string.Empty) {
				_lotteryConfig = null;
				return;
			}
			try {
				LitJson.JsonData tmp = LitJson.JsonMapper.ToObject (res);
				tryDownImage (tmp);
				_lotteryConfig = tmp;
			} catch(Exception exc) {
				Debug.Log(exc.ToString());
				_lotteryConfig = null;
			}
		});
	}

	/// <summary>
	/// Stores the whole mall JSON, then rebuilds _mall98Config from the "bar" array. For example, a
	/// first bar entry with rmb 6 becomes key 6, and its table carries index 0 along with its
	/// coins, charge points, cost, sale, enable and name.
	/// </summary>
	public void  downMallConfig ()
	{
		NetEvent.getChannelConfig (MALLCONFIG, "MallConfig.json", delegate(string res) {
			if (res == null || res == string.Empty) {
				_mallConfig = null;
				return;
			}
			try {
				LitJson.JsonData tmp = LitJson.JsonMapper.ToObject (res);
				tryDownImage (tmp);
				_mallConfig = tmp;
				ICollection<string> keys = tmp.Keys;
				if (keys.Contains ("bar")) {
					LitJson.JsonData bar_conf = tmp ["bar"];
					// A non-array or empty bar clears the table. When the JSON has no "bar" key at
					// all, _mall98Config keeps its previous value.
					if (!bar_conf.IsArray || bar_conf.Count == 0) {
						_mall98Config = null;
					} else {
						_mall98Config = new Hashtable ();
						for (int i = 0; i < bar_conf.Count; ++i) {
							LitJson.JsonData value = bar_conf [i];
							// rmb, coins, chargingPoint, doubleChargingPoint and ui_params with
							// cost, enable and sale are read without checks. Only name is optional
							// and defaults to empty.
							int rmb = (int)value ["rmb"];
							LitJson.JsonData coins_tmp = value ["coins"];
							// Coins may arrive as a long or as an int; both are stored as long.
							long coins = coins_tmp.IsLong ? (long)coins_tmp : Convert.ToInt64((int)coins_tmp);
							
							string chargingPoint = (string)value ["chargingPoint"];
							string doubleChargingPoint = (string)value ["doubleChargingPoint"];
							LitJson.JsonData ui_params = value ["ui_params"];
							ICollection<string> ui_keys = ui_params.Keys;
							string cost = (string)ui_params ["cost"];
							bool enable = (bool)ui_params ["enable"];
							string sale = (string)ui_params ["sale"];
							string name = string.Empty;
							if (value.Keys.Contains ("name")) {
								name = (string)value ["name"];
							}
							
							Hashtable ui_params_hash = new Hashtable ();
							ui_params_hash.Add ("rmb", rmb);
							ui_params_hash.Add ("coins", coins);
							ui_params_hash.Add ("chargingPoint", chargingPoint);
							ui_params_hash.Add ("doubleChargingPoint", doubleChargingPoint);
							ui_params_hash.Add ("cost", cost);
							ui_params_hash.Add ("sale", sale);
							ui_params_hash.Add ("enable", enable);
							ui_params_hash.Add ("index", i);
							ui_params_hash.Add ("name", name);
							// Hashtable.Add throws on a repeated rmb. The catch then clears both
							// the mall config and this table.
							_mall98Config.Add (rmb, ui_params_hash);
						}
					}
				}
			} catch(Exception exc) {
				Debug.Log(exc.ToString());
				_mallConfig = null;
				_mall98Config = null;
			}
		});
	}

	public void downPartyConfig ()
	{
		NetEvent.getChannelConfig (PARTYCONFIG, "PartyConfig.json", delegate(string res) {
			if (res == null || res == string.Empty) {
				_activityConfig = null;
			} else {
				try {
					LitJson.JsonData tmp = LitJson.JsonMapper.ToObject (res);
					tryDownImage (tmp);
					_activityConfig = tmp;
				} catch (Exception exc) {
					Debug.Log (exc.ToString ());
					_activityConfig = null;
				}
			}
			// The pending callback runs whatever the outcome, so it can receive null when the
			// download or parse failed.
			if (activityCallback != null) {
				activityCallback (_activityConfig);
				activityCallback = null;
			}
		});
	}

	public void downQuickPayConfig ()
	{
		// Unlike the other configs, this one is stored without scanning it for images.
		NetEvent.getChannelConfig (QUICKPAYCONFIG, "QuickPayConfig.json", delegate(string res) {
			if (res == null || res == string.Empty) {
				_quickPayConfig = null;
			} else {
				try{
					LitJson.JsonData tmp = LitJson.JsonMapper.ToObject(res);
					_quickPayConfig = tmp;
				} catch(Exception exc) {
					Debug.Log(exc.ToString());
					_quickPayConfig = null;
				}
			}
		});
	}

	#endregion

	/// <summary>
	/// Created lazily by getInstance. The private constructor means getInstance is the only way to
	/// get an instance.
	/// </summary>
	static PConfigs m_PConfigs = null;

	public static PConfigs getInstance ()
	{
		if (m_PConfigs == null)
			m_PConfigs = new PConfigs ();
		return m_PConfigs;
	}

	private PConfigs ()
	{
	}

	#region Getter
	public LitJson.JsonData getVipConfig ()
	{
		return _vipConfig;
	}

	private string _vip_unit = "元";

	public string getVipUnit ()
	{
		return _vip_unit;
	}

	public LitJson.JsonData getBonusConfig ()
	{
		return _bonusConfig;
	}
	#endregion

	/// <summary>
	///	下载需求的图片资源
	/// </summary>
	/// <param name="jobj">Jobj.</param>
	private void tryDownImage (LitJson.JsonData jobj)
	{
		if (jobj.IsString) {
			string file = (string)jobj;
			if (file.StartsWith ("http://")) {
				FileUtil.getInstance ().downloadOneByOne (file, true);
			}
		} else if (jobj.IsArray) {
			for (int i = 0; i < jobj.Count; ++i) {
				LitJson.JsonData item = jobj [i];
				tryDownImage (item);
			}
		} else if (jobj.IsObject) {
			ICollection<string> keys = jobj.Keys;
			foreach (string key in keys) {
				tryDownImage (jobj [key.ToString ()]);
			}
		}
	}

	public static string openid_salt {
		get { return "OPENID_SALT_PLACEHOLDER"; }
	}

	#region Getters

	public int[] getVipExpConfig ()
	{
		return _vipExpConfig;
	}

	public LitJson.JsonData getItemConfig ()
	{
		return _itemConfig;
	}

	/// <summary>
	/// Both maps start empty and are returned by reference, so callers see and share the same
	/// instances.
	/// </summary>
	Dictionary<string, string> _itemIdToSpriteFile = new Dictionary<string, string>();
	Dictionary<string, string> _itemIdToItemName = new Dictionary<string, string>();
	public Dictionary<string, string> getItemIdToSpriteFileMap ()
	{
		return _itemIdToSpriteFile;
	}
	
	public Dictionary<string, string> getItemIdToItemName ()
	{
		return _itemIdToItemName;
	}

	public Hashtable getAdvConfigs ()
	{
		return _advConfig;
	}

	public LitJson.JsonData getCheckInConfig ()
	{
		return _checkInConfig;
	}

	public LitJson.JsonData getLotteryConfig ()
	{
		return _lotteryConfig;
	}

	public LitJson.JsonData getMallConfig ()
	{
		return _mallConfig;
	}

	public Hashtable getMall98Config ()
	{
		return _mall98Config;
	}

	public LitJson.JsonData getActivityConfig ()
	{
		return _activityConfig;
	}

	/// <summary>
	/// If the activity config is loaded and a callback is given, the callback runs at once.
	/// Otherwise the callback replaces any earlier pending one, and a null argument clears it. The
	/// pending callback runs on the next downPartyConfig completion.
	/// </summary>
	public void getActivityConfig (Action<LitJson.JsonData> callback)
	{
		if (_activityConfig != null && callback != null) {
			callback (_activityConfig);
		} else {
			activityCallback = callback;
		}
	}

	public LitJson.JsonData getQuickPayConfig ()
	{
		return _quickPayConfig;
	}
	#endregion

	/// <summary>
	/// Only configs that are still null are requested again. Loaded configs are not refreshed.
	/// </summary>
	public void checkConfigs ()
	{
		if (_checkInConfig == null) {
			downCheckInConfig ();
		}
		if (_advConfig == null) {
			downAdvConfig ();
		}
		if (_bonusConfig == null) {
			downBonusConfig ();
		}
		if (_vipConfig == null) {
			downVipConfig ();
		}
		
		if (_lotteryConfig == null) {
			downLotteryConfig ();
		}
		
		if (_mallConfig == null) {
			downMallConfig ();
		}
		
		if (_activityConfig == null) {
			downPartyConfig ();
		}
		
		if (_quickPayConfig == null) {
			downQuickPayConfig ();
		}
	}

	public string getVersion() {
		return version + "." + extVersion;
	}

	/// <summary>
	/// A four-part argument is read as a three-part version plus extVersion, and a three-part
	/// argument as a two-part version plus extVersion. Any other part count changes nothing.
	/// </summary>
	public void setVersion(string version) {
		Debug.Log("setVersion:" + version);
		Debug.Log("old Version:" + getVersion());

		if (version == null || version == string.Empty) {
			return;
		}
		string[] arg = version.Split (".".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
		// cur is split from the stored version, which is compared part by part before it is
		// replaced.
		string[] cur = this.version.Split (".".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
		try {
			if (arg.Length == 4) {
				// If the stored version has a different part count, it is replaced without
				// comparison.
				if (cur.Length != 3) {
					this.version = arg[0] + "." + arg[1] + "." + arg[2];
				} else {
					bool newer = true;
					for (int i = 0; i < 3; ++i) {
						if (Convert.ToInt32(cur[i]) > Convert.ToInt32(arg[i])) {
							newer = false;
							break;
						} else if (Convert.ToInt32(cur[i]) < Convert.ToInt32(arg[i])) {
							newer = true;
							break;
						}
					}
					if (newer) {
						this.version = arg[0] + "." + arg[1] + "." + arg[2];
					}
				}
				// extVersion only grows. In the example above, with extVersion 5, the argument's 3
				// leaves it unchanged.
				if (Convert.ToInt32(extVersion) < Convert.ToInt32(arg[3])) {
					extVersion = arg[3];
				}
			} else if (arg.Length == 3) {
				if (cur.Length != 2) {
					this.version = arg[0] + "." + arg[1];
				} else {
					bool newer = true;
					for (int i = 0; i < 2; ++i) {
						if (Convert.ToInt32(cur[i]) > Convert.ToInt32(arg[i])) {
							newer = false;
							break;
						} else if (Convert.ToInt32(cur[i]) < Convert.ToInt32(arg[i])) {
							newer = true;
							break;
						}
					}
					if (newer) {
						this.version = arg[0] + "." + arg[1];
					}
				}
				if (Convert.ToInt32(extVersion) < Convert.ToInt32(arg[2])) {
					extVersion = arg[2];
				}
			}
		} catch (Exception e) {
			Debug.Log (e.ToString ());
		}

		Debug.Log("cur Version:" + getVersion());
	}

	/// <summary>
	/// Expects an object of the form {"socket":{"host":...,"port":...}}. The host must be a string;
	/// the port may be a string or an int. Anything else leaves SOCKET_IP and SOCKET_PORT
	/// unchanged.
	/// </summary>
	public void onGetServerInfo(LitJson.JsonData data) {
		if (data.IsObject) {
			ICollection<string> keys = data.Keys;
			if (keys.Contains("socket")) {
				LitJson.JsonData socket = data["socket"];
				if (socket.IsObject) {
					ICollection<string> socket_keys = socket.Keys;
					if (socket_keys.Contains("host") && socket_keys.Contains("port")) {
						LitJson.JsonData host_tmp = socket["host"];
						LitJson.JsonData port_tmp = socket["port"];
						string host = null;
						// -1 marks a port that could not be read, so both values must be valid
						// before the socket is changed.
						int port = -1;
						if (host_tmp.IsString) {
							host = (string)host_tmp;
						}
						if (port_tmp.IsString) {
							// A non-numeric port string makes Convert.ToInt32 throw, and nothing
							// here catches it, so the exception reaches the caller.
							port = Convert.ToInt32((string)port_tmp);
						} else if (port_tmp.IsInt) {
							port = (int)port_tmp;
						}
						if (host != null && port != -1) {
							SOCKET_IP = host;
							SOCKET_PORT = port;
						}
					}
				}
			}
		}
	}
}
