// Test helper: one program run through the player (stubs/Player), against the server stand-in.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
	static readonly string root = Path.Combine(Path.GetTempPath(), "vocab-tests");
	static readonly WebApplication server = StartServer();    // started with the first game
	public readonly Player player;
	public readonly string folder = Path.Combine(root, Guid.NewGuid().ToString("N"));
	public string screen;

	static WebApplication StartServer()
	{
		if (Directory.Exists(root)) Directory.Delete(root, true);
		WebApplication app = VocabServer.Start(0);
		Environment.SetEnvironmentVariable("http_proxy", app.Urls.First());
		return app;
	}

	static readonly FieldInfo[] shared = typeof(pubvar).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
	static readonly object[] atLoad = shared.Select(f => Copy(f.GetValue(null))).ToArray();

	// Arrays copied, and the arrays inside pubvar's structs.
	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value == null || !value.GetType().IsValueType || value.GetType().IsPrimitive) return value;
		object copy = Activator.CreateInstance(value.GetType());
		foreach (FieldInfo f in value.GetType().GetFields()) f.SetValue(copy, Copy(f.GetValue(value)));
		return copy;
	}

	// A fresh start: pubvar's statics as at load, a new data folder unless one is given.
	public Game(string dataFolder = null)
	{
		if (dataFolder != null) folder = dataFolder;
		for (int i = 0; i < shared.Length; i++) shared[i].SetValue(null, Copy(atLoad[i]));
		player = new Player(folder);
		screen = player.Screen();
	}

	public string Run(string command)
	{
		return screen = player.Run(command);
	}

	// The draw-order number of the first control whose line holds text.
	public int Find(string text)
	{
		string line = screen.Split('\n').First(l => l.Contains(text) && char.IsDigit(l[0]));
		return int.Parse(line.Split(' ')[0]);
	}

	// Whether the screen shows text (newlines print as \n).
	public bool Shows(string text)
	{
		return screen.Contains(text.Replace("\n", "\\n"));
	}

	public string Click(string text)
	{
		return Run("click " + Find(text));
	}

	public string Type(string field, string text)
	{
		return Run("type " + Find(field) + " " + text);
	}

	static readonly System.Random random = new System.Random();

	// A permit number no other test has registered.
	public static string NewPermit()
	{
		return "09" + random.Next(10000000, 99999999);
	}

	// RegScene from MainScene: permit, email, password and name, then 注册.
	public string Register(string permit, string name, string email, string password)
	{
		Click("button " + pubvar.StrTable[72]);
		Run("type 5 " + permit);
		Run("type 6 " + email);
		Run("type 7 " + password);
		Run("type 8 " + name);
		return Run("click 12");
	}

	// From LearnMain: new words, the tests' selection with these ticked, OK.
	public string Tests(params int[] ticked)
	{
		Click("button " + pubvar.StrTable[122]);
		Click("button " + pubvar.StrTable[121]);
		for (int t = 1; t <= 6; t++)
		{
			if (pubvar.toggleTxt[t] != ticked.Contains(t)) Run("click " + t);
		}
		return Click("button OK");
	}

	// Answers the shown item of a test scene, rightly or not: test 1 types the word, the others
	// press the option's button.
	public string Answer(bool right)
	{
		if (screen.StartsWith("== t1Scene"))
		{
			Type("field", right ? pubvar.mydic.engword[pubvar.myoptions[0]] : "wrong");
			return Click("button " + pubvar.StrTable[36]);
		}
		int option = right ? pubvar.myoptions[5] : pubvar.myoptions[5] % 4 + 1;
		string label = screen.Split('\n').First(l => l.EndsWith(" label " + option));
		bool voices = screen.StartsWith("== t5Scene") || screen.StartsWith("== t6Scene");
		return Run("click " + (int.Parse(label.Split(' ')[0]) + (voices ? 2 : 1)));
	}

	// A word's record in a progress file: numO, DontWant (0 or 1), numDays.
	public int[] Saved(string file, int word)
	{
		byte[] bytes = File.ReadAllBytes(Path.Combine(folder, file));
		return new[] { BitConverter.ToInt32(bytes, word * 13 + 4), bytes[word * 13 + 8], BitConverter.ToInt32(bytes, word * 13 + 9) };
	}

	// The state an accepted login leaves (shared/JOBS.md), which the licence stand-in never grants,
	// then LearnMain, as LoginToDB goes on from there.
	public string LoggedIn(string permit, string selfGen = "0", int daysLater = 0)
	{
		pubvar.myServerDate = DateTime.Now.AddDays(daysLater).ToString("yyyyMMdd");
		pubvar.stringOfEmail = permit + "@school.cn";
		pubvar.myPermit_ID = permit;
		pubvar.myUserName = "tester";
		pubvar.selfGen = selfGen;
		pubvar.fn1 = permit + pubvar.fn1a;
		pubvar.fn2 = permit + pubvar.fn2a;
		new myLogin().getNZSfile(pubvar.fn1);
		pubvar xxx = new pubvar();
		xxx.CalnumToday();
		xxx.CalWords();
		pubvar.numWdNeedReview = xxx.pickOldWords(true);
		pubvar.numOnLine = 1;
		Application.LoadLevel("LearnMain");
		return Run("wait 0.02");
	}
}
