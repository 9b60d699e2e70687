// Example host: runs the game's frames on the engine stand-in, driven by an input script, one
// command a line: "wait S", "click X Y", "press X Y", "move X Y", "release X Y", "tap NAME",
// "hold KEY S", "show", "prefs", "where NAME" (position, heading and screen point). Screen points
// are pixels of the 1024x768 screen, origin at the lower left. It prints each scene load, OpenURL,
// Quit and the engine's log lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class Runner
{
	public readonly StringBuilder sbOut = new StringBuilder();
	readonly TextWriter writer;

	public Runner(string _sPrefsPath, TextWriter _writer)
	{
		writer = _writer;
		Engine.Log = Print;
		PlayerPrefs.Open(_sPrefsPath);
		Scenes.Register();
		Engine.Start("Logo");
	}

	public void Print(string _sLine)
	{
		sbOut.AppendLine(_sLine);
		if (writer != null) writer.WriteLine(_sLine);
	}

	public void Frames(int _iCount) { for (int i = 0; i < _iCount && !Engine.bQuit; i++) Engine.Frame(); }
	public void Wait(float _fSeconds) { Frames(Mathf.CeilToInt(_fSeconds / Engine.fFrame)); }

	public void Press(float _fX, float _fY) { Input.SetMouse(new Vector3(_fX, _fY, 0), true); Frames(1); }
	public void Move(float _fX, float _fY) { Input.SetMouse(new Vector3(_fX, _fY, 0), true); Frames(1); }
	public void Release(float _fX, float _fY) { Input.SetMouse(new Vector3(_fX, _fY, 0), false); Frames(2); }
	public void Click(float _fX, float _fY) { Press(_fX, _fY); Release(_fX, _fY); }

	// clicks where the main camera sees the named object
	public bool Tap(string _sName)
	{
		GameObject go = Find(_sName);
		if (go == null || Camera.main == null) { Print("[runner] nothing named " + _sName + " to tap"); return false; }
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		Click(p.x, p.y);
		return true;
	}

	public void Hold(KeyCode _key, float _fSeconds)
	{
		Input.SetKeys(new[] { _key });
		Wait(_fSeconds);
		Input.SetKeys(new KeyCode[0]);
	}

	// each active GUITexture's name and rect and each active GUIText's text, top to bottom
	public string Show()
	{
		List<KeyValuePair<Vector2, string>> lines = new List<KeyValuePair<Vector2, string>>();
		foreach (GameObject go in Engine.AllObjects())
		{
			if (!go.active) continue;
			GUITexture tex = go.GetComponent<GUITexture>();
			if (tex != null && tex.enabled)
			{
				Rect r = tex.pixelInset;
				lines.Add(new KeyValuePair<Vector2, string>(new Vector2(r.x, r.y + r.height / 2), string.Format(CultureInfo.InvariantCulture, "  [{0}] x={1:F0} y={2:F0} w={3:F0} h={4:F0}", go.name.Replace("(Clone)", ""), r.x, r.y, r.width, r.height)));
			}
			GUIText txt = go.GetComponent<GUIText>();
			if (txt != null && txt.enabled && txt.text.Length > 0)
				lines.Add(new KeyValuePair<Vector2, string>(txt.pixelOffset, string.Format(CultureInfo.InvariantCulture, "  \"{0}\" at {1:F0},{2:F0}", txt.text.Replace("\n", " / "), txt.pixelOffset.x, txt.pixelOffset.y)));
		}
		lines.Sort((a, b) => a.Key.y != b.Key.y ? b.Key.y.CompareTo(a.Key.y) : a.Key.x.CompareTo(b.Key.x));
		StringBuilder sb = new StringBuilder("--- screen (" + Application.loadedLevelName + ") ---\n");
		foreach (KeyValuePair<Vector2, string> l in lines) sb.Append(l.Value).Append('\n');
		return sb.ToString().TrimEnd('\n');
	}

	// the first active object of that name, a copy's "(Clone)" left aside
	public GameObject Find(string _sName)
	{
		foreach (GameObject go in Engine.AllObjects()) if (go.active && go.name.Replace("(Clone)", "") == _sName) return go;
		return null;
	}

	// the named object's position and heading, to see it move and turn, and the screen point where the main camera sees it
	public string Where(string _sName)
	{
		GameObject go = Find(_sName);
		if (go == null) return "[runner] nothing named " + _sName;
		string sWhere = string.Format(CultureInfo.InvariantCulture, "  {0} at {1:F1},{2:F1},{3:F1} heading {4:F0}", _sName, go.transform.position.x, go.transform.position.y, go.transform.position.z, Math.Atan2(go.transform.forward.x, go.transform.forward.z) * 180 / Math.PI);
		if (Camera.main == null) return sWhere;
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		return sWhere + string.Format(CultureInfo.InvariantCulture, ", on screen at {0:F0},{1:F0}", p.x, p.y);
	}

	public string Prefs()
	{
		StringBuilder sb = new StringBuilder("--- prefs ---\n");
		foreach (KeyValuePair<string, object> kv in PlayerPrefs.All()) sb.Append("  ").Append(kv.Key).Append(" = ").Append(kv.Value).Append('\n');
		return sb.ToString().TrimEnd('\n');
	}

	public void Run(TextReader _script)
	{
		string sLine;
		while ((sLine = _script.ReadLine()) != null && !Engine.bQuit)
		{
			string[] t = sLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (t.Length == 0 || t[0].StartsWith("#")) continue;
			Print("> " + sLine.Trim());
			switch (t[0])
			{
				case "wait": Wait(F(t[1])); break;
				case "click": Click(F(t[1]), F(t[2])); break;
				case "press": Press(F(t[1]), F(t[2])); break;
				case "move": Move(F(t[1]), F(t[2])); break;
				case "release": Release(F(t[1]), F(t[2])); break;
				case "tap": Tap(t[1]); break;
				case "hold": Hold((KeyCode)Enum.Parse(typeof(KeyCode), t[1]), F(t[2])); break;
				case "show": Print(Show()); break;
				case "prefs": Print(Prefs()); break;
				case "where": Print(Where(t[1])); break;
				default: Print("[runner] unknown command " + t[0]); break;
			}
		}
	}
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
