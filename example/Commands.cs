// The host's typed commands: one line each, turned into frames, input and application events, as
// a player (or the editor, for `menu` and `show`) would give them. Everything goes out through
// Engine.Print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands
{
	/// <summary>
	/// Runs one command line. Blank lines and lines starting with '#' are skipped. Words split on
	/// spaces and tabs. The command word is matched case-insensitively, while arguments keep their
	/// case. Any exception becomes a printed error, so one bad line does not stop the lines after
	/// it.
	/// </summary>
	public static void Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return;
		string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		string cmd = w[0].ToLowerInvariant();

		// the scripts of a just-loaded first scene start on the first frame
		if (Time.frameCount == 0)
			Engine.Step();

		try
		{
			switch (cmd)
			{
				case "wait":
					// Runs the engine for the given seconds; "wait 2" runs two seconds of frames.
					if (Need(w, 2)) Engine.Run(Num(w[1]));
					return;
				case "click":
				case "press":
				case "release":
					// Button steps a frame itself, so this returns rather than falling through to
					// the shared Step.
					if (Need(w, 2)) Button(cmd, w[1]);
					return;
				case "keydown":
				case "keyup":
					if (Need(w, 2)) Key(w[1], cmd == "keydown");
					return;
				case "axis":
					// Need counts the command word, so 3 means two arguments.
					if (!Need(w, 3)) return;
					Engine.SetAxis(w[1], Num(w[2]));
					// Breaking out of the switch, instead of returning, reaches the Step below,
					// which applies the input.
					break;
				case "mouse":
					if (!Need(w, 3)) return;
					Engine.SetMouse(new Vector3(Num(w[1]), Num(w[2]), 0));
					break;
				case "touch":
					if (!Need(w, 3)) return;
					Engine.Touch(new Vector2(Num(w[1]), Num(w[2])));
					break;
				case "drag":
					if (!Need(w, 3)) return;
					Engine.Drag(new Vector2(Num(w[1]), Num(w[2])));
					break;
				case "untouch":
					Engine.Untouch();
					break;
				case "move":
					if (Need(w, 5)) Move(w);
					return;
				case "show":
					if (Need(w, 2)) Show(w[1]);
					return;
				case "menu":
					// The item is everything after the object name, so it may contain spaces. The
					// search for w[1] starts after the command word, so a name that also appears
					// inside the command is not matched there. For example, "menu Car Reset View"
					// calls Menu("Car", "Reset View").
					if (Need(w, 3)) Menu(w[1], line.Substring(line.IndexOf(w[1], w[0].Length) + w[1].Length).Trim());
					return;
				case "pause":
				case "resume":
					// "pause" sends true and "resume" sends false.
					Engine.SendApplicationEvent("OnApplicationPause", cmd == "pause");
					return;
				case "focus":
				case "unfocus":
					Engine.SendApplicationEvent("OnApplicationFocus", cmd == "focus");
					return;
				case "quit":
					Application.Quit();
					return;
				default:
					Error("unknown command: " + line);
					return;
			}
			// input takes effect on the next frame
			Engine.Step();
		}
		catch (FormatException)
		{
			// Thrown by Num when an argument is not a number.
			Error("bad number in: " + line);
		}
		catch (Exception e)
		{
			Error(e.GetType().Name + ": " + e.Message);
		}
	}

	static void Error(string message)
	{
		Engine.Print("error: " + message);
	}

	static bool Need(string[] w, int count)
	{
		if (w.Length >= count)
			return true;
		Error(w[0] + ": missing argument");
		return false;
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5" reads as one half under any locale.
	/// NumberStyles.Float accepts a sign and an exponent but no thousands separators.
	/// </summary>
	static float Num(string s)
	{
		return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Prints an error itself when nothing is found, so callers only need to return on null.
	/// </summary>
	static GameObject Find(string name)
	{
		GameObject go = Engine.Find(name);
		if (go == null)
			Error("no object named " + name);
		return go;
	}

	static void Button(string cmd, string name)
	{
		GameObject go = Find(name);
		if (go == null)
			return;
		tk2dUIItem item = go.GetComponent<tk2dUIItem>();
		if (item == null)
		{
			Error(name + " is not a UI item");
			return;
		}
		if (cmd == "click")
			item.Click();
		else if (cmd == "press")
			item.Press();
		else
			item.Release();
		Engine.Step();
	}

	static void Key(string name, bool down)
	{
		KeyCode key;
		// Names match case-insensitively. IsDefined rejects numeric strings that TryParse would
		// accept as values outside KeyCode.
		if (!Enum.TryParse<KeyCode>(name, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
		{
			Error("unknown key " + name);
			return;
		}
		Engine.SetKey(key, down);
		Engine.Step();
	}

	// puts a body where the physics would have driven it
	static void Move(string[] w)
	{
		GameObject go = Find(w[1]);
		if (go == null)
			return;
		// Sets the world position. An optional sixth word sets only the yaw and keeps the x and z
		// angles.
		go.transform.position = new Vector3(Num(w[2]), Num(w[3]), Num(w[4]));
		if (w.Length > 5)
		{
			Vector3 e = go.transform.eulerAngles;
			e.y = Num(w[5]);
			go.transform.eulerAngles = e;
		}
		Engine.Step();
	}

	// runs the [ContextMenu(item)] method of the object's components, as the editor does
	static void Menu(string name, string item)
	{
		GameObject go = Find(name);
		if (go == null)
			return;
		// The search stops at the first parameterless method whose ContextMenu text equals the
		// item. Its exception is unwrapped from TargetInvocationException, so the printed type is
		// the method's own.
		foreach (Component c in Components(go))
		{
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				foreach (ContextMenu menu in m.GetCustomAttributes(typeof(ContextMenu), true))
				{
					if (menu.menuItem == item && m.GetParameters().Length == 0)
					{
						try
						{
							m.Invoke(c, null);
						}
						catch (TargetInvocationException e)
						{
							Error(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
						}
						return;
					}
				}
			}
		}
		Error(name + " has no menu item " + item);
	}

	// the components of one object, active or not
	static List<Component> Components(GameObject go)
	{
		// GetComponents also returns disabled components.
		return new List<Component>(go.GetComponents<Component>());
	}

	// ---------------------------------------------------------------- show

	// values shown for the engine's and plug-ins' stand-in components
	static readonly string[] standInValues = {
		"text", "spriteId", "color", "fillAmount", "IsOn", "enabled", "isPlaying", "mute", "pitch", "volume",
		"steerAngle", "motorTorque", "brakeTorque", "isKinematic", "velocity", "isTrigger", "orthographicSize",
		"CurrentClipName", "IsPressed", "scale"
	};

	/// <summary>
	/// Prints one summary line for the object, then one line per component other than Transform.
	/// Components from GameData's assembly list their own public members plus enabled. Every other
	/// component lists only the members named in standInValues.
	/// </summary>
	static void Show(string name)
	{
		GameObject go = Find(name);
		if (go == null)
			return;
		Transform t = go.transform;
		Engine.Print(name + ": active " + go.activeSelf + (go.activeSelf != go.activeInHierarchy ? " (inactive parent)" : "")
			+ ", position " + Format(t.position) + ", yaw " + Format(t.eulerAngles.y) + ", scale " + Format(t.localScale));
		foreach (Component c in Components(go))
		{
			if (c is Transform)
				continue;
			Type type = c.GetType();
			bool own = type.Assembly == typeof(GameData).Assembly;
			StringBuilder sb = new StringBuilder("  " + type.Name + ":");
			int count = 0;
			foreach (MemberInfo m in type.GetMembers(BindingFlags.Instance | BindingFlags.Public))
			{
				if (m.MemberType != MemberTypes.Field && m.MemberType != MemberTypes.Property)
					continue;
				if (own ? !OwnMember(m) : Array.IndexOf(standInValues, m.Name) < 0)
					continue;
				string value;
				if (!Read(c, m, out value))
					continue;
				// The first value is preceded by a space and later ones by a comma, as in "
				// Rigidbody: isKinematic True, velocity (0, 0, 0)". A component with no readable
				// members prints just its name.
				sb.Append(count++ == 0 ? " " : ", ").Append(m.Name).Append(" ").Append(value);
			}
			Engine.Print(sb.ToString());
		}
	}

	// the project's own members, plus enabled
	static bool OwnMember(MemberInfo m)
	{
		// enabled is declared in UnityEngine, so the assembly check alone would drop it.
		if (m.Name == "enabled")
			return true;
		return m.DeclaringType.Assembly == typeof(GameData).Assembly;
	}

	/// <summary>
	/// Returns false, so the member is left out, for indexers, write-only properties, types without
	/// a printed form, and getters that throw.
	/// </summary>
	static bool Read(object target, MemberInfo m, out string value)
	{
		value = null;
		Type type;
		PropertyInfo p = m as PropertyInfo;
		if (p != null)
		{
			if (!p.CanRead || p.GetIndexParameters().Length > 0)
				return false;
			type = p.PropertyType;
		}
		else
		{
			type = ((FieldInfo)m).FieldType;
		}
		if (!(type == typeof(bool) || type == typeof(int) || type == typeof(float) || type == typeof(string) || type.IsEnum
			|| type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color)))
			return false;
		try
		{
			object v = p != null ? p.GetValue(target, null) : ((FieldInfo)m).GetValue(target);
			value = FormatValue(v);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Strings come out quoted; null prints as "null". Bools, ints and enums use ToString.
	/// </summary>
	static string FormatValue(object v)
	{
		if (v == null)
			return "null";
		if (v is float)
			return Format((float)v);
		if (v is Vector3)
			return Format((Vector3)v);
		if (v is Vector2)
		{
			Vector2 v2 = (Vector2)v;
			return "(" + Format(v2.x) + ", " + Format(v2.y) + ")";
		}
		if (v is Color)
		{
			Color c = (Color)v;
			return "RGBA(" + Format(c.r) + ", " + Format(c.g) + ", " + Format(c.b) + ", " + Format(c.a) + ")";
		}
		if (v is string)
			return "\"" + v + "\"";
		return v.ToString();
	}

	static string Format(float f)
	{
		// Gives at most three decimals and drops trailing zeros: 1.5f gives "1.5", 2f gives "2",
		// and 0.12345f gives "0.123".
		return f.ToString("0.###", CultureInfo.InvariantCulture);
	}

	static string Format(Vector3 v)
	{
		return "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";
	}
}
