// Stand-in for the Unity player, not Unity itself: the scene table, what a scene holds for the
// scripts' public fields, the frames, the typed commands of shared/PLAYER.md and the screen print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public class Player
{
	// Scene name -> the scripts it carries; every scene also has a main camera carrying Touch.
	public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
	{
		{ "MainScene", new[] { typeof(mainscenecode1) } },
		{ "RegScene", new[] { typeof(RegScene) } },
		{ "CopyrightScene", new[] { typeof(CopyrightScene) } },
		{ "InitScene", new[] { typeof(InitScene) } },
		{ "BackupScene", new[] { typeof(BackupScene) } },
		{ "LearnMain", new[] { typeof(LearnMain) } },
		{ "LearnSpell", new[] { typeof(LearnSpell) } },
		{ "LearnListen", new[] { typeof(LearnListen), typeof(HHFtimer) } },
		{ "selecttestScene", new[] { typeof(selecttest) } },
		{ "t1Scene", new[] { typeof(t1SceneCode), typeof(HHFtimer) } },
		{ "t2Scene", new[] { typeof(t2SceneCode), typeof(HHFtimer) } },
		{ "t3Scene", new[] { typeof(t3SceneCode), typeof(HHFtimer) } },
		{ "t4Scene", new[] { typeof(t4SceneCode), typeof(HHFtimer) } },
		{ "t5Scene", new[] { typeof(t5SceneCode), typeof(HHFtimer) } },
		{ "t6Scene", new[] { typeof(t6SceneCode), typeof(HHFtimer) } },
		{ "FinalScoreScene", new[] { typeof(FinalScoreCode) } },
		{ "anasel", new[] { typeof(AnaSelCode) } },
		{ "anaT1", new[] { typeof(anaT1Code) } },
		{ "anaT2", new[] { typeof(anaT2Code) } },
		{ "anaT3", new[] { typeof(anaT3Code) } },
		{ "anaT4", new[] { typeof(anaT4Code) } },
		{ "anaT5", new[] { typeof(anaT5Code) } },
		{ "anaT6", new[] { typeof(anaT6Code) } },
	};

	public readonly List<string> Errors = new List<string>();
	bool lastFrameWaited;

	// Opens MainScene; progress files and PlayerPrefs are kept in dataFolder.
	public Player(string dataFolder)
	{
		Engine.Reset(dataFolder, Build);
		Engine.LoadLevel("MainScene");
		Settle();
	}

	public bool Ended
	{
		get { return Engine.ended; }
	}

	static void Build(string name)
	{
		GameObject holder = new GameObject(name);
		foreach (Type script in Scenes[name]) Fill(holder.Attach(script));
		GameObject camera = new GameObject("Main Camera");
		camera.Attach(typeof(Camera));
		camera.Attach(typeof(global::Touch));
	}

	// A scene gives public fields left empty a blank GUISkin or Texture, "" or an empty array.
	static void Fill(Component script)
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(script) != null) continue;
			// Unity also gives public string and array fields "" and empty arrays, but it leaves
			// an unassigned GUISkin or Texture reference null; here such a field gets a blank
			// object, so a script drawing with it meets no null.
			if (f.FieldType == typeof(GUISkin)) f.SetValue(script, new GUISkin());
			else if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture());
			else if (f.FieldType == typeof(string)) f.SetValue(script, "");
			else if (f.FieldType.IsArray) f.SetValue(script, Array.CreateInstance(f.FieldType.GetElementType(), new int[f.FieldType.GetArrayRank()]));
		}
	}

	// Runs one command of shared/PLAYER.md and the frames after it, then returns the screen.
	public string Run(string command)
	{
		string[] w = command.Trim().Split(new[] { ' ' }, 3);
		switch (w[0])
		{
			case "click":
			case "type":
			case "set":
				GUI.input = new GUI.PlayerInput { command = w[0], index = int.Parse(w[1]), value = w.Length > 2 ? w[2] : "" };
				Frame();
				break;
			case "key":
				Event.pendingKey = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
				Frame();
				break;
			case "wait":
				float seconds = float.Parse(w[1], CultureInfo.InvariantCulture);
				// Game time moves 0.02 s a frame and not with the clock, so wait 1 runs about 50
				// frames at once rather than over one real second as in Unity.
				for (float t = 0; t < seconds && !Engine.ended; t += Engine.FrameTime) Frame();
				break;
			case "pause":
				Engine.SendAll("OnApplicationPause", true);
				Frame();
				break;
			case "quit":
				Engine.RequestQuit();
				break;
			case "touch":
				string[] n = command.Trim().Split(' ').Skip(1).ToArray();
				Func<int, float> at = k => float.Parse(n[k], CultureInfo.InvariantCulture);
				Input.current = Enumerable.Range(0, n.Length / 5).Select(i => new UnityEngine.Touch(
					(TouchPhase)Enum.Parse(typeof(TouchPhase), n[5 * i]),
					new Vector2(at(5 * i + 1), at(5 * i + 2)), new Vector2(at(5 * i + 3), at(5 * i + 4)))).ToArray();
				Frame();
				break;
			default:
				return "unknown command: " + command + "\n";
		}
		Settle();
		return Screen();
	}

	void Frame()
	{
		if (Engine.ended) return;
		lastFrameWaited = WWW.AnyPending;
		if (WWW.BeginFrame()) Thread.Sleep(2);
		Engine.Frame();
	}

	// Frames until no web request is pending and a newly loaded scene has been drawn.
	void Settle()
	{
		DateTime limit = DateTime.Now.AddSeconds(30);
		while (!Engine.ended && (lastFrameWaited || Engine.levelLoaded || WWW.AnyPending) && DateTime.Now < limit) Frame();
	}

	public string Screen()
	{
		StringBuilder screen = new StringBuilder("== " + Engine.loadedLevel + " ==");
		Camera camera = Camera.main;
		Vector3 p = camera == null ? new Vector3() : camera.transform.position;
		if (p.x != 0 || p.y != 0 || p.z != 0) screen.Append(string.Format(CultureInfo.InvariantCulture, " camera {0:0.###},{1:0.###},{2:0.###}", p.x, p.y, p.z));
		screen.AppendLine();
		foreach (string line in GUI.drawn.Concat(Engine.log)) screen.AppendLine(line);
		Errors.AddRange(Engine.log.Where(line => line.StartsWith("error")));
		Engine.log.Clear();
		if (Engine.ended) screen.AppendLine("== quit ==");
		return screen.ToString();
	}

	public static void Main(string[] args)
	{
		Player player = new Player(args.Length > 0 ? args[0] : "playerdata");
		Console.Write(player.Screen());
		string line;
		while (!player.Ended && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() != "") Console.Write(player.Run(line));
		}
	}
}
