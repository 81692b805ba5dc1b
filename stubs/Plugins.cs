/*
 * Stand-ins for the plugins and services the scripts call: MiniJSON (handing on to
 * System.Text.Json), iTween (ValueTo of floats and Vector2 over scaled time, sending onupdate
 * each frame), the DeployGate SDK and SocialConnector (print what they were given), Unity
 * Analytics (prints each custom event) and Unity Ads (always ready; a shown ad finishes).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityStub;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, whole numbers long, other numbers double; bad text gives null.</summary>
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return Convert(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		/// <summary>Dictionaries, lists, strings, numbers and bools as JSON; anything else as its ToString() text.</summary>
		public static string Serialize(object value)
		{
			var stream = new MemoryStream();
			using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				Write(writer, value);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static void Write(Utf8JsonWriter w, object value)
		{
			if (value == null) w.WriteNullValue();
			else if (value is string) w.WriteStringValue((string)value);
			else if (value is bool) w.WriteBooleanValue((bool)value);
			else if (value is float) w.WriteNumberValue((float)value);
			else if (value is double) w.WriteNumberValue((double)value);
			else if (value is int || value is long || value is short || value is uint) w.WriteNumberValue(System.Convert.ToInt64(value));
			else if (value is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
			}
			else if (value is IEnumerable)
			{
				w.WriteStartArray();
				foreach (object item in (IEnumerable)value) Write(w, item);
				w.WriteEndArray();
			}
			else w.WriteStringValue(value.ToString());
		}
	}
}

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad }

	Hashtable args;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Tweens "from" to "to" (floats or Vector2) over "time" seconds, sending "onupdate" each frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		target.AddComponent<iTween>().args = args;
	}

	void Update()
	{
		float time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		elapsed += Time.deltaTime;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		if (args.ContainsKey("easeType") && (EaseType)args["easeType"] == EaseType.easeInOutQuad)
		{
			t = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		}
		object from = args["from"], to = args["to"];
		object value = from is Vector2
			? (object)new Vector2(((Vector2)from).x + (((Vector2)to).x - ((Vector2)from).x) * t, ((Vector2)from).y + (((Vector2)to).y - ((Vector2)from).y) * t)
			: System.Convert.ToSingle(from) + (System.Convert.ToSingle(to) - System.Convert.ToSingle(from)) * t;
		GameObject receiver = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
		if (args.ContainsKey("onupdate") && receiver != null) receiver.SendMessage((string)args["onupdate"], value);
		if (elapsed >= time) Destroy(this);
	}
}

public static class DeployGateSDK
{
	public static void Install() { Engine.Print("log DeployGateSDK.Install"); }
}

public static class SocialConnector
{
	public static void Share(string text, string url, string textureUrl) { Engine.Print("share " + text + " " + url + " " + textureUrl); }
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Engine.Print("analytics " + customEventName + " " + MiniJSON.Json.Serialize(eventData));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady() { return true; }

		/// <summary>The ad is watched to its end.</summary>
		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Print("ad " + placementId + " " + ShowResult.Finished);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
