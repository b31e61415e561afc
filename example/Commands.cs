using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The command language: the player's taps, keys and pinches, the HUD handlers a scene wires, the
/// passing of time and a look at components.
/// </summary>
public static class Commands {
	public static void Run(string line) {
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return;
		Console.WriteLine("> " + line);
		// Words, or text in double quotes (kept with its quotes: a call passes it as a string).
		string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value).ToArray();
		try {
			switch (words[0]) {
				case "click":
					Find(words[1]).GetComponent<Button>().onClick.Invoke();
					Host.Frame();
					break;
				case "key":
					Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					Host.Frame();
					Host.Frame();
					break;
				case "pinch":
					Pinch(float.Parse(words[1], CultureInfo.InvariantCulture));
					Host.Frame();
					break;
				case "call":
					Call(Find(words[1]), words[2], words.Skip(3).ToArray());
					Host.Frame();
					break;
				case "wait":
					Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "fps":
					float fps = float.Parse(words[1], CultureInfo.InvariantCulture);
					if (!(fps > 0))
						throw new ArgumentException("fps must be above 0");
					Host.deltaTime = 1f / fps;
					break;
				case "show":
					Show(words[1]);
					break;
				default:
					Console.WriteLine("error: unknown command " + words[0]);
					break;
			}
		} catch (Exception e) {
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Console.WriteLine("error: " + e.Message);
		}
	}

	static GameObject Find(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null)
			throw new ArgumentException("no active object " + name);
		return go;
	}

	/// <summary>
	/// Two fingers on one line, moving apart by delta pixels this frame.
	/// </summary>
	static void Pinch(float delta) {
		Touch left = new Touch { position = new Vector2(200 - delta / 2, 300), deltaPosition = new Vector2(-delta / 2, 0) };
		Touch right = new Touch { position = new Vector2(400 + delta / 2, 300), deltaPosition = new Vector2(delta / 2, 0), fingerId = 1 };
		Host.SetTouches(left, right);
	}

	/// <summary>
	/// The first method of that name that the arguments fit; parameters left out take their
	/// defaults.
	/// </summary>
	static void Call(GameObject go, string target, string[] args) {
		string[] parts = target.Split('.');
		Type type = GameType(parts[0]);
		Component component = go.GetComponent(type);
		if (component == null)
			throw new ArgumentException(go.name + " has no " + parts[0]);
		Exception failure = new ArgumentException("no method " + target + " with " + args.Length + " arguments");
		foreach (MethodInfo method in type.GetMethods().Where(m => m.Name == parts[1])) {
			ParameterInfo[] ps = method.GetParameters();
			if (args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional))
				continue;
			object[] values;
			try {
				values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			} catch (Exception e) {
				failure = e;
				continue;
			}
			method.Invoke(component, values);
			return;
		}
		throw failure;
	}

	/// <summary>
	/// Text in quotes passes only as a string, and a number only as a number.
	/// </summary>
	static object Convert(string word, Type type) {
		bool quoted = word.Length > 1 && word.StartsWith("\"") && word.EndsWith("\"");
		bool number = double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
		if (type == typeof(string) && quoted)
			return word.Substring(1, word.Length - 2);
		if (type == typeof(string) && !number)
			return word;
		if (type == typeof(string) || quoted)
			throw new ArgumentException(word + " is not a " + type.Name);
		if (type.IsEnum)
			return Enum.Parse(type, word);
		if (type == typeof(GameObject))
			return Find(word);
		if (typeof(Component).IsAssignableFrom(type))
			return Find(word).GetComponent(type);
		return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	static Type GameType(string name) {
		Type type = typeof(Game).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
		if (type == null)
			throw new ArgumentException("unknown component " + name);
		return type;
	}

	/// <summary>
	/// For each active object with that component: its name and the component's public fields, and
	/// the public properties an engine component shows in the inspector.
	/// </summary>
	static void Show(string name) {
		Type type = GameType(name);
		foreach (GameObject go in Host.SceneObjects.Where(g => g.activeInHierarchy).ToList()) {
			foreach (Component c in go.GetComponents<Component>().Where(x => type.IsInstanceOfType(x))) {
				StringBuilder sb = new StringBuilder(go.name + ":");
				foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
					sb.Append(" " + f.Name + "=" + Text(f.GetValue(c)));
				if (type.Assembly == typeof(GameObject).Assembly) {
					foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.GetIndexParameters().Length == 0))
						sb.Append(" " + p.Name + "=" + Text(p.GetValue(c)));
				}
				Console.WriteLine(sb.ToString());
			}
		}
	}

	static string Text(object value) {
		if (value is Text label && label)
			return "\"" + label.text + "\"";
		if (value is UnityEngine.Object o)
			return o ? o.name : "null";
		if (value == null)
			return "null";
		if (value is string s)
			return "\"" + s + "\"";
		if (value is IFormattable f)
			return f.ToString(null, CultureInfo.InvariantCulture);
		if (value is IEnumerable list)
			return "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]";
		return value.ToString();
	}
}
