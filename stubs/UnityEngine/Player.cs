// The screen and the player's hands: loads the first scene, then reads commands from standard
// input, one a line: show, click NAME, click Class.Method [args], type NAME TEXT, wait SECONDS, load SCENE, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Player
	{
		public static void Run(string firstScene) { Run(firstScene, Console.In, Console.Out); }

		public static void Run(string firstScene, TextReader input, TextWriter output)
		{
			if (Engine.SceneClass(firstScene) == null)
			{
				output.WriteLine("The scene's class " + firstScene + " is missing: nothing to start.");
				return;
			}
			LoadScene(firstScene);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0) continue;
				if (line == "quit") break;
				output.WriteLine("> " + line);
				try { output.Write(Command(line)); }
				catch (Exception e) { output.WriteLine(e.Message); }
			}
		}

		/// <summary>Runs one console command and returns what it prints.</summary>
		public static string Command(string line)
		{
			string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			switch (parts[0])
			{
				case "show": return Show();
				case "wait": Wait(float.Parse(parts[1], CultureInfo.InvariantCulture)); return string.Empty;
				case "click":
					string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(2).ToArray();
					return Click(parts[1], args) + "\n";
				case "type": return Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty) + "\n";
				case "load": SceneManagement.SceneManager.LoadScene(parts[1]); Engine.Step(); return "loaded " + parts[1] + "\n";
				default: return "unknown command " + parts[0] + "\n";
			}
		}

		public static void LoadScene(string name) { Engine.OpenScene(name); }

		public static void Wait(float seconds) { Engine.Wait(seconds); }

		static bool Matches((GameObject go, string path) g, string name)
		{
			return g.go.name == name || g.path == name || g.path.EndsWith("/" + name);
		}

		static IEnumerable<GameObject> Active() { return Engine.AllObjects().Where(g => g.activeInHierarchy); }

		/// <summary>The active objects with their paths; a copy after the first on one path has #2, #3, ... on its name.</summary>
		static IEnumerable<(GameObject go, string path)> Paths()
		{
			Dictionary<string, int> copies = new Dictionary<string, int>();
			foreach (GameObject g in Active())
			{
				string path = Engine.PathOf(g);
				int n = copies[path] = copies.GetValueOrDefault(path) + 1;
				yield return (g, n > 1 ? path + "#" + n : path);
			}
		}

		/// <summary>Clicks the active button whose name or path ends with NAME, or calls Class.Method on the active component of that class.</summary>
		public static string Click(string name, params string[] args)
		{
			(Button button, string path) = Paths().Where(g => Matches(g, name)).Select(g => (g.go.Find(typeof(Button)) as Button, g.path)).FirstOrDefault(b => b.Item1 != null && b.Item1.enabled);
			string result;
			if (button != null)
			{
				if (!button.interactable) return "the button " + name + " is not interactable";
				button.onClick.Invoke();
				result = "clicked " + path;
			}
			else if (name.Contains('.'))
				result = CallMethod(name, args);
			else
				return "no active button " + name;
			Engine.Step();
			return result;
		}

		static string CallMethod(string name, string[] args)
		{
			string cls = name.Substring(0, name.LastIndexOf('.')), method = name.Substring(name.LastIndexOf('.') + 1);
			Component target = Active().SelectMany(g => g.components)
				.FirstOrDefault(c => !c.destroyed && c.GetType().Name == cls && (!(c is Behaviour b) || b.enabled));
			System.Type type = target != null ? target.GetType() : Engine.SceneClass(cls);
			if (type == null) return "no active " + cls;
			MethodInfo m = type.GetMethods(BindingFlags.Public | (target != null ? BindingFlags.Instance : BindingFlags.Static))
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) return target == null ? "no active " + cls : "no method " + name + " taking " + args.Length + " arguments";
			object[] values = m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray();
			try { m.Invoke(target, values); }
			catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
			return "called " + name;
		}

		static object Parse(string text, System.Type type)
		{
			if (type == typeof(string)) return text;
			if (type == typeof(GameObject)) return Resources.Load<GameObject>(text);
			if (type.IsEnum) return Enum.Parse(type, text);
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>Sets the text of the active input field whose name or path ends with NAME.</summary>
		public static string Type(string name, string text)
		{
			(InputField field, string path) = Paths().Where(g => Matches(g, name)).Select(g => (g.go.Find(typeof(InputField)) as InputField, g.path)).FirstOrDefault(f => f.Item1 != null);
			if (field == null) return "no active input field " + name;
			field.text = text;
			Engine.Step();
			return "typed into " + path;
		}

		/// <summary>Each active object that shows something: texts, buttons, input fields, image sprites.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			foreach ((GameObject g, string path) in Paths())
			{
				List<string> shown = new List<string>();
				foreach (Component c in g.components)
				{
					if (c.destroyed || (c is Behaviour b && !b.enabled)) continue;
					if (c is Text t && t.text.Length > 0) shown.Add("Text \"" + t.text.Replace("\n", "\\n") + "\"");
					else if (c is Button btn) shown.Add(btn.interactable ? "Button" : "Button (not interactable)");
					else if (c is InputField f) shown.Add("InputField \"" + f.text + "\"");
					else if (c is Image i && i.sprite != null) shown.Add("Image " + i.sprite.name);
				}
				if (shown.Count > 0) sb.AppendLine(path + ": " + string.Join(", ", shown));
			}
			return sb.ToString();
		}
	}
}
