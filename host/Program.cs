// The host: runs the engine loop, feeds the commands' input and prints the screen. It stands in
// for what Unity and a player's finger do; nothing here is part of the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	const float FRAME = 1f / 60f;

	public static int Main(string[] args)
	{
		string scene = "Loading";
		TextReader input = Console.In;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--script") input = new StreamReader(args[++i]);
			else scene = args[i];
		}
		Layouts.Register();
		Engine.LoadScene(scene);
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Execute(line); }
			catch (Exception e) { Console.WriteLine("Error: " + (e is TargetInvocationException t ? t.InnerException : e)); }
		}
		return 0;
	}

	/// <summary>Runs one command line.</summary>
	public static void Execute(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "wait": Wait(Number(w[1])); break;
			case "screen": Screen(); break;
			case "find":
				foreach (GameObject go in Find(w[1])) Console.WriteLine(Path(go) + " at " + go.transform.position);
				break;
			case "send": Send(One(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); Frames(1); break;
			case "set": SetField(One(w[1]), w[2], w.Skip(3).ToArray()); break;
			case "drag": Drag(One(w[1]), new Vector3(Number(w[2]), Number(w[3]), 0f)); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Frames(1); break;
			case "pause": Broadcast("OnApplicationPause", true); Broadcast("OnApplicationPause", false); break;
			case "quit": Broadcast("OnApplicationQuit", null); Application.Quit(); break;
			default: Console.WriteLine("Error: unknown command " + w[0]); break;
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Frames(int count) { for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame(FRAME); }
	static void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds * 60f))); }

	static string Path(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
		return path;
	}

	static void Screen()
	{
		Console.WriteLine("scene: " + (global::Scene.CurrentName ?? Engine.LoadedLevel));
		foreach (string popup in global::Scene.PopupNames) Console.WriteLine("popup: " + popup);
		foreach (GameObject go in Engine.ActiveObjects())
		{
			tk2dTextMesh label = go.GetComponent<tk2dTextMesh>();
			if (label != null && label.enabled && label.text.Length > 0) Console.WriteLine(Path(go) + ": " + label.text);
		}
	}

	/// <summary>Active objects named so, with or without "(Clone)", or "name#n" for the n-th.</summary>
	public static List<GameObject> Find(string spec)
	{
		string name = spec;
		int index = -1;
		int hash = spec.LastIndexOf('#');
		if (hash > 0) { name = spec.Substring(0, hash); index = int.Parse(spec.Substring(hash + 1)); }
		List<GameObject> found = Engine.ActiveObjects().Where(g => g.name == name || g.name == name + "(Clone)").ToList();
		if (index < 0) return found;
		return index < found.Count ? new List<GameObject> { found[index] } : new List<GameObject>();
	}

	static GameObject One(string spec)
	{
		GameObject go = Find(spec).FirstOrDefault();
		if (go == null) throw new ArgumentException("no active object " + spec);
		return go;
	}

	/// <summary>SendMessage, with the argument read as the receiving method's parameter type; for a
	/// component, the argument names the object that holds it.</summary>
	static void Send(GameObject go, string method, string arg)
	{
		object value = null;
		if (arg != null)
		{
			foreach (Component c in go.GetComponentsInChildren<Component>().Where(c => c.gameObject == go))
			{
				MethodInfo m = Engine.FindMethod(c.GetType(), method);
				if (m == null || m.GetParameters().Length != 1) continue;
				Type type = m.GetParameters()[0].ParameterType;
				value = typeof(Component).IsAssignableFrom(type) ? One(arg).GetComponent(type) : Parse(type, new[] { arg });
				break;
			}
		}
		go.SendMessage(method, value);
	}

	static void Broadcast(string method, object arg)
	{
		foreach (GameObject go in Engine.ActiveObjects().ToArray()) go.SendMessage(method, arg);
	}

	/// <summary>Sets Component.field[.field] as the inspector would.</summary>
	static void SetField(GameObject go, string path, string[] values)
	{
		string[] parts = path.Split('.');
		object target = go.GetComponentsInChildren<Component>().First(c => c.gameObject == go && c.GetType().Name == parts[0]);
		for (int i = 1; i < parts.Length; i++)
		{
			MemberInfo member = Member(target.GetType(), parts[i]);
			if (i == parts.Length - 1) { Assign(target, member, Parse(MemberType(member), values)); break; }
			target = Value(target, member);
		}
	}

	static MemberInfo Member(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			MemberInfo m = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
			if (m != null) return m;
		}
		throw new MissingMemberException(type.Name, name);
	}

	static Type MemberType(MemberInfo m) { return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType; }
	static object Value(object target, MemberInfo m) { return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target); }
	static void Assign(object target, MemberInfo m, object value)
	{
		if (m is FieldInfo f) f.SetValue(target, value); else ((PropertyInfo)m).SetValue(target, value);
	}

	/// <summary>Numbers, bool, string, enum names, and points written "x,y x,y …".</summary>
	static object Parse(Type type, string[] values)
	{
		if (type == typeof(string)) return string.Join(" ", values);
		if (type.IsEnum) return Enum.Parse(type, values[0], true);
		if (type == typeof(bool)) return bool.Parse(values[0]);
		if (type == typeof(Vector3) || type == typeof(Vector2)) return Convert(type, Point(values[0]));
		if (type == typeof(List<Vector3>)) return values.Select(Point).ToList();
		if (type == typeof(Vector2[])) return values.Select(v => (Vector2)Point(v)).ToArray();
		if (type == typeof(Vector3[])) return values.Select(Point).ToArray();
		return System.Convert.ChangeType(values[0], type, CultureInfo.InvariantCulture);
	}

	static object Convert(Type type, Vector3 v) { return type == typeof(Vector2) ? (object)(Vector2)v : v; }

	static Vector3 Point(string s)
	{
		float[] xyz = s.Split(',').Select(Number).ToArray();
		return new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0f);
	}

	/// <summary>Presses on the object, moves the pointer to world x,y over a few frames, releases.</summary>
	static void Drag(GameObject go, Vector3 to)
	{
		Camera cam = Camera.main;
		Vector3 from = go.transform.position;
		Input.SetPointer(cam.WorldToScreenPoint(from), true);
		Frames(1);
		const int steps = 10;
		for (int i = 1; i <= steps; i++)
		{
			Input.SetPointer(cam.WorldToScreenPoint(Vector3.Lerp(from, to, (float)i / steps)), true);
			Frames(1);
		}
		Input.SetPointer(cam.WorldToScreenPoint(to), false);
		Frames(1);
	}
}
