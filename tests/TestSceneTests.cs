// Behind the login: the six tests, the final score and the answers.
using System;
using System.IO;
using System.Linq;
using Xunit;

public class TestSceneTests
{
	[Fact]
	public void SelectionIsSavedAndOpensTheFirstTickedTest()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		g.Click("button " + pubvar.StrTable[122]);
		g.Click("button " + pubvar.StrTable[121]);
		Assert.Contains("1 toggle [ ]", g.screen);
		// Tests 2 and 4 start ticked, and 1 and 5 unticked.
		Assert.Contains("2 toggle [x]", g.screen);
		Assert.Contains("4 toggle [x]", g.screen);
		Assert.Contains("5 toggle [ ]", g.screen);
		g.Run("click 2");
		g.Run("click 5");
		Assert.StartsWith("== LearnMain ==", g.Click("button " + pubvar.StrTable[0]));
		g.Click("button " + pubvar.StrTable[122]);
		g.Click("button " + pubvar.StrTable[121]);
		Assert.Contains("2 toggle [ ]", g.screen);
		// Going back keeps the ticks, and OK opens the lowest ticked test.
		Assert.StartsWith("== t3Scene ==", g.Click("button OK"));

		Game next = new Game(g.folder);
		next.LoggedIn(Game.NewPermit());
		next.Click("button " + pubvar.StrTable[122]);
		next.Click("button " + pubvar.StrTable[121]);
		// The ticks are read from the folder, so a different permit sees them too.
		Assert.Contains("2 toggle [ ]", next.screen);
		Assert.Contains("5 toggle [x]", next.screen);
		foreach (int t in new[] { 3, 4, 5 }) next.Run("click " + t);
		Assert.StartsWith("== t2Scene ==", next.Click("button OK"));
	}

	// The score line of a test scene.
	static string Score(int right, int wrong, int item, int days)
	{
		// The four numbers are right answers, wrong answers, the next item number and the days
		// until the shown word is due again.
		return pubvar.StrTable[37] + "<color=blue>" + right + "</color>" + pubvar.StrTable[38] + "<color=red>" + wrong + "</color>"
			+ pubvar.StrTable[39] + "<color=blue>" + item + "</color>" + pubvar.StrTable[40] + "<color=red>" + days + "</color>";
	}

	// Words 1 to 24 already seen, so new words start at 25, environment (11 letters).
	static Game FromEnvironment()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		// numO 0 marks a word seen, so new-word picking starts at word 25.
		for (int i = 1; i < 25; i++) pubvar.mydic.numO[i] = 0;
		return g;
	}

	[Fact]
	public void Test1TakesTypedWordsCountsThemAndEnds()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		g.Tests(1, 3);
		Assert.StartsWith("== t1Scene ==", g.screen);
		Assert.Contains("2 label 苹果\n", g.screen);
		g.Answer(true);
		// A right answer to apple (5 letters) gives 8 days, and a wrong one gives 1.
		Assert.Contains(Score(1, 0, 2, 8), g.screen);
		Assert.Contains("2 label 书；书本\n", g.screen);
		g.Run("wait 2");
		g.Answer(false);
		Assert.Contains(Score(1, 1, 3, 1), g.screen);
		g.Answer(true);
		g.Answer(true);
		Assert.DoesNotContain("window", g.screen);
		g.Answer(true);
		// After the fifth item, a window with label 143 ends the test.
		Assert.Contains("window \n", g.screen);
		Assert.Contains("label " + pubvar.StrTable[143], g.screen);
		g.Click("button " + pubvar.StrTable[0]);
		Assert.DoesNotContain("window", g.screen);
		Assert.InRange(pubvar.oxs[2, 1], 2, 3);
		// Button 42 leads to the next ticked test, here test 3.
		Assert.StartsWith("== t3Scene ==", g.Click("button " + pubvar.StrTable[42]));
	}

	[Fact]
	public void Test2OffersFourMeaningsAndSchedulesByTheWordsLength()
	{
		Game g = FromEnvironment();
		g.Tests(2, 5);
		Assert.Contains("2 label environment\n", g.screen);
		string[] options = { pubvar.xoopt1, pubvar.xoopt2, pubvar.xoopt3, pubvar.xoopt4 };
		Assert.Equal(4, options.Distinct().Count());
		Assert.Equal("环境", options[pubvar.myoptions[5] - 1]);
		g.Answer(true);
		// A right answer to environment (11 letters) gives 6 days against apple's 8.
		Assert.Contains(Score(1, 0, 2, 6), g.screen);
		g.Answer(false);
		Assert.Contains(Score(1, 1, 3, 1), g.screen);
		// Button 41 opens the next ticked test, t5Scene.
		Assert.StartsWith("== t5Scene ==", g.Click("button " + pubvar.StrTable[41]));
	}

	[Fact]
	public void Test3PlaysTheWordAndOffersFourMeanings()
	{
		Game g = FromEnvironment();
		g.Tests(3);
		Assert.Contains("sound voices/environment", g.screen);
		// Test 3 only plays the word and shows the meanings as buttons.
		Assert.DoesNotContain("label environment", g.screen);
		Assert.Contains("button 环境", g.screen);
		g.Answer(true);
		Assert.Contains(Score(1, 0, 2, 6), g.screen);
		Assert.Contains("sound voices/generous", g.screen);
		// With test 3 the only one ticked, button 41 goes on to the final score.
		Assert.StartsWith("== FinalScoreScene ==", g.Click("button " + pubvar.StrTable[41]));
	}

	[Fact]
	public void Test4DecoysAreLookAlikeSpellings()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		// Words 1 to 6 marked seen make Monday the first item.
		for (int i = 1; i < 7; i++) pubvar.mydic.numO[i] = 0;
		g.Tests(4);
		Assert.Contains("sound voices/monday", g.screen);
		string[] options = { pubvar.xoopt1, pubvar.xoopt2, pubvar.xoopt3, pubvar.xoopt4 };
		Assert.Equal("Monday", options[pubvar.myoptions[5] - 1]);
		string[] decoys = options.Where(o => o != "Monday").ToArray();
		Assert.Equal(3, decoys.Length);
		Assert.All(decoys, d => Assert.True(char.IsUpper(d[0]) && d.EndsWith("day") || d.StartsWith("M")));
		g.Answer(true);
		options = new[] { pubvar.xoopt1, pubvar.xoopt2, pubvar.xoopt3, pubvar.xoopt4 };
		Assert.Equal("ice cream", options[pubvar.myoptions[5] - 1]);
		Assert.All(options.Where(o => o != "ice cream"), d => Assert.StartsWith("ice ", d));
		g.Answer(false);
		Assert.Contains(Score(1, 1, 3, 1), g.screen);
	}

	// The sounds on these screens are the shown item's four voices, in turn, each once.
	static void PlayedTheFourVoicesOnce(string screens)
	{
		// The voices come from the file names of options 1 to 4 in slot order.
		string[] voices = Enumerable.Range(1, 4).Select(i => "sound voices/" + pubvar.mydic.fn[pubvar.myoptions[i]]).ToArray();
		Assert.Equal(voices, screens.Split('\n').Where(l => l.StartsWith("sound")).ToArray());
	}

	[Fact]
	public void Test5ShowsTheMeaningAndPlaysTheFourVoicesInTurn()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		string played = g.Tests(5, 6);
		Assert.Contains("1 label 苹果\n", g.screen);
		// Within 1.6 s of opening, all four voices have played once.
		PlayedTheFourVoicesOnce(played + g.Run("wait 1.6"));
		g.Answer(true);
		Assert.Contains(Score(1, 0, 2, 8), g.screen);
		g.Run("wait 0.1");
		// After an answer, the next item's four voices finish within 2.5 s.
		PlayedTheFourVoicesOnce(g.Answer(false) + g.Run("wait 2.5"));
		Assert.StartsWith("== t6Scene ==", g.Click("button " + pubvar.StrTable[41]));
	}

	[Fact]
	public void Test6ShowsTheWordAndEndsAtTheFinalScore()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		g.Tests(6);
		Assert.Contains("1 label apple\n", g.screen);
		// Test 6 plays option 1's voice as soon as it opens.
		Assert.Contains("sound voices/" + pubvar.mydic.fn[pubvar.myoptions[1]], g.Run("wait 0.02"));
		g.Answer(false);
		Assert.Contains(Score(0, 1, 2, 1), g.screen);
		for (int i = 0; i < 4; i++) g.Answer(true);
		Assert.Contains("label " + pubvar.StrTable[143], g.screen);
		// After the last ticked test the button is 43, not 42.
		Assert.StartsWith("== FinalScoreScene ==", g.Click("button " + pubvar.StrTable[43]));
	}

	[Fact]
	public void FinalScoreGivesPercentsSchedulesTheWordsAndUploads()
	{
		Game g = new Game();
		string permit = Game.NewPermit();
		// The permit is registered first, so the score upload finds it.
		g.Register(permit, "Li", permit + "@school.cn", "pw1");
		g.Click("button " + pubvar.StrTable[0]);
		g.LoggedIn(permit);
		g.Tests(1, 3);
		g.Answer(true);
		g.Answer(false);
		g.Answer(true);
		g.Answer(true);
		// The 3-second wait is the 00:03 in the total line.
		g.Run("wait 3");
		g.Answer(true);
		g.Click("button " + pubvar.StrTable[42]);
		for (int i = 0; i < 5; i++) g.Answer(true);
		g.Click("button " + pubvar.StrTable[42]);

		Assert.StartsWith("== FinalScoreScene ==", g.screen);
		// Test 1 had 4 of 5 right, which is 80; test 3 had 5 of 5, which is 100. The total, 180,
		// is their sum, and 80 is uploaded as s1.
		Assert.True(g.Shows(pubvar.StrTable[58] + "1" + pubvar.StrTable[59] + "<color=blue>80</color>" + pubvar.StrTable[60] + "3"));
		// Test 2 was not ticked, so its line shows StrTable[62].
		Assert.True(g.Shows(pubvar.StrTable[58] + "2" + pubvar.StrTable[62]));
		Assert.True(g.Shows(pubvar.StrTable[58] + "3" + pubvar.StrTable[59] + "<color=blue>100</color>" + pubvar.StrTable[60] + "0"));
		Assert.True(g.Shows(pubvar.StrTable[63] + "<color=blue>180</color>" + pubvar.StrTable[64] + "00:03"));
		Assert.True(g.Shows(pubvar.StrTable[67] + pubvar.StrTable[69]));
		Assert.Equal("80", (string)VocabServer.scores.Last(f => f["permit_ID"] == permit)["s1"]);

		// Apple was right and is due in 8 days, while book was wrong and is due tomorrow. Word 6
		// was never tested and stays unseen.
		Assert.Equal(new[] { 1, 0, pubvar.numToday + 8 }, g.Saved(pubvar.fn1, 1));
		Assert.Equal(new[] { 0, 0, pubvar.numToday + 1 }, g.Saved(pubvar.fn1, 2));
		Assert.Equal(new[] { -1, 0, -1 }, g.Saved(pubvar.fn1, 6));
		Assert.StartsWith("== LearnMain ==", g.Click("button " + pubvar.StrTable[0]));
	}

	[Fact]
	public void AnUnfinishedTestScoresNothingAndAnUnknownPermitsUploadFails()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		g.Tests(2);
		g.Answer(true);
		g.Click("button " + pubvar.StrTable[41]);
		// After one answer, test 2 shows StrTable[61] and 5 rather than a percentage.
		Assert.True(g.Shows(pubvar.StrTable[58] + "2" + pubvar.StrTable[61] + "5" + pubvar.StrTable[103] + pubvar.StrTable[60] + "0"));
		Assert.True(g.Shows(pubvar.StrTable[67] + pubvar.StrTable[68]));

		g.Click("button " + pubvar.StrTable[0]);
		pubvar.SaveScoreURL = pubvar.serverBaseAddr + "/VQScore/missing.php";
		g.Tests(2);
		g.Click("button " + pubvar.StrTable[41]);
		// With the score URL pointing at a missing script, the upload gives message 88.
		Assert.True(g.Shows(pubvar.StrTable[67] + pubvar.StrTable[88]));
	}

	[Fact]
	public void AnswersShowEachItemAndSkipToTheWrongOnes()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		g.Tests(1, 4);
		g.Answer(true);
		// The second item, book, is typed as "bxokk".
		g.Run("type 5 bxokk");
		g.Click("button " + pubvar.StrTable[36]);
		for (int i = 0; i < 3; i++) g.Answer(true);
		g.Click("button " + pubvar.StrTable[42]);
		g.Answer(true);
		g.Answer(true);
		g.Answer(false);
		g.Answer(true);
		g.Answer(true);
		g.Click("button " + pubvar.StrTable[42]);
		g.Click("button " + pubvar.StrTable[66]);

		Assert.StartsWith("== anasel ==", g.screen);
		// anasel offers only the tests taken, so test 2's title is missing.
		Assert.DoesNotContain(pubvar.testTitles[2], g.screen);
		g.Click("button " + pubvar.testTitles[1]);
		Assert.Contains("label 苹果\n", g.screen);
		Assert.Contains(pubvar.StrTable[50] + "<color=blue>apple</color>", g.screen);
		Assert.Contains(pubvar.StrTable[51] + "<color=blue>apple</color>", g.screen);
		g.Click("button " + pubvar.StrTable[54]);
		// Typed letters after the matching prefix "b" are shown red.
		Assert.Contains(pubvar.StrTable[51] + "b<color=red>xokk</color>", g.screen);
		g.Click("button " + pubvar.StrTable[54]);
		Assert.Contains("label 书；书本\n", g.screen);
		g.Click("toggle");
		g.Click("button " + pubvar.StrTable[54]);
		Assert.Contains("label 猫\n", g.screen);
		// The image button plays the shown word's voice.
		Assert.Contains("sound voices/cat", g.Click("button [image]"));
		g.Click("button " + pubvar.StrTable[52]);
		Assert.Contains("label 书；书本\n", g.screen);

		g.Click("button " + pubvar.StrTable[0]);
		g.Click("button " + pubvar.testTitles[4]);
		Assert.Contains("label apple\n", g.screen);
		g.Click("button " + pubvar.StrTable[54]);
		Assert.Contains("label cat\n", g.screen);
		// In test 4 only cat was answered wrong, and stepping from apple lands on it.
		Assert.Contains("<color=red>" + pubvar.StrTable[49], g.screen);
		g.Click("button " + pubvar.StrTable[0]);
		Assert.StartsWith("== FinalScoreScene ==", g.Click("button " + pubvar.StrTable[0]));
	}

	[Fact]
	public void AnswersOfTheChoiceTestsShowTheOptionsAndPlayTheVoices()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		g.Tests(2, 3, 5, 6);
		for (int t = 0; t < 4; t++)
		{
			g.Answer(false);
			for (int i = 0; i < 4; i++) g.Answer(true);
			// The first three tests end with button 42 and the last with 43.
			g.Click("button " + pubvar.StrTable[t < 3 ? 42 : 43]);
		}
		g.Click("button " + pubvar.StrTable[66]);
		foreach (int t in new[] { 2, 3, 5, 6 })
		{
			g.Click("button " + pubvar.testTitles[t]);
			Assert.StartsWith("== anaT" + t + " ==", g.screen);
			Assert.Contains(t == 5 ? "label 苹果\n" : "label apple\n", g.screen);
			Assert.Contains("<color=red>" + pubvar.StrTable[49], g.screen);
			// Answers are kept 300 per test, so a test's first item is at t*300-299 (test 2: 301).
			Assert.Contains(pubvar.StrTable[50] + "<color=blue>" + pubvar.mypick.tx[t * 300 - 299] + "</color>", g.screen);
			string option = t < 5 ? "button " + pubvar.mydic.chnword[pubvar.mypick.myopt1num[t * 300 - 299]] : "sound voices/" + pubvar.xoopt1;
			// Tests 2 and 3 show option 1's meaning as a button, while 5 and 6 play its voice when
			// the control after label 1 is clicked.
			Assert.Contains(option, t < 5 ? g.screen : g.Run("click " + (g.Find("label 1") + 1)));
			g.Click("toggle");
			g.Click("button " + pubvar.StrTable[54]);
			// With the toggle ticked, stepping on shows label 47.
			Assert.Contains(pubvar.StrTable[47] + "<color=blue>", g.screen);
			g.Click("button " + pubvar.StrTable[0]);
		}
		Assert.Empty(g.player.Errors);
	}
}
