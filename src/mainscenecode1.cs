/*
 * Runs a login screen and the local word-progress file behind it. Start restores saved email,
 * password and counters from PlayerPrefs and loads a tab-separated word list into pubvar.mydic
 * from index 1, leaving pubvar.myint one past the last row. OnGUI draws the form each frame; the
 * login button checks the email's shape and starts myLogin.LoginToDB as a coroutine. LoginToDB
 * checks the password, a deadline, a platform auth character, an online count and a word checksum,
 * then loads or creates a per-user file of 13-byte records. Pausing while logged in writes that
 * file back through dataStruct2Bytes with flag 2; pausing otherwise quits. All state is shared
 * through static pubvar fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class mainscenecode1 : MonoBehaviour {

	void OnApplicationQuit()
	{
		// LoginSuccessFlag is 1 only after getNZSfile has run, so the quit is refused only for a
		// user who has logged in and loaded progress.
		if (pubvar.LoginSuccessFlag == 1)
						Application.CancelQuit ();
		//用按右上角的x退出会启动这个程序
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Only the move into pause saves or quits; resuming does nothing here.
		if (pauseStatus == true) {
			HandlePause();
		}
	}

	void OnApplicationFacus(bool hasFocus)
	{
		// Regaining focus is treated the same way as pausing, so it saves or quits through
		// HandlePause.
		if (hasFocus == true) {
			HandlePause();
		}
	}

	void Start ()
	{
		// Screen width is stored before AdjScale, so the scaling step can use it; HandleAuthCode
		// must run before any login so pubvar.authCode is set.
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale ();
		HandleAuthCode ();
		pubvar.stringOfEmail = PlayerPrefs.GetString("PlayerEmail");
		// GetInt returns 0 for a missing key, so on a first run the password is not restored and
		// the toggle starts off.
		tmpTogg = PlayerPrefs.GetInt("SavePwd");
		if (tmpTogg == 1) pubvar.stringOfPwd = PlayerPrefs.GetString("stringOfPwd");
		pubvar.myk = PlayerPrefs.GetInt("numWdLearn");
		pubvar.ListenSecond = PlayerPrefs.GetInt("ListenSecond");
		LoadWordList ();
	}

	// 单词表: wid, rank, English, Chinese, voice file, avoid items; one word a line, from mydic[1]
	void LoadWordList ()
	{
		TextAsset wordList = (TextAsset)Resources.Load ("wordlist");
		// Counting starts at 1 because slot 0 of every mydic array is the header record of the
		// progress file.
		pubvar.myint = 1;
		// Splitting on both CR and LF and dropping empty entries handles Windows line ends and
		// blank lines alike.
		foreach (string line in wordList.text.Split (new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] cols = line.Split ('\t');
			// Columns 0 and 1 go through int.Parse, so a non-numeric id or rank throws and ends
			// the load at that row.
			pubvar.mydic.wid[pubvar.myint] = int.Parse (cols[0]);
			pubvar.mydic.rankx[pubvar.myint] = int.Parse (cols[1]);
			pubvar.mydic.engword[pubvar.myint] = cols[2];
			pubvar.mydic.chnword[pubvar.myint] = cols[3];
			pubvar.mydic.fn[pubvar.myint] = cols[4];
			// The sixth column is optional; a row with five fields gets an empty string here.
			pubvar.mydic.avoiditems[pubvar.myint] = cols.Length > 5 ? cols[5] : "";
			pubvar.myint++;
		}
	}

	// Update is called once per frame
	void Update () {
	}

	void Awake()
	{
	}

	void OnGUI()
	{
		// Everything drawn after this is scaled around pivotPoint, so the fixed pixel positions
		// below are in one design layout.
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;
		guiStyle.fontSize = 100;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(0,0, Screen.width, 120), pubvar.myBrandNm,guiStyle);

		guiStyle.fontSize = 36;
		GUI.Label(new Rect(0,125, pubvar.myScreenW, 60), pubvar.myTitle+pubvar.StrTable[57],guiStyle);

		// The 700-wide panel is centred: with myScreenW 1024 its left edge is (1024 - 700) / 2 =
		// 162.
		GUI.Box (new Rect (((pubvar.myScreenW - 700) / 2), 152, 700, 126), string.Empty);
		GUI.DrawTexture(new Rect(((pubvar.myScreenW - 700)/ 2 +10), 160,emailTexture.width, emailTexture.height),emailTexture);
		// GUIStyle is a reference type, so this changes the skin's own textField style and not a
		// copy.
		guiStyle2 = GUI.skin.textField;
		guiStyle2.fontSize = 28;
		guiStyle2.alignment = TextAnchor.MiddleLeft;
		pubvar.stringOfEmail = GUI.TextField(new Rect(((pubvar.myScreenW - 700)/ 2 + emailTexture.width + 20), 160, (700 - emailTexture.width - 40), 50),pubvar.stringOfEmail,guiStyle2);
		GUI.DrawTexture(new Rect(((pubvar.myScreenW - 700)/ 2 +10), 220, pwdTexture.width, pwdTexture.height),pwdTexture);
		pubvar.stringOfPwd = GUI.PasswordField (new Rect (((pubvar.myScreenW- 700)/ 2 + emailTexture.width +20), 220, (700 - emailTexture.width - 40), 50), pubvar.stringOfPwd, '*', 40,guiStyle2);

		// The toggle works on a bool while tmpTogg stays an int (1 or 0), the form stored under
		// the SavePwd key.
		tmpTogg = GUI.Toggle(new Rect(((pubvar.myScreenW - 700)/ 2 +emailTexture.width +20), 280, 70, 70),tmpTogg!=0,pubvar.StrTable[141],testGUIskin.customStyles[0]) ? 1 : 0;

		guiStyle.fontSize = 28;
		guiStyle.wordWrap = true;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.normal.textColor = Color.blue;
		GUI.Label(new Rect(0,350,pubvar.myScreenW,120),pubvar.myMsg,guiStyle);
		guiStyle.normal.textColor = Color.black;

		guiStyle.alignment = TextAnchor.MiddleRight;

		guiStyle3 = GUI.skin.button;
		guiStyle3.fontSize = 36;
		guiStyle3.alignment = TextAnchor.MiddleCenter;

		// The three buttons of each row start at 1/8, 3/8 and 5/8 of the width and are a quarter
		// wide minus 5; with width 1024 they start at 128, 384 and 640, each 251 wide.
		if (GUI.Button(new Rect((pubvar.myScreenW / 8), 493, (pubvar.myScreenW / 4) - 5, 120),pubvar.StrTable[72],guiStyle3) )
			{
			Application.LoadLevel("RegScene");
			}
		if (GUI.Button(new Rect((3*pubvar.myScreenW / 8), 493, (pubvar.myScreenW / 4) - 5, 120),pubvar.StrTable[83],guiStyle3) )
			{
			Application.OpenURL (pubvar.WebStoreAddr);
			}
		if (GUI.Button(new Rect((5*pubvar.myScreenW / 8), 493, (pubvar.myScreenW / 4) - 5, 120),pubvar.StrTable[84],guiStyle3) )
		{
			Application.OpenURL (pubvar.WebVideoAddr);
		}

		if (GUI.Button(new Rect((5*pubvar.myScreenW / 8), 618, (pubvar.myScreenW / 4) - 5, 120),pubvar.StrTable[8],guiStyle3) )
				{
			// Preferences are written before validation, so a rejected attempt still keeps the
			// email and the toggle.
			PlayerPrefs.SetString("PlayerEmail",pubvar.stringOfEmail);
			PlayerPrefs.SetInt("SavePwd",tmpTogg);
			if(tmpTogg!=0) PlayerPrefs.SetString("stringOfPwd",pubvar.stringOfPwd);
			else PlayerPrefs.DeleteKey("stringOfPwd");
				// xmode 0 lets LoginToDB show every status message; it hides some only when xmode
				// is 1 or 2.
				pubvar.xmode = 0;
				if ((pubvar.stringOfEmail == string.Empty) || pubvar.stringOfPwd == string.Empty || (pubvar.stringOfEmail.Contains(" ")) || !pubvar.stringOfEmail.Contains(".") || (pubvar.stringOfEmail.IndexOf("@")<=0))  pubvar.myMsg = pubvar.StrTable[6];
				else 
				{
					pubvar.myMsg = pubvar.StrTable[7];
					// The flag drops to 0 before the request, so quit and pause treat the user as
					// logged out until getNZSfile sets it to 1.
					pubvar.LoginSuccessFlag = 0;
					StartCoroutine(xlogin.LoginToDB(pubvar.stringOfEmail));
				}
				}
		if (GUI.Button(new Rect((pubvar.myScreenW / 8), 618, (pubvar.myScreenW / 4) - 5, 120),pubvar.StrTable[9],guiStyle3) )
				{
				pubvar.WantToLogut = true;
			Application.LoadLevel("CopyrightScene");
				}

		if (GUI.Button(new Rect((3*pubvar.myScreenW / 8), 618, (pubvar.myScreenW / 4) - 5, 120),pubvar.StrTable[10],guiStyle3) )
		{
				Application.OpenURL(pubvar.serverBaseAddr);
		}

		guiStyle.fontSize = 16;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(0,738,pubvar.myScreenW,30),pubvar.VerStr,guiStyle);
	}

	void HandleAuthCode()
	{
		// The auth array picked here is what LoginToDB tests against the account's auth character;
		// mobile, Windows and Mac each get their own array.
		if (Application.platform == RuntimePlatform.Android
		    || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			pubvar.authCode = pubvar.authCodeAnd;
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer ||
		    Application.platform == RuntimePlatform.WindowsEditor ||
		    Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			pubvar.authCode = pubvar.authCodeWin;
		}
		else if (Application.platform == RuntimePlatform.OSXPlayer
		    || Application.platform == RuntimePlatform.OSXEditor 
		    ||  Application.platform == RuntimePlatform.OSXDashboardPlayer)
		{
			pubvar.authCode = pubvar.authCodeMac;
		}
		else
		{
			// On any other platform all four checked slots become "z", the four slots LoginToDB
			// tests.
			pubvar.authCode[0] = "z";
			pubvar.authCode[1] = "z";
			pubvar.authCode[2] = "z";
			pubvar.authCode[3] = "z";
		}
	}

	void saveBeforeLogout ()
	{
		
		pubvar.WantToLogut = true;
		// Counts are recomputed before checksum is set, so the sum saved matches what the next
		// login compares with the server.
		xxx.CalnumToday();
		xxx.CalWords();
		pubvar.numWdNeedReview = xxx.pickOldWords(true);
		pubvar.checksum = pubvar.numWdLearned + pubvar.numWdDel;
		// Flag 2 writes the current records to pubvar.fn1 without resetting them.
		xlogin.dataStruct2Bytes (2, pubvar.fn1);
		StartCoroutine(xxx.LoginOnline(pubvar.numOnLine.ToString()));
	}

		void HandlePause()
	{
		if (pubvar.LoginSuccessFlag == 1)
		{
			saveBeforeLogout();
		}
		else Application.Quit();
	}
}



/// <summary>
/// Reads and writes the progress file as records of 13 bytes: a 4-byte word id, a 4-byte numO, a
/// 1-byte DontWant and a 4-byte numDays.
/// </summary>
public class myLogin : MonoBehaviour {

		public string inputUserName;
		public string[] rntstr;
	public string[] rntCert;
	pubvar xxx = new pubvar();
	string DBreturnStr = string.Empty;
	string DBreturnStr2 = string.Empty;
	string deadlinedate = string.Empty;
	byte[] bytes = new byte[4];
	int mysizeofRecord = 13;
	/// <summary>
	/// The buffer size comes from pubvar.myint when this object is created, so the word list count
	/// at that moment fixes how many records fit.
	/// </summary>
	byte[] allbytes = new byte[pubvar.myint*13];
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public IEnumerator LoginToDB(string username)
	{
		
		WWWForm form = new WWWForm ();
		form.AddField ("email", username);
		
		// Both requests start before the first yield, so they run side by side; the second is
		// awaited only if the first succeeded.
		WWW www = new WWW (pubvar.LoginURL, form);
		WWW www2 = new WWW (pubvar.LoginURL2, form);
		yield return www;
		if (www.error != null)
		{
			pubvar.myMsg = pubvar.StrTable[71];
			yield break;
		}
		else
		{
			DBreturnStr = www.text;
		}
		yield return www2;
		if (www2.error != null)
		{
			pubvar.myMsg = pubvar.StrTable[71];
			yield break;
		}
		else
		{
			DBreturnStr2 = www2.text;
		}
		// The second reply must have the date in its first 8 characters and the time in characters
		// 9 to 14; character 8 is skipped.
		pubvar.myServerDate = DBreturnStr2.Substring(0,8);		
		pubvar.myServerTime = DBreturnStr2.Substring(9,2) + ":" +DBreturnStr2.Substring(11,2) + ":" + DBreturnStr2.Substring(13,2);
		// A reply starting with '-' is an error code: "-5" gives message 16, any other gives
		// message 15.
		if (DBreturnStr[0] == '-')
		{
			if (DBreturnStr[1] == '5')
			{
				pubvar.myMsg = pubvar.StrTable[16];
			}
			else
			{
				pubvar.myMsg = pubvar.StrTable[15];
			}
		}
		else
		{
			//database socket returned "[+string+]" 开头与结尾两个字, 需去除
			DBreturnStr = DBreturnStr.Substring (2, DBreturnStr.Length - 4);

			// The account row is split on commas, and each field then loses its first and last
			// character, so a quoted "abc" becomes abc.
			rntstr = DBreturnStr.Split (new[] { ("," [0]) }); 

			for (int ii=0; ii<rntstr.Length;ii++) 
			{
				rntstr[ii]=rntstr[ii].Substring(1,rntstr[ii].Length - 2);
			}

			pubvar.myPermit_ID = rntstr[7];

			pubvar.myUserName = rntstr[9];

			if (rntstr[1] == pubvar.stringOfPwd)
			{
				pubvar.myMsg = pubvar.StrTable[18];
				// The auth string must be 30 characters long, since fixed positions up to index 29
				// are read from it below.
				if (rntstr[4].Length != 30) 
				{
					
					pubvar.myMsg = pubvar.StrTable[146];
					yield break;
				}
				// The deadline keeps characters 0-3, 5-6 and 8-9, dropping separators, to give an
				// eight-digit string that compares in order with the server date.
				deadlinedate = rntstr[2].Substring(0,4)+rntstr[2].Substring(5,2)+rntstr[2].Substring(8,2);
				// Login stays open while the server date is on or before the deadline, the
				// deadline day included.
				if (string.Compare(DBreturnStr2.Substring(0,8), deadlinedate) <= 0)
				{
					if (pubvar.xmode != 1) pubvar.myMsg = pubvar.StrTable[23];
					// tmp1 is the character at 1-based position authBit; tmp2, selfGen and tmp3
					// are the fixed 28th, 29th and 30th characters.
					string tmp1 = rntstr[4].Substring (pubvar.authBit - 1, 1);

					string tmp2 = rntstr[4].Substring (27, 1);
					string tmp3 = rntstr[4].Substring (29, 1);
					pubvar.selfGen = rntstr[4].Substring (28, 1);
					pubvar.checksum = int.Parse(rntstr[5]);
					if (tmp1.Contains (pubvar.authCode [0]) ||tmp1.Contains (pubvar.authCode [1]) ||tmp1.Contains (pubvar.authCode [2]) ||tmp1.Contains (pubvar.authCode [3]))
					{

						pubvar.myMsg = pubvar.StrTable[24];

						pubvar.numOnLine = int.Parse (rntstr [3]);
						// Fewer than 5 sessions online, or a "z" as the 28th character, lets the
						// login go on.
						if (pubvar.numOnLine < 5 || tmp2.Contains("z") == true)
						{
							// File names are prefixed with the permit ID, so each account has its
							// own progress files.
							pubvar.fn1 = pubvar.myPermit_ID + pubvar.fn1a;
							pubvar.fn2 = pubvar.myPermit_ID + pubvar.fn2a;                                                                                                                      
							getNZSfile(pubvar.fn1);
							
							xxx.CalnumToday();

							xxx.CalWords ();
							
							pubvar.numWdNeedReview = xxx.pickOldWords (true);
							// The server's checksum must equal learned plus deleted words; a "z"
							// as the 30th character lets a mismatch pass after it is reported.
							if (pubvar.checksum == pubvar.numWdLearned + pubvar.numWdDel || tmp3.Contains("z") == true)
							{
								if (tmp3.Contains("z") == true && pubvar.checksum != pubvar.numWdLearned + pubvar.numWdDel)
									                {
									{
										//autmatically report
										WWWForm form2 = new WWWForm ();                                                     
										form2.AddField("permit_ID",pubvar.myPermit_ID);
										form2.AddField("xgrade",pubvar.myGrade);
										form2.AddField("clientAmt",pubvar.numWdLearned + pubvar.numWdDel);
										form2.AddField("dbAmt",pubvar.checksum);
										WWW www3 = new WWW (pubvar.AmtDiffURL, form2);
										yield return www3;
									}
								}

								// The online count grows here, and saveBeforeLogout later sends it
								// to LoginOnline.
								pubvar.numOnLine++;
								pubvar.myMsg = pubvar.StrTable[25] + pubvar.myUserName;
								Application.LoadLevel ("LearnMain");
							}
							else
							{
								// getNZSfile already set the flag to 1, so it is cleared again
								// when the counts disagree.
								pubvar.LoginSuccessFlag = 0;
								WWWForm form5 = new WWWForm ();  //更改资料 所有字数岔异报告
								form5.AddField("permit_ID",pubvar.myPermit_ID);
								form5.AddField("xgrade",pubvar.myGrade);
								form5.AddField("clientAmt",pubvar.numWdLearned + pubvar.numWdDel);
								form5.AddField("dbAmt",pubvar.checksum);
								WWW www7 = new WWW (pubvar.AmtDiffURL, form5);
								yield return www7;
								if (www7.error != null) {
									pubvar.myMsg = pubvar.StrTable[88];
								}
								pubvar.myMsg = pubvar.StrTable[91] + (pubvar.numWdLearned + pubvar.numWdDel) + pubvar.StrTable[92];
							}
						}
						else
						{
							pubvar.LoginSuccessFlag = 0;
							pubvar.myMsg = pubvar.StrTable[26];
						}
					}
					else {
						pubvar.LoginSuccessFlag = 0;
						if (pubvar.xmode != 2)
						{
							// A "0" auth character and any other mismatch get different messages;
							// xmode 2 shows neither.
							if (tmp1 == "0")
							pubvar.myMsg = pubvar.StrTable[27];
							else
							pubvar.myMsg = pubvar.StrTable[28];
						}
						}
					} 
				   
				else {
					pubvar.LoginSuccessFlag = 0;
					pubvar.myMsg = pubvar.StrTable[29];
				}

			} else {
				pubvar.LoginSuccessFlag = 0;
				pubvar.myMsg = pubvar.StrTable[30];
			}
		}
	} //IEnumerator

	public void getNZSfile(string name)
	{
		// The flag is set first, so it is 1 whether the file exists or gets created below.
		pubvar.LoginSuccessFlag = 1;
		if (xxx.chkfileExist (name)) 
		{
			allbytes = xxx.Load( name );

			// Record 0 is a header whose four fields sit at bytes 0-3, 4-7, 8 and 9-12.
			bytes[0] = allbytes[0];
			bytes[1] = allbytes[1];
			bytes[2] = allbytes[2];
			bytes[3] = allbytes[3];
			pubvar.mydic.wid[0] = BitConverter.ToInt32(bytes,0);
			bytes[0] = allbytes[4];
			bytes[1] = allbytes[5];
			bytes[2] = allbytes[6];
			bytes[3] = allbytes[7];
			pubvar.mydic.numO[0] = BitConverter.ToInt32(bytes,0);
			bytes[0] = allbytes[8];
			bytes[1] = 0;
			bytes[2] = 0;
			bytes[3] = 0;
			pubvar.mydic.DontWant[0] = BitConverter.ToBoolean(bytes,0);
			bytes[0] = allbytes[9];
			bytes[1] = allbytes[10];
			bytes[2] = allbytes[11];
			bytes[3] = allbytes[12];
			pubvar.mydic.numDays[0] = BitConverter.ToInt32(bytes,0);

			// Word record i starts at i * 13; for i = 2 numO is read from bytes 30-33, DontWant
			// from 34 and numDays from 35-38.
			for (int i = 1; i < pubvar.myint; i++)
						{
				// The id bytes at offsets 0-3 are skipped here, since word ids come from the word
				// list and not from the file.
				bytes[0] = allbytes[i*mysizeofRecord +4];
				bytes[1] = allbytes[i*mysizeofRecord +5];
				bytes[2] = allbytes[i*mysizeofRecord +6];
				bytes[3] = allbytes[i*mysizeofRecord +7];
				pubvar.mydic.numO [i] = BitConverter.ToInt32(bytes,0);
				bytes[0] = allbytes[i*mysizeofRecord +8];
				bytes[1] = 0;
				bytes[2] = 0;
				bytes[3] = 0;
				pubvar.mydic.DontWant[i] = BitConverter.ToBoolean(bytes,0);
				bytes[0] = allbytes[i*mysizeofRecord +9];
				bytes[1] = allbytes[i*mysizeofRecord +10];
				bytes[2] = allbytes[i*mysizeofRecord +11];
				bytes[3] = allbytes[i*mysizeofRecord +12];
				pubvar.mydic.numDays [i] = BitConverter.ToInt32(bytes,0);

			}
		} 
		else 
		{
			pubvar.myMsg = pubvar.StrTable[93] + name + pubvar.StrTable[94];
			// A missing file is created fresh with flag 1 and saved before the scene change.
			dataStruct2Bytes (1, pubvar.fn1);
			Application.LoadLevel("InitScene");
		}
	} //getNZSfile

	public void dataStruct2Bytes(int flag, string name)
	{
		if (flag == 1)
		{
			int ii,jj,kk;
			DateTime dt2;
			DateTime dt = new DateTime(2017, 1, 1);
			
			// The server date yyyyMMdd is parsed to get a day count from a fixed base date: ten
			// days after it gives numO[0] = 10.
			ii = Int32.Parse(pubvar.myServerDate.Substring(0,4));
			jj = Int32.Parse(pubvar.myServerDate.Substring(4,2));
			kk = Int32.Parse(pubvar.myServerDate.Substring(6,2));
			dt2 = new DateTime(ii, jj, kk);
			System.TimeSpan diff = dt2 - dt;
			pubvar.mydic.numO[0] = diff.Days;
		}
		

		//数字部份
		bytes = BitConverter.GetBytes (0);
			allbytes[0] = bytes[0];
			allbytes[1] = bytes[1];
			allbytes[2] = bytes[2];
			allbytes[3] = bytes[3];
		
		bytes = BitConverter.GetBytes (pubvar.mydic.numO[0]);
						allbytes [4] = bytes [0];
						allbytes [5] = bytes [1];
						allbytes [6] = bytes [2];
						allbytes [7] = bytes [3];
		
		bytes = BitConverter.GetBytes(false);
						allbytes [8] = bytes [0];
		
		bytes = BitConverter.GetBytes (pubvar.mydic.numDays[0]);
						allbytes [9] = bytes [0];
						allbytes [10] = bytes [1];
						allbytes [11] = bytes [2];
						allbytes [12] = bytes [3];

		for (int ii = 1; ii < pubvar.myint; ii++)
		{

			if (flag == 1)
			{
				// A fresh file marks every word with numO and numDays of -1 and DontWant false.
				pubvar.mydic.numO[ii] = -1;
				pubvar.mydic.DontWant[ii] = false;
				pubvar.mydic.numDays[ii] = -1;
			}

			bytes = BitConverter.GetBytes (pubvar.mydic.wid[ii]);
			allbytes [ii*mysizeofRecord + 0] = bytes [0];
			allbytes [ii*mysizeofRecord + 1] = bytes [1];
			allbytes [ii*mysizeofRecord + 2] = bytes [2];
			allbytes [ii*mysizeofRecord + 3] = bytes [3];
			bytes = BitConverter.GetBytes (pubvar.mydic.numO[ii]);
			allbytes [ii*mysizeofRecord + 4] = bytes [0];
			allbytes [ii*mysizeofRecord + 5] = bytes [1];
			allbytes [ii*mysizeofRecord + 6] = bytes [2];
			allbytes [ii*mysizeofRecord + 7] = bytes [3];
			
			bytes = BitConverter.GetBytes(pubvar.mydic.DontWant [ii]);
			allbytes [ii*mysizeofRecord + 8] = bytes [0];

			bytes = BitConverter.GetBytes (pubvar.mydic.numDays[ii]);
			allbytes [ii*mysizeofRecord + 9] = bytes [0];
			allbytes [ii*mysizeofRecord + 10] = bytes [1];
			allbytes [ii*mysizeofRecord + 11] = bytes [2];
			allbytes [ii*mysizeofRecord + 12] = bytes [3];
		}

		// Any flag other than 1 or 2 only fills allbytes and leaves the file untouched.
		if (flag == 1 || flag ==2)  xxx.Save(name, allbytes);

	} //Datastruct2Bytes
} //class myLogin
