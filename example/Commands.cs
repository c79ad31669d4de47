// The host's input: reads one typed command (wait, tap, key, click, screen) and runs it on the
// engine stand-in, the way a player's taps, keys and button presses reach the game.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	const string USAGE = "usage: wait SECONDS | tap | key NAME | click OBJECT [METHOD [ARG]] | screen";

	public static void run (string line)
	{
		string[] words = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		try {
			switch (words [0]) {
			case "wait":
				float seconds;
				if (words.Length != 2 || !float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
					EngineHost.Print (USAGE);
					return;
				}
				EngineHost.RunSeconds (seconds);
				break;
			case "tap":
				EngineHost.QueueMouseDown (0);
				EngineHost.RunFrame ();
				break;
			case "key":
				KeyCode key;
				if (words.Length != 2 || !Enum.TryParse<KeyCode> (words [1], true, out key)) {
					EngineHost.Print (words.Length == 2 ? "key: no key named " + words [1] : USAGE);
					return;
				}
				EngineHost.QueueKey (key);
				EngineHost.RunFrame ();
				break;
			case "click":
				if (words.Length < 2 || words.Length > 4) {
					EngineHost.Print (USAGE);
					return;
				}
				if (words.Length == 2) {
					press (words [1]);
				} else {
					click (words [1], words [2], words.Length == 4 ? words [3] : null);
				}
				// The press takes its frame, as taps do: objects it showed start there.
				EngineHost.RunFrame ();
				break;
			case "screen":
				foreach (string shown in EngineHost.DescribeScreen ())
					EngineHost.Print (shown);
				break;
			default:
				EngineHost.Print (USAGE);
				break;
			}
		} catch (Exception e) {
			printException (e);
		}
	}

	/// <summary>
	/// A press of the Button on the active object: its click event's calls, in order.
	/// </summary>
	static void press (string objectName)
	{
		GameObject target = GameObject.Find (objectName);
		Button button = target != null ? target.GetComponent<Button> () : null;
		if (button == null) {
			EngineHost.Print (target == null ? "click: no active object named " + objectName : "click: no button on " + objectName);
			return;
		}
		button.onClick.Invoke ();
	}

	/// <summary>
	/// A button press: the first component on the active object that has a public METHOD taking no
	/// argument or one (int, float, bool or string) is called.
	/// </summary>
	static void click (string objectName, string methodName, string arg)
	{
		GameObject target = GameObject.Find (objectName);
		// A scene's button may also target a hidden object (the ball store opens itself).
		foreach (GameObject hidden in EngineHost.AllObjects ()) {
			if (target == null && hidden.name == objectName)
				target = hidden;
		}
		if (target == null) {
			EngineHost.Print ("click: no object named " + objectName);
			return;
		}
		// Behaviour rather than MonoBehaviour: the stand-in's UI parts (Scrollbar, Slider) are
		// Behaviours, and their property setters (set_value) are button targets too.
		foreach (Behaviour component in target.GetComponents<Behaviour> ()) {
			MethodInfo method = findMethod (component.GetType (), methodName, arg != null);
			if (method == null)
				continue;
			ParameterInfo[] parameters = method.GetParameters ();
			object[] values = new object[parameters.Length];
			if (parameters.Length == 1) {
				values [0] = arg != null ? convert (arg, parameters [0].ParameterType) : parameters [0].DefaultValue;
				if (values [0] == null && parameters [0].ParameterType != typeof(string)) {
					EngineHost.Print ("click: " + arg + " is not a " + parameters [0].ParameterType.Name);
					return;
				}
			}
			try {
				method.Invoke (method.IsStatic ? null : component, values);
			} catch (TargetInvocationException e) {
				printException (e.InnerException);
			}
			return;
		}
		EngineHost.Print ("click: no public method " + methodName + (arg != null ? " taking one argument" : "") + " on " + objectName);
	}

	/// <summary>
	/// With an argument, a one-parameter method; without, a parameterless one, else one whose only
	/// parameter is optional.
	/// </summary>
	static MethodInfo findMethod (Type type, string name, bool hasArg)
	{
		MethodInfo optional = null;
		foreach (MethodInfo method in type.GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)) {
			if (method.Name != name)
				continue;
			ParameterInfo[] parameters = method.GetParameters ();
			if (hasArg && parameters.Length == 1 && isSimple (parameters [0].ParameterType))
				return method;
			if (!hasArg && parameters.Length == 0)
				return method;
			if (!hasArg && parameters.Length == 1 && parameters [0].HasDefaultValue && optional == null)
				optional = method;
		}
		return optional;
	}

	static bool isSimple (Type type)
	{
		return type == typeof(int) || type == typeof(float) || type == typeof(bool) || type == typeof(string);
	}

	/// <summary>
	/// ARG as the parameter's type; null when it can't be read as one.
	/// </summary>
	static object convert (string arg, Type type)
	{
		if (type == typeof(int)) {
			int i;
			return int.TryParse (arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? (object)i : null;
		}
		if (type == typeof(float)) {
			float f;
			return float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (object)f : null;
		}
		if (type == typeof(bool)) {
			bool b;
			return bool.TryParse (arg, out b) ? (object)b : null;
		}
		return arg;
	}

	/// <summary>
	/// A script's exception is shown (type, message, where) and the run goes on, as in Unity's
	/// console.
	/// </summary>
	static void printException (Exception e)
	{
		string where = string.Empty;
		if (e.StackTrace != null) {
			where = e.StackTrace.Split ('\n') [0].Trim ();
		}
		EngineHost.Print ("exception " + e.GetType ().Name + ": " + e.Message + (where.Length > 0 ? " (" + where + ")" : ""));
	}
}
