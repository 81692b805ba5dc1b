/*
 * Stand-in for Unity's UI and Audio modules (UnityEngine.UI: Image, Text, Slider, Button,
 * ScrollRect; UnityEngine.Audio: AudioMixer, which keeps and prints each exposed value it is set).
 */
using System.Collections.Generic;
using System.Globalization;
using UnityStub;

namespace UnityEngine.UI
{
	public sealed class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;

		public void SetNativeSize() {}
	}

	public sealed class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public sealed class Slider : Behaviour
	{
		float sliderValue;
		public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp01(value); } }
	}

	public sealed class Button : Behaviour
	{
		public bool interactable = true;
	}

	public sealed class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition;
	}
}

namespace UnityEngine.Audio
{
	/// <summary>A mixer asset: one is shared by the scenes, so its values last for the run.</summary>
	public sealed class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public AudioMixer(string name) { this.name = name; }

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			Engine.Print("mixer " + name + " " + value.ToString("0.##", CultureInfo.InvariantCulture));
			return true;
		}

		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
