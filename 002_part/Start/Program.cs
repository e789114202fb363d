using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

// The start: builds the scene (or, with the argument "tweens", the tween demo), runs frames in real
// time and reads one command a line: click NAME, drag NAME DX, type TEXT, call Component.Method
// [args], wait SECONDS, show, quit.
if (args.Contains("tweens"))
{
	Scene.Tweens();
}
else
{
	Scene.Build();
}

BlockingCollection<string> commands = new BlockingCollection<string>();
new Thread(() =>
{
	string line;
	while ((line = Console.ReadLine()) != null)
	{
		commands.Add(line);
	}
	commands.CompleteAdding();
}) { IsBackground = true }.Start();

Stopwatch clock = Stopwatch.StartNew();
double last = 0;
double nextCommand = 0;
while (true)
{
	double now = clock.Elapsed.TotalSeconds;
	Engine.Frame((float)(now - last));
	last = now;
	if (now >= nextCommand && commands.TryTake(out string command))
	{
		// A little time after each command, so that the click gating of the scripts lets the next one in.
		nextCommand = now + 0.2;
		string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : string.Empty;
		string rest = words.Length > 1 ? words[1] : string.Empty;
		if (verb == "quit")
		{
			break;
		}
		Console.WriteLine(Run(verb, rest, ref nextCommand, now));
	}
	else if (commands.IsCompleted && now >= nextCommand)
	{
		break;
	}
	Thread.Sleep(33);
}
Engine.Reset();
return 0;

static string Run(string verb, string rest, ref double nextCommand, double now)
{
	switch (verb)
	{
		case "click":
			return Engine.Click(rest) ? "clicked " + rest : "no active object " + rest;
		case "drag":
			string[] drag = rest.Split(' ');
			return Engine.Drag(drag[0], float.Parse(drag[1], CultureInfo.InvariantCulture)) ? "dragged " + drag[0] : "no draggable object " + drag[0];
		case "type":
			return Engine.Type(rest) ? "typed " + rest : "no keyboard is open";
		case "wait":
			nextCommand = now + double.Parse(rest, CultureInfo.InvariantCulture);
			return "waiting " + rest + " s";
		case "show":
			return Show();
		case "call":
			return Call(rest);
		default:
			return "commands: click NAME, drag NAME DX, type TEXT, call Component.Method [args], wait SECONDS, show, quit";
	}
}

// The stand-in's screen: each active object by its path, with its text; the blank parts of
// placeholders (named by number) only where they carry a text.
static string Show()
{
	System.Text.StringBuilder screen = new System.Text.StringBuilder("-- screen --");
	foreach (GameObject shown in Engine.Objects.Where(o => o.activeInHierarchy).ToArray())
	{
		string text = Text(shown);
		if (text == null && shown.name.All(char.IsDigit))
		{
			continue;
		}
		string path = shown.name;
		for (Transform up = shown.transform.parent; up != null; up = up.parent)
		{
			path = up.name + "/" + path;
		}
		screen.Append("\n" + path + (string.IsNullOrEmpty(text) ? string.Empty : ": " + text));
		Vector3 position = shown.transform.position;
		if (shown.name.StartsWith("Cube") || shown.name == "Target")
		{
			screen.Append(" at " + position + " turned " + shown.transform.eulerAngles + " scaled " + shown.transform.localScale);
		}
	}
	return screen.ToString();
}

static string Text(GameObject shown)
{
	string text = null;
	if (shown.TryGetComponent(typeof(TextMesh), out Component mesh))
	{
		text = ((TextMesh)mesh).text;
	}
	else if (shown.TryGetComponent(typeof(UnityEngine.UI.Text), out Component label))
	{
		text = ((UnityEngine.UI.Text)label).text;
	}
	return string.IsNullOrEmpty(text) ? null : text.Replace("\r\n", " ");
}

// A scene button wired to a public method: the first script of that type in the scene.
static string Call(string rest)
{
	string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	string[] target = words[0].Split('.');
	Type type = typeof(Game).Assembly.GetTypes().FirstOrDefault(t => t.Name == target[0] && typeof(Component).IsAssignableFrom(t));
	UnityEngine.Object script = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
	if (script != null)
	{
		MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length == words.Length - 1);
		if (method == null)
		{
			return "no public method " + words[0] + " with " + (words.Length - 1) + " arguments";
		}
		object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		method.Invoke(script, values);
		return "called " + words[0];
	}
	return "no script " + target[0];
}
