// Stand-in for the Unity engine (not Unity's code): WWW over real HTTP (through the http_proxy
// setting) and file:// reads, in the background; the Android bridge to Java-side stand-ins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW : CustomYieldInstruction
	{
		readonly Task task;
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW(string url, WWWForm form = null)
		{
			this.url = url;
			task = Task.Run(() => fetch(form));
		}

		async Task fetch(WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = await File.ReadAllBytesAsync(url.Substring("file://".Length));
					return;
				}
				string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
				HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy != null ? new WebProxy(proxy) : null };
				using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
				{
					HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					if (response.IsSuccessStatusCode) bytes = body;
					else error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	// Calls go to Java-side stand-ins registered by class name; others are logged.
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();
		protected readonly string className;
		protected Type type;
		internal object target;

		public static void register(string className, Type type) { classes[className] = type; }

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			classes.TryGetValue(className, out type);
			// An unregistered class name is only logged in this stub, and every later call on the
			// object is logged and gives null or the default; Unity throws an AndroidJavaException
			// instead.
			if (type == null) Debug.Log("java: no class " + className);
			else if (!(this is AndroidJavaClass)) target = Activator.CreateInstance(type, args.Select(unwrap).ToArray());
		}

		internal AndroidJavaObject(object target)
		{
			this.target = target;
			type = target.GetType();
			className = type.Name;
		}

		static object unwrap(object arg) { return arg is AndroidJavaObject j ? j.target : arg; }

		object invoke(string name, object on, object[] args)
		{
			if (type == null)
			{
				Debug.Log("java: " + className + "." + name + "(" + string.Join(", ", args) + ")");
				return null;
			}
			BindingFlags flags = BindingFlags.Public | (on == null ? BindingFlags.Static : BindingFlags.Instance);
			// Methods are matched here by name and argument count only; Unity matches them by the
			// Java signature built from the argument types.
			MethodInfo m = type.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
			if (m == null)
			{
				// A method that cannot be found is logged and gives null or the default in this
				// stub, where Unity throws.
				Debug.Log("java: " + className + " has no " + name);
				return null;
			}
			return m.Invoke(on, args.Select(unwrap).ToArray());
		}

		static T wrap<T>(object value)
		{
			if (value == null) return default(T);
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(value);
			return (T)value;
		}

		public void Call(string methodName, params object[] args) { invoke(methodName, target, args); }
		public T Call<T>(string methodName, params object[] args) { return wrap<T>(invoke(methodName, target, args)); }
		public void CallStatic(string methodName, params object[] args) { invoke(methodName, null, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return wrap<T>(invoke(methodName, null, args)); }

		public T GetStatic<T>(string fieldName)
		{
			if (type == null) return default(T);
			FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			PropertyInfo p = f == null ? type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static) : null;
			return wrap<T>(f != null ? f.GetValue(null) : p?.GetValue(null));
		}

		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, which releases the Java-side reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// The Java side's way back: the message reaches the named object at the next frame.
	public static class UnityPlayer
	{
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			lock (Engine.nextFrame)
				Engine.nextFrame.Add(() => GameObject.Find(objectName)?.SendMessage(methodName, message));
		}
	}
}
