// Stand-in for the headset's Java side (not the device itself). Device is the stand-in's own host
// API: it loads the device data (stubs/device.json), keeps the state the bridges change, records
// every bridge call, and delivers the Java answers through the registered callbacks on the next
// frame, as the Java thread would. Downloads advance as frames pass.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Headset
{
    public interface IJavaObject
    {
        object Call(string method, object[] args);
        object Get(string field);
    }

    public static class Device
    {
        public static JObject Data { get; private set; }
        public static readonly List<string> Calls = new List<string>();
        public static readonly Dictionary<string, object> Preferences = new Dictionary<string, object>();
        public static readonly Dictionary<string, long> Statistics = new Dictionary<string, long>();
        static readonly List<Action> _answers = new List<Action>();
        static string _folder;

        public static void Load(string path)
        {
            Data = JObject.Parse(File.ReadAllText(path));
            _folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Calls.Clear();
            _answers.Clear();
            Statistics.Clear();
            Preferences.Clear();
            foreach (var p in (JObject)Data["preferences"] ?? new JObject()) Preferences[p.Key] = ((JValue)p.Value).Value;
            Engine.FrameStarted -= Tick;
            Engine.FrameStarted += Tick;
        }

        public static string FullPath(string relative)
        {
            return string.IsNullOrEmpty(relative) ? string.Empty : Path.GetFullPath(Path.Combine(_folder, relative));
        }

        public static JToken System(string key) { return Data["system"][key]; }

        public static void Record(string call, object[] args)
        {
            Calls.Add(call + "(" + string.Join(", ", args.Select(a => a is AndroidJavaProxy ? a.GetType().Name : a + string.Empty)) + ")");
        }

        // A Java object made from device data, as the Java side would hand it over.
        public static AndroidJavaObject Java(JToken token) { return (AndroidJavaObject)AndroidJavaObject.Wrap(JavaBean.Of(token)); }

        public static bool Called(string call) { return Calls.Any(c => c.StartsWith(call + "(")); }

        // Answers through the proxy that the named UnityCallback setter registered.
        internal static void Answer(string setter, string method, params object[] args)
        {
            _answers.Add(() =>
            {
                AndroidJavaProxy proxy;
                if (com.mi.dlabs.vr.bridgeforunity.callback.UnityCallback.Proxies.TryGetValue(setter, out proxy) && proxy != null)
                    proxy.Invoke(method, args);
            });
        }

        // Host events: the network or the screen brightness changed on the headset.
        public static void SetNetwork(bool connected, bool wifi)
        {
            Data["system"]["network"] = connected;
            Data["system"]["wifi"] = wifi;
            Answer("setNetworkChangeCallback", "networkChange", connected, wifi);
        }

        public static void SetBrightness(int level)
        {
            Data["system"]["brightness"] = level;
            Answer("setSetBrightnessCallback", "setBrightnessCallback", "SystemBrightness", (float)level);
        }

        static void Tick()
        {
            List<Action> due = _answers.ToList();
            _answers.Clear();
            foreach (Action a in due) a();
            com.mi.lanvarel.vr.bridgeforunity.bridge.DownloadListBridge.Advance(Time.deltaTime);
        }
    }

    // A Java data object read from the device data: getX() and isX() read the key x, fields read
    // their own key, arrays are java.util lists and objects are beans again.
    public class JavaBean : IJavaObject
    {
        readonly JObject _json;
        public JavaBean(JObject json) { _json = json; }

        public static object Of(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            if (token is JObject) return new JavaBean((JObject)token);
            if (token is JArray) return new java.util.ArrayList(token.Select(Of));
            return ((JValue)token).Value;
        }

        public object Call(string method, object[] args)
        {
            string key = method.StartsWith("get") && method.Length > 3 ? method.Substring(3) : method.StartsWith("is") && method.Length > 2 ? method.Substring(2) : method;
            key = char.ToLowerInvariant(key[0]) + key.Substring(1);
            JToken value;
            if (args.Length == 0 && (_json.TryGetValue(key, out value) || _json.TryGetValue(method, out value))) return Of(value);
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method);
        }

        public object Get(string field)
        {
            JToken value;
            if (_json.TryGetValue(field, out value)) return Of(value);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field);
        }
    }
}

namespace java.util
{
    public class ArrayList
    {
        readonly List<object> _items = new List<object>();
        public ArrayList() { }
        public ArrayList(IEnumerable<object> items) { _items.AddRange(items); }
        public int size() { return _items.Count; }
        public object get(int index) { return _items[index]; }
        public bool add(object item) { _items.Add(item); return true; }
        internal IEnumerable<object> Items { get { return _items; } }
    }
}

namespace java.lang
{
    public class Long
    {
        public readonly long value;
        public Long(long value) { this.value = value; }
        public long longValue() { return value; }
    }
}
