// Behind the login: the learning menu, spelling and listening, pause and quit, and leaving through the credits while logged in.
using System.IO;
using System.Linq;
using Xunit;

public class LearnTests
{
	[Fact]
	public void LearningMenuCountsWordsKeepsTheQuotaAndStartsNewWords()
	{
		Game g = new Game();
		string permit = Game.NewPermit();
		g.LoggedIn(permit);
		Assert.StartsWith("== LearnMain ==", g.screen);
		// Right after login, label 126 reads 0.
		Assert.Contains("label " + pubvar.StrTable[126] + "0\n", g.screen);
		// The scrollbar drawn sixth starts at 5 within 5..330, and label 129 follows its value
		// once it is set to 12.
		Assert.Contains("6 scrollbar 5 (5..330)", g.screen);
		g.Run("set 6 12");
		Assert.Contains("label " + pubvar.StrTable[129] + "12\n", g.screen);

		g.Click("button " + pubvar.StrTable[122]);
		Assert.StartsWith("== LearnSpell ==", g.screen);
		Assert.Equal(12, pubvar.numWdLearn);
		// pwid is used from index 1, so Skip(1) drops the unused slot 0; the 12 new words are ids
		// 1 to 12 in order.
		Assert.Equal(Enumerable.Range(1, 12), pubvar.mypick.pwid.Skip(1).Take(12));
		Assert.Equal("1", VocabServer.online[permit + "@school.cn"]);

		g.Click("button " + pubvar.StrTable[0]);
		g.Click("button " + pubvar.StrTable[131]);
		Assert.StartsWith("== BackupScene ==", g.screen);
		g.Click("button " + pubvar.StrTable[0]);
		g.Click("button " + pubvar.StrTable[33]);
		Assert.StartsWith("== CopyrightScene ==", g.screen);
		// The constructor resets myk before loading, so 12 here shows the quota was written to the
		// folder on the way to the credits.
		new Game(g.folder);
		Assert.Equal(12, pubvar.myk);
	}

	[Fact]
	public void NewWordsAndReviewFollowWhatIsSeenDueAndDeleted()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		// Words 1 to 29 are marked seen and due tomorrow, and word 3 is due today. Word 30 is the
		// only unseen word but is deleted. Word 5 is deleted yet due today.
		for (int i = 1; i < 30; i++) { pubvar.mydic.numO[i] = 0; pubvar.mydic.numDays[i] = pubvar.numToday + 1; }
		pubvar.mydic.numDays[3] = pubvar.numToday;
		pubvar.mydic.DontWant[30] = true;
		pubvar.mydic.DontWant[5] = true;
		pubvar.mydic.numDays[5] = pubvar.numToday;
		// The wait lets LearnMain redraw its counts from the changed dictionary.
		g.Run("wait 0.02");

		g.Click("button " + pubvar.StrTable[122]);
		// With the only unseen word deleted, button 124 is offered instead of starting, and the
		// toggle lets word 30 be picked.
		Assert.Contains("button " + pubvar.StrTable[124], g.screen);
		g.Click("toggle");
		g.Click("button " + pubvar.StrTable[124]);
		Assert.StartsWith("== LearnSpell ==", g.screen);
		Assert.Equal(1, pubvar.numWdLearn);
		Assert.Equal(30, pubvar.mypick.pwid[1]);

		g.Click("button " + pubvar.StrTable[0]);
		Assert.Contains("label " + pubvar.StrTable[126] + "28\n", g.screen);
		Assert.Contains("label " + pubvar.StrTable[127] + "2\n", g.screen);
		Assert.Contains("label " + pubvar.StrTable[128] + "2\n", g.screen);
		g.Click("button " + pubvar.StrTable[123]);
		// Review picks the two words due today, including deleted word 5 while the toggle is
		// ticked; unticking it leaves only word 3.
		Assert.Equal(new[] { 3, 5 }, pubvar.mypick.pwid.Skip(1).Take(pubvar.numWdLearn));
		g.Click("button " + pubvar.StrTable[0]);
		g.Click("toggle");
		g.Click("button " + pubvar.StrTable[123]);
		Assert.Equal(new[] { 3 }, pubvar.mypick.pwid.Skip(1).Take(pubvar.numWdLearn));

		pubvar.mydic.numDays[3] = pubvar.numToday + 1;
		g.Click("button " + pubvar.StrTable[0]);
		g.Click("button " + pubvar.StrTable[123]);
		// Once no word is due, review offers button 125 instead.
		Assert.Contains("button " + pubvar.StrTable[125], g.screen);
	}

	[Fact]
	public void SpellingMovesOnAfterTheWordIsRightNumOfTimes()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		g.Click("button " + pubvar.StrTable[122]);
		Assert.Contains("7 label apple\n8 label 苹果\n", g.screen);
		Assert.Contains("sound voices/apple", g.screen);
		// Control 2 sets how many right spellings a word needs; with 2, apple must be typed right
		// twice.
		g.Run("set 2 2");
		g.Run("type 10 appel");
		g.Run("click 12");
		Assert.Contains("11 label " + pubvar.StrTable[137], g.screen);
		g.Run("type 10 apple");
		g.Run("key Return");
		// Return submits like button 12: a right answer shows label 48 but stays on apple until
		// the second right answer.
		Assert.Contains("11 label " + pubvar.StrTable[48], g.screen);
		Assert.Contains("7 label apple\n", g.screen);
		g.Run("type 10 apple");
		g.Run("click 12");
		Assert.Contains("7 label book\n8 label 书；书本\n", g.screen);
		Assert.Contains("sound voices/book", g.screen);

		g.Click("button >>");
		Assert.Contains("window \n14 label 书；书本\n", g.screen);
		g.Click("button >>");
		Assert.DoesNotContain("window", g.screen);

		// Two right answers each for the remaining four words finish the list and set xEnd.
		foreach (string word in new[] { "book", "book", "cat", "cat", "dog", "dog", "big", "big" })
		{
			g.Run("type 10 " + word);
			g.Run("click 12");
		}
		Assert.True(pubvar.xEnd);
		g.Run("type 10 bgi");
		g.Run("click 12");
		// After the end, even a misspelling gets label 48 and the field is cleared.
		Assert.Contains("11 label " + pubvar.StrTable[48], g.screen);
		Assert.Contains("10 field \n", g.screen);

		Assert.StartsWith("== LearnListen ==", g.Click("button " + pubvar.StrTable[115]));
		g.Click("button " + pubvar.StrTable[0]);
		g.Click("button " + pubvar.StrTable[122]);
		Assert.StartsWith("== selecttestScene ==", g.Click("button " + pubvar.StrTable[121]));
		Assert.Empty(g.player.Errors);
	}

	[Fact]
	public void ListeningAdvancesByItselfDeletesWordsAndKeepsTheInterval()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit());
		g.Click("button " + pubvar.StrTable[122]);
		g.Click("button " + pubvar.StrTable[115]);
		// The interval scrollbar starts at 20 seconds within 1..22. Setting it to 3 changes
		// nothing until the running 20-second wait ends: 19.5 s still shows apple, and 20.1 s
		// shows book.
		Assert.Contains("2 label apple\n3 label 苹果\n4 scrollbar 20 (1..22)", g.screen);
		Assert.Contains("button " + pubvar.StrTable[118], g.screen);
		g.Run("set 4 3");
		g.Run("wait 19.5");
		Assert.Contains("2 label apple\n", g.screen);
		g.Run("wait 0.6");
		Assert.Contains("2 label book\n", g.screen);
		Assert.Contains("sound voices/book", g.screen);

		// The toggle deletes the shown word, book (id 2).
		g.Click("toggle");
		Assert.True(pubvar.mydic.DontWant[2]);
		Assert.Contains("sound voices/cat", g.Click("button " + pubvar.StrTable[119]));
		// F10 plays no sound and leaves cat shown, unticked.
		Assert.DoesNotContain("sound", g.Run("key F10"));
		Assert.Contains("2 label cat\n", g.screen);
		Assert.Contains("6 toggle [ ]", g.screen);
		// Going back to book shows its toggle ticked, from the DontWant flag.
		g.Click("button " + pubvar.StrTable[117]);
		Assert.Contains("2 label book\n", g.screen);
		Assert.Contains("6 toggle [x]", g.screen);
		g.Run("wait 2.5");
		Assert.Contains("2 label book\n", g.screen);
		// From book, 2.5 s is below the 3-second interval. After 9.5 s in all, three steps have
		// reached big.
		g.Run("wait 7");
		Assert.Contains("2 label big\n", g.screen);
		Assert.Contains("button " + pubvar.StrTable[120], g.screen);

		g.Click("button " + pubvar.StrTable[121]);
		Assert.StartsWith("== selecttestScene ==", g.screen);
		new Game(g.folder);
		// ListenSecond is reset by the constructor, so 3 comes from the folder.
		Assert.Equal(3, pubvar.ListenSecond);
	}

	[Fact]
	public void PauseWhileLoggedInSavesProgressAndQuitIsCancelled()
	{
		Game g = new Game();
		string permit = Game.NewPermit();
		g.LoggedIn(permit);
		g.Click("button " + pubvar.StrTable[122]);
		g.Click("button " + pubvar.StrTable[115]);
		g.Click("toggle");
		// Saved returns numO, DontWant, numDays; index 1 is the delete flag, still 0 on disk after
		// ticking.
		Assert.Equal(0, g.Saved(pubvar.fn1, 1)[1]);
		pubvar.numOnLine = 3;
		g.Run("pause");
		Assert.Equal(1, g.Saved(pubvar.fn1, 1)[1]);
		Assert.Equal("3", VocabServer.online[permit + "@school.cn"]);
		Assert.False(g.player.Ended);
		g.Click("toggle");
		// Quit also writes the file but is cancelled, so the player stays on LearnListen.
		g.Run("quit");
		Assert.Equal(0, g.Saved(pubvar.fn1, 1)[1]);
		Assert.False(g.player.Ended);
		Assert.StartsWith("== LearnListen ==", g.screen);

		// Before any login, pause ends the player.
		Game before = new Game();
		before.Run("pause");
		Assert.True(before.player.Ended);
	}

	[Fact]
	public void LeavingWhileLoggedInSavesReportsAndTheProgressFileCanBeDeleted()
	{
		Game g = new Game();
		string permit = Game.NewPermit();
		g.LoggedIn(permit);
		pubvar.mydic.DontWant[7] = true;
		g.Click("button " + pubvar.StrTable[33]);
		g.Click("button " + pubvar.StrTable[33]);
		Assert.True(g.Shows(pubvar.StrTable[17]));
		Assert.Equal(1, g.Saved(pubvar.fn1, 7)[1]);
		Assert.Equal("0", VocabServer.online[permit + "@school.cn"]);
		Assert.Equal(0, pubvar.LoginSuccessFlag);

		g.Click("button Del file");
		// Button 148 confirms the deletion of the progress file.
		g.Click("button " + pubvar.StrTable[148]);
		Assert.False(File.Exists(Path.Combine(g.folder, pubvar.fn1)));
		Assert.Contains("button It's done.", g.screen);
	}
}
