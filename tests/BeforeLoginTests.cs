// What runs before the login: start, login, registration, web links and credits.
using System.Linq;
using Xunit;

public class BeforeLoginTests
{
	[Fact]
	public void StartRestoresTheSavedLoginAndLoadsTheWordList()
	{
		// Field 4 takes the address and password field 6 takes pw1, and click 7 flips toggle 7 on
		// before Login, so the next start should read all three back.
		Game first = new Game();
		first.Run("type 4 li@school.cn");
		first.Run("type 6 pw1");
		first.Run("click 7");
		first.Click("button Login");

		// A second game started on the first one's folder must restore them; the password prints
		// one mask character per letter, so pw1 shows as ***.
		Game next = new Game(first.folder);
		Assert.Contains("4 field li@school.cn\n", next.screen);
		Assert.Contains("6 password ***\n", next.screen);
		Assert.Contains("7 toggle [x] " + pubvar.StrTable[141], next.screen);
		Assert.Equal(31, pubvar.myint);
		Assert.Equal(new object[] { 1, 1, "apple", "苹果", "apple" }, new object[] { pubvar.mydic.wid[1], pubvar.mydic.rankx[1],
			pubvar.mydic.engword[1], pubvar.mydic.chnword[1], pubvar.mydic.fn[1] });
		Assert.Equal("vocabulary", pubvar.mydic.engword[30]);
		Assert.Equal("large", pubvar.mydic.avoiditems[5]);
	}

	[Fact]
	public void AnUnsavedPasswordIsNotRestored()
	{
		Game first = new Game();
		first.Run("type 4 li@school.cn");
		first.Run("type 6 pw1");
		first.Click("button Login");

		// Without click 7 the toggle stays clear, so only the address comes back and the password
		// field prints empty.
		Game next = new Game(first.folder);
		Assert.Contains("4 field li@school.cn\n", next.screen);
		Assert.Contains("6 password \n", next.screen);
		Assert.Contains("7 toggle [ ]", next.screen);
	}

	[Fact]
	public void LoginChecksTheFormatAndTheLicenceServerRefusesEveryone()
	{
		// With no address, and then with li@schoolcn, Login must give the same format message both
		// times.
		Game g = new Game();
		g.Run("type 6 pw1");
		g.Click("button Login");
		Assert.True(g.Shows(pubvar.StrTable[6]));
		g.Run("type 4 li@schoolcn");
		g.Click("button Login");
		Assert.True(g.Shows(pubvar.StrTable[6]));

		string permit = Game.NewPermit();
		g.Run("type 4 " + permit + "@school.cn");
		g.Click("button Login");
		Assert.True(g.Shows(pubvar.StrTable[16]));

		g.Register(permit, "Li", permit + "@school.cn", "pw1");
		Assert.True(g.Shows(pubvar.StrTable[81]));
		g.Click("button " + pubvar.StrTable[0]);
		g.Click("button Login");
		Assert.True(g.Shows(pubvar.StrTable[15]));
		Assert.Equal(0, pubvar.LoginSuccessFlag);
		Assert.Equal("== MainScene ==", g.screen.Split('\n')[0]);
	}

	[Fact]
	public void RegisterChecksEachFieldThenSavesOnce()
	{
		Game g = new Game();
		g.Click("button " + pubvar.StrTable[72]);
		string permit = Game.NewPermit();
		// Each click 12 checks the form; each wrong value is put right in turn, so every click
		// shows the message for the next field in the order checked.
		g.Run("type 5 12345");
		g.Run("type 6 " + permit + "@school.cn");
		g.Run("type 7 pw1");
		g.Run("type 8 Li");
		g.Run("click 12");
		Assert.True(g.Shows(pubvar.StrTable[73] + pubvar.StrTable[86]));
		g.Run("type 5 12345678ab");
		g.Run("click 12");
		Assert.True(g.Shows(pubvar.StrTable[73] + pubvar.StrTable[86]));
		g.Run("type 5 " + permit);
		g.Run("type 8");
		g.Run("click 12");
		Assert.True(g.Shows(pubvar.StrTable[76] + pubvar.StrTable[80]));
		g.Run("type 8 Li");
		g.Run("type 6 li@school");
		g.Run("click 12");
		Assert.True(g.Shows(pubvar.StrTable[6]));
		g.Run("type 6 " + permit + "@school.cn");
		g.Run("type 7");
		g.Run("click 12");
		Assert.True(g.Shows(pubvar.StrTable[75] + pubvar.StrTable[80]));

		g.Run("type 7 pw1");
		g.Run("click 12");
		Assert.True(g.Shows(pubvar.StrTable[81]));
		Assert.Equal("0000zz" + new string('0', 24), (string)VocabServer.registrations.Last()["swIDcode"]);
		g.Run("click 12");
		Assert.True(g.Shows(pubvar.StrTable[82]));
		g.Run("type 6 other" + permit + "@school.cn");
		g.Run("click 12");
		Assert.True(g.Shows(pubvar.StrTable[82]));
		// Errors gathers every printed log line that starts with error, so this checks that no
		// script threw during registration.
		Assert.Empty(g.player.Errors);
	}

	[Fact]
	public void RegisterShowsANetworkErrorAndTheWeChatButtonClearsPermitAndName()
	{
		Game g = new Game();
		pubvar.saveRegURL = pubvar.serverBaseAddr + "/testing/missing.php";
		g.Register(Game.NewPermit(), "Li", "li@school.cn", "pw1");
		Assert.True(g.Shows(pubvar.StrTable[88]));

		// The url line comes from Application.OpenURL in the stub; fields 5 and 8 must be cleared
		// while the address in field 6 stays.
		g.Click("button " + pubvar.StrTable[85]);
		Assert.Contains("url " + pubvar.ChatAddr, g.screen);
		Assert.Contains("5 field \n", g.screen);
		Assert.Contains("8 field \n", g.screen);
		Assert.Contains("6 field li@school.cn\n", g.screen);
		g.Click("button " + pubvar.StrTable[0]);
		Assert.StartsWith("== MainScene ==", g.screen);
	}

	[Fact]
	public void WebLinksOpenTheirAddresses()
	{
		Game g = new Game();
		// Click returns the screen print, whose url lines show each address opened.
		Assert.Contains("url " + pubvar.WebStoreAddr, g.Click("button " + pubvar.StrTable[83]));
		Assert.Contains("url " + pubvar.WebVideoAddr, g.Click("button " + pubvar.StrTable[84]));
		Assert.Contains("url " + pubvar.serverBaseAddr, g.Click("button " + pubvar.StrTable[10]));
	}

	[Fact]
	public void CreditsShowTheCopyrightAndTheDeleteBoxCanBeCancelled()
	{
		Game g = new Game();
		g.Click("button Quit");
		Assert.StartsWith("== CopyrightScene ==", g.screen);
		Assert.Contains("label " + pubvar.myBrandNm, g.screen);
		Assert.True(g.Shows(pubvar.myTitle + pubvar.StrTable[57] + "\nwww.vocab-studio.example"));
		Assert.Contains("Copyright 2018(c)", g.screen);

		// Cancelling the delete box must remove every box line and leave the Del file button in
		// place.
		g.Click("button Del file");
		Assert.Contains("box " + pubvar.StrTable[147], g.screen);
		g.Click("button " + pubvar.StrTable[149]);
		Assert.DoesNotContain("box ", g.screen);
		Assert.Contains("button Del file", g.screen);

		g.Click("button " + pubvar.StrTable[0]);
		Assert.StartsWith("== MainScene ==", g.screen);
		// Quit leads to the credits again, and the second button must end the player: Ended only
		// becomes true once OnApplicationQuit runs without CancelQuit.
		g.Click("button Quit");
		g.Click("button " + pubvar.StrTable[33]);
		Assert.True(g.player.Ended);
	}
}
