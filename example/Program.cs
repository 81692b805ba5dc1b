using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;

/// <summary>
/// The start: registers the scenes, loads SceneWarmUp as the engine does and runs the frame loop
/// until it hands over to the title, then reads the player's commands, one a line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Boot();
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	public static void Boot()
	{
		Engine.LoadScene("SceneWarmUp");
		for (int i = 0; i < 500 && Engine.CurrentScene == "SceneWarmUp"; ++i) Engine.Step();
	}

	/// <summary>Runs one command: load, wait, send, touch, move, release, key, keyup, show or network.</summary>
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		switch (words[0])
		{
			case "load":
				Engine.LoadScene(words[1]);
				break;
			case "wait":
				Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "send":
				GameObject target = Named(words[1], true);
				if (target == null) Engine.Print("log no active object " + words[1]);
				else target.SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
				break;
			// Each pointer event takes a frame, so a touch and the drag after it are seen apart.
			case "touch":
				Input.Press(Number(words[1]), Number(words[2]));
				Engine.Step();
				break;
			case "move":
				Input.MoveTo(Number(words[1]), Number(words[2]));
				Engine.Step();
				break;
			case "release":
				Input.Release();
				Engine.Step();
				break;
			case "key":
			case "keyup":
				Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[0] == "key");
				break;
			case "show":
				string name = line.Trim().Substring(4).Trim();
				GameObject shown = Named(name, false);
				if (shown == null) Engine.Print("log no object " + name);
				else Show(shown.transform, 0);
				break;
			case "network":
				Engine.Reachability = (NetworkReachability)Enum.Parse(typeof(NetworkReachability), words[1], true);
				break;
			default:
				Engine.Print("log unknown command " + words[0]);
				break;
		}
	}

	/// <summary>
	/// The object a command names: NAME is the first of that name (for send, the first active one);
	/// NAME#N is the Nth, counted from 1 in the order that show lists them.
	/// </summary>
	static GameObject Named(string word, bool active)
	{
		int hash = word.LastIndexOf('#'), n;
		if (hash < 0 || !int.TryParse(word.Substring(hash + 1), out n)) return active ? GameObject.Find(word) : Engine.Objects.FirstOrDefault(o => o.name == word);
		GameObject nth = Engine.Objects.Where(o => o.name == word.Substring(0, hash)).ElementAtOrDefault(n - 1);
		return active && nth != null && !nth.activeInHierarchy ? null : nth;
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>An event's argument: int, float, bool, "x,y" as a Vector2, else text.</summary>
	static object Argument(string word)
	{
		int i;
		float f;
		bool b;
		string[] xy = word.Split(',');
		if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(word, out b)) return b;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return new Vector2(f, Number(xy[1]));
		return word;
	}

	/// <summary>An object and its children: active state, position and what each shows.</summary>
	static void Show(Transform t, int depth)
	{
		GameObject o = t.gameObject;
		var line = new StringBuilder("show " + new string(' ', depth * 2) + o.name);
		line.Append(o.activeSelf ? " active" : " inactive");
		line.Append(" pos=" + t.localPosition);
		var text = o.GetComponent<Text>();
		if (text != null) line.Append(" text=\"" + text.text + "\"");
		var image = o.GetComponent<Image>();
		if (image != null)
		{
			line.Append(" sprite=" + (image.sprite == null ? "none" : image.sprite.name));
			if (image.color.a < 1f) line.Append(" alpha=" + image.color.a.ToString("0.##", CultureInfo.InvariantCulture));
			if (!image.enabled) line.Append(" disabled");
		}
		var slider = o.GetComponent<Slider>();
		if (slider != null) line.Append(" value=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
		var scroll = o.GetComponent<ScrollRect>();
		if (scroll != null) line.Append(" vertical=" + scroll.verticalNormalizedPosition.ToString("0.##", CultureInfo.InvariantCulture));
		var button = o.GetComponent<Button>();
		if (button != null) line.Append(" interactable=" + button.interactable.ToString().ToLowerInvariant());
		var animator = o.GetComponent<Animator>();
		if (animator != null && animator.state != null) line.Append(" anim=" + animator.state);
		Transform digits = o.GetComponent<PictureNumber>() != null ? t.FindChild("Number") : null;
		if (digits != null)
		{
			line.Append(" number=" + string.Concat(digits.Cast<Transform>()
				.Where(d => d.gameObject.activeSelf && d.GetComponent<Image>().sprite != null)
				.Select(d => d.GetComponent<Image>().sprite.name)));
		}
		Engine.Print(line.ToString());
		foreach (Transform child in t)
		{
			if (child != digits) Show(child, depth + 1);
		}
	}
}
