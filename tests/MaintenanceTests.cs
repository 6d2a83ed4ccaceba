// Behind the login: backup, reset and scheduling, touch; and the options GenItems draws.
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// These tests log in with selfGen "z", which here unlocks the backup-restore button, the
/// scheduling field and the reset actions. They work BackupScene (StrTable[131]) and InitScene
/// (StrTable[97]), checking each change both in pubvar.mydic and, through Saved, in fn1 or the
/// backup fn2. The last two tests need no login: one feeds touch commands and reads the camera
/// position, the other calls GenItems directly.
/// </summary>
public class MaintenanceTests
{
	[Fact]
	public void BackupAndRestoreTheProgressFile()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit(), "z");
		g.Click("button " + pubvar.StrTable[131]);
		Assert.StartsWith("== BackupScene ==", g.screen);
		g.Click("button " + pubvar.StrTable[100]);
		// Restoring before any backup exists gives label 101.
		Assert.Contains("label " + pubvar.StrTable[101], g.screen);

		pubvar.mydic.DontWant[4] = true;
		// The backup writes fn2 from memory, so the word 4 deleted in memory is deleted there too.
		g.Click("button " + pubvar.StrTable[98]);
		Assert.Contains("label " + pubvar.StrTable[99], g.screen);
		Assert.Equal(1, g.Saved(pubvar.fn2, 4)[1]);
		pubvar.mydic.DontWant[4] = false;
		// Restore copies fn2 back into memory and into fn1, undoing the in-memory change.
		g.Click("button " + pubvar.StrTable[100]);
		Assert.Contains("label " + pubvar.StrTable[102], g.screen);
		Assert.True(pubvar.mydic.DontWant[4]);
		Assert.Equal(1, g.Saved(pubvar.fn1, 4)[1]);

		Assert.StartsWith("== InitScene ==", g.Click("button " + pubvar.StrTable[97]));
		g.Click("button " + pubvar.StrTable[0]);
		g.Click("button " + pubvar.StrTable[131]);
		// Leaving InitScene returns to LearnMain, since 131 then reopens BackupScene, whose back
		// button leads to LearnMain.
		Assert.StartsWith("== LearnMain ==", g.Click("button " + pubvar.StrTable[0]));

		Game other = new Game();
		other.LoggedIn(Game.NewPermit());
		other.Click("button " + pubvar.StrTable[131]);
		// With selfGen "0", the restore button is not offered.
		Assert.DoesNotContain(pubvar.StrTable[100], other.screen);
	}

	[Fact]
	public void ResetForgetsRestoresAndSchedulesWords()
	{
		Game g = new Game();
		string permit = Game.NewPermit();
		g.LoggedIn(permit, "z");
		g.Click("button " + pubvar.StrTable[131]);
		g.Click("button " + pubvar.StrTable[97]);
		pubvar.mydic.numO[3] = 2;
		pubvar.mydic.DontWant[12] = true;
		g.Click("button " + pubvar.StrTable[105]);
		Assert.Contains("label " + pubvar.StrTable[106], g.screen);
		// Reset turns every changed word back to unseen (-1, 0, -1), the deleted word 12 included.
		Assert.Equal(new[] { -1, 0, -1 }, g.Saved(pubvar.fn1, 3));
		Assert.Equal(new[] { -1, 0, -1 }, g.Saved(pubvar.fn1, 12));
		Assert.Equal((System.DateTime.Today - new System.DateTime(2017, 1, 1)).Days, g.Saved(pubvar.fn1, 0)[0]);
		Assert.Contains(VocabServer.amountReports, f => f["permit_ID"] == permit);

		g.Click("button " + pubvar.StrTable[107]);
		Assert.Contains("label " + pubvar.StrTable[108], g.screen);
		// Button 107 deletes words 1 to 10 on disk, 144 deletes 1 to 20 in memory, and 109 then
		// clears every delete flag in fn1.
		Assert.Equal(Enumerable.Range(1, 10), Enumerable.Range(1, 30).Where(i => g.Saved(pubvar.fn1, i)[1] == 1));
		g.Click("button " + pubvar.StrTable[144]);
		Assert.Contains("label " + pubvar.StrTable[145], g.screen);
		Assert.Equal(Enumerable.Range(1, 20), Enumerable.Range(1, 30).Where(i => pubvar.mydic.DontWant[i]));
		g.Click("button " + pubvar.StrTable[109]);
		Assert.Contains("label " + pubvar.StrTable[110], g.screen);
		Assert.DoesNotContain(Enumerable.Range(1, 30), i => g.Saved(pubvar.fn1, i)[1] == 1);

		pubvar.mydic.DontWant[2] = true;
		g.Run("type " + g.Find("field") + " 3");
		g.Click("button " + pubvar.StrTable[112]);
		Assert.Contains("label " + pubvar.StrTable[114], g.screen);
		// Scheduling 3 words passes over deleted word 2, so words 1, 3 and 4 are taken. Each gets
		// numO 1 with a due day that differs by word (word 1 +2, word 4 +5), and word 5 stays
		// unseen.
		Assert.Equal(new[] { 1, 0, pubvar.numToday + 2 }, g.Saved(pubvar.fn1, 1));
		Assert.Equal(new[] { -1, 1, -1 }, g.Saved(pubvar.fn1, 2));
		Assert.Equal(new[] { 1, 0, pubvar.numToday + 5 }, g.Saved(pubvar.fn1, 4));
		Assert.Equal(new[] { -1, 0, -1 }, g.Saved(pubvar.fn1, 5));
		Assert.StartsWith("== LearnMain ==", g.Click("button " + pubvar.StrTable[0]));
	}

	[Fact]
	public void SchedulingRefusesABadNumber()
	{
		Game g = new Game();
		g.LoggedIn(Game.NewPermit(), "z");
		g.Click("button " + pubvar.StrTable[131]);
		g.Click("button " + pubvar.StrTable[97]);
		foreach (string n in new[] { "abc", "31", "0", "" })
		{
			g.Run("type " + g.Find("field") + " " + n);
			g.Click("button " + pubvar.StrTable[112]);
			// Text, 31, 0 and empty are each refused with label 113 and the limit 30, and word 1
			// stays unseen.
			Assert.Contains("label " + pubvar.StrTable[113] + "30\n", g.screen);
		}
		Assert.Equal(new[] { -1, 0, -1 }, g.Saved(pubvar.fn1, 1));

		Game other = new Game();
		other.LoggedIn(Game.NewPermit());
		other.Click("button " + pubvar.StrTable[131]);
		other.Click("button " + pubvar.StrTable[97]);
		// Without selfGen "z", InitScene has no field.
		Assert.DoesNotContain("field", other.screen);
	}

	[Fact]
	public void TouchPansAndMovesTheCameraForward()
	{
		Game g = new Game();
		// A Moved touch with no Began is ignored, and Began alone does not move the camera.
		Assert.StartsWith("== MainScene == camera -1,0.5,0\n", g.Run("touch Moved 100 100 50 -25"));
		Assert.StartsWith("== MainScene == camera -1,0.5,0\n", g.Run("touch Began 100 100 50 -25"));
		// Two touches sliding apart by 10 each way move the camera forward 0.2 on z. When one of
		// them is Ended, it stays at 0.2.
		Assert.StartsWith("== MainScene == camera -1,0.5,0.2\n", g.Run("touch Moved 100 100 -10 0 Moved 300 100 10 0"));
		Assert.StartsWith("== MainScene == camera -1,0.5,0.2\n", g.Run("touch Moved 100 100 -10 0 Ended 300 100 10 0"));
	}

	[Fact]
	public void OptionsAreFourDifferentWordsAndNeverTheTargetsSynonym()
	{
		Game g = new Game();
		pubvar xxx = new pubvar();
		// With one word to learn and the target word 5, each call draws options for item xitem, so
		// xitem is reset to 0 before every draw.
		pubvar.numWdLearn = 1;
		pubvar.mypick.pwid[1] = 5;
		for (int i = 0; i < 300; i++)
		{
			pubvar.xitem = 0;
			Assert.True(xxx.GenItems());
			int[] options = pubvar.myoptions.Skip(1).Take(4).ToArray();
			Assert.Equal(4, options.Distinct().Count());
			// myoptions[5] is the 1-based slot of the target, and words 11 and 0 must never be
			// offered.
			Assert.Equal(5, options[pubvar.myoptions[5] - 1]);
			Assert.DoesNotContain(11, options);
			Assert.DoesNotContain(0, options);
		}
		// Without the reset, the item count is used up and GenItems returns false.
		Assert.False(xxx.GenItems());
	}
}
