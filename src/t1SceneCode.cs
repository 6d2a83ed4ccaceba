/*
 * Runs test 1: the player sees the chnword of the current item and must type its engword. Start
 * resets this test's counters and asks GenItems for a first item, which X1test sets up. Each
 * submission goes to modifyoxs, which scores the typed text, records it in pubvar.mypick and then
 * loads the next item or ends the test. The speaker button and F10 play the item's voice clip. The
 * bottom button moves on to the next selected test or to the final score scene. All item and score
 * state lives in static pubvar fields shared with the other scenes.
 */
using UnityEngine;
using System;

public class t1SceneCode : MonoBehaviour {
	/// <summary>
	/// testnum picks this test's column in oxs and its entry in timeLimit; numDays keeps the last
	/// CalDays result for the score line.
	/// </summary>
	int testnum=1,numDays;
	public string stringOfKeyin;
	static AudioClip mySound;
	public GUISkin testGUIskin;
	public Texture btnTexture;	
	AudioSource xaudio;
	pubvar xxx=new pubvar();
	myLogin xlogin=new myLogin();
	HHFtimer myTimer=new HHFtimer();
	LearnMain yyy=new LearnMain();
	string soundFile;
	string xy1,xy2,xy3;
	GUIStyle guiStyle = new GUIStyle();
	GUIStyle guiStyle2 = new GUIStyle();

	// Use this for initialization
	void Start () {
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale();
		pubvar.xitem= 0;
		pubvar.oxs[0,testnum]=0;
		pubvar.oxs[1,testnum]=0;		
		pubvar.oxs[2,testnum]=0;
		pubvar.xEnd = false;
		// When GenItems returns false, no item is set up.
		if (xxx.GenItems())
		{
			X1test();
		}
		pubvar.timeRemaining = pubvar.timeLimit [testnum];

		// Turns on the end-of-test message that OnGUI shows once xEnd is set.
		pubvar.MyMsgBox = true;
	}
	void OnApplicationQuit()
	{
		if (pubvar.LoginSuccessFlag == 1)
			{ Application.CancelQuit(); HandlePause(); }
	}
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus)
		{
			HandlePause();
		}
	}		
	void OnApplicationFacus(bool hasFocus) {
		if (hasFocus)
		{
			HandlePause();
		}
	}
	// Update is called once per frame
	void Update () {
	}
	void Awake ()
	{
	}
	void OnGUI () 
	{
		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);

		GUI.skin = testGUIskin;

		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = pubvar.initTitleFontSize;		
		GUI.Label(new Rect(0,0,pubvar.myScreenW,40),pubvar.testTitles[1],guiStyle);

		guiStyle.fontSize = pubvar.initfontSize;
		// The object's one AudioSource plays the word; it is added on first use.
		if (GUI.Button (new Rect (pubvar.myScreenW/2+5, 640,pubvar.myScreenW/2-5,120), btnTexture))
		{
					// The clip name comes from the fn entry of the current word and is loaded from
					// Resources/voices.
					soundFile = pubvar.mydic.fn[pubvar.myoptions[0]];
					AudioSource sound1 = GetComponent<AudioSource>();
					if (sound1 == null) sound1 = (AudioSource) gameObject.AddComponent("AudioSource");
					sound1.clip = (AudioClip)Resources.Load("voices/" + soundFile);
					sound1.Play();
		}
		guiStyle.wordWrap = true;
		guiStyle.normal.textColor = Color.black;
		// The prompt's font size comes from dynamicfontsize applied to its text, and the 200-pixel
		// label wraps it.
		guiStyle.fontSize = pubvar.dynamicfontsize(pubvar.xtarget);
		GUI.Label(new Rect(0,90,pubvar.myScreenW,200),pubvar.xtarget,guiStyle);
		guiStyle.wordWrap = false;

		if (GUI.Button(new Rect(pubvar.myScreenW-130,5,120,60), pubvar.StrTable[140])) 
		{
			xxx.ResetAllmyWin(0);
		}

		guiStyle.fontSize = pubvar.initfontSize;
		guiStyle.normal.textColor = Color.black;
		// Shows typed length over answer length. For example, "app" typed for "apple" gives
		// StrTable[35] followed by "3/5)".
		xy3 = pubvar.StrTable[35] + stringOfKeyin.Length +"/"+ pubvar.xoopt1.Length+")";
		GUI.Label(new Rect(0,320,pubvar.myScreenW,pubvar.initfontSize),xy3,guiStyle);
		
		guiStyle2 = GUI.skin.textField;
		guiStyle2.fontSize = 60;
		guiStyle2.alignment = TextAnchor.MiddleLeft;
		Event e = Event.current;
		// F10 replays the pronunciation from the keyboard, unless it is still playing.
		if (e.type==EventType.keyDown && e.keyCode==KeyCode.F10)
		{
					soundFile = pubvar.mydic.fn[pubvar.myoptions[0]];
					AudioSource sound1 = GetComponent<AudioSource>();
					if (sound1 == null) sound1 = (AudioSource) gameObject.AddComponent("AudioSource");
					sound1.clip = (AudioClip)Resources.Load("voices/" + soundFile);
					if (!sound1.isPlaying) 
					{
						sound1.Play();
					}		
		}

		stringOfKeyin = GUI.TextField(new Rect (5, 370, pubvar.myScreenW-5, 90), stringOfKeyin, guiStyle2);

		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = pubvar.initfontSize;
		guiStyle2.alignment =TextAnchor.MiddleCenter;
		// The Return key or the button submits. Empty input is not scored and nothing is scored
		// after the test ends, but the field is cleared either way.
		if ((e.keyCode == KeyCode.Return) ||
		      GUI.Button(new Rect(pubvar.myScreenW/2+5,510,pubvar.myScreenW/2-5,120), pubvar.StrTable[36], guiStyle2)) 
		{
			if (stringOfKeyin != String.Empty && pubvar.xEnd==false)
				modifyoxs(testnum,1,stringOfKeyin);
			stringOfKeyin = String.Empty;
		}

		guiStyle.richText = true;
		// The line shows right answers in blue, wrong answers in red, the current xitem and the
		// latest numDays.
		GUI.Label(new Rect(4,470,pubvar.myScreenW-5,pubvar.initfontSize), pubvar.StrTable[37]+"<color=blue>"+pubvar.oxs[0,testnum]+"</color>"+pubvar.StrTable[38]+"<color=red>"+pubvar.oxs[1,testnum]+"</color>"+pubvar.StrTable[39]+"<color=blue>"+pubvar.xitem+"</color>"+pubvar.StrTable[40]+"<color=red>"+numDays+"</color>"+pubvar.StrTable[95],guiStyle);

		// The bottom button's label changes from StrTable[41] to StrTable[42] once the test has
		// ended.
		if (pubvar.xEnd == false)
		{
			xy2 =pubvar.StrTable[41];
		}
		else
		{ 
			xy2 =pubvar.StrTable[42];
			if (pubvar.MyMsgBox)
			{
				pubvar.myMsg = pubvar.StrTable[143];
				xxx.myDrawWinMsg();
			}
		}
		xxx.myDrawWin();
			
			// This button works at any time, even mid-test. It checks tests 2 to 6 in order and
			// falls back to the final score scene.
			if (GUI.Button (new Rect (5, 640,pubvar.myScreenW/2-5,120), xy2, guiStyle2))
			{
   		     if (pubvar.toggleTxt[2])
				{
   		     	Application.LoadLevel ("t2Scene");
				}
				else if (pubvar.toggleTxt[3])
				{
   		     	Application.LoadLevel ("t3Scene");
				}
				else if (pubvar.toggleTxt[4])
				{
   		     	Application.LoadLevel ("t4Scene");
				}
				else if (pubvar.toggleTxt[5])
				{
   		     	Application.LoadLevel ("t5Scene");
				}
				else if (pubvar.toggleTxt[6])
				{
   		     	Application.LoadLevel ("t6Scene");
				}
				else
				{
   		     	Application.LoadLevel ("FinalScoreScene");
				}
			}
	}
		
	/// <summary>
	/// Sets the prompt to the chnword and the expected answer to the engword of myoptions[0]. It
	/// records the test number, word id, myoptions[1] and the answer in mypick at index xitem with
	/// no offset, then calls myCloseWin.
	/// </summary>
	void X1test()
	{
		pubvar.xtarget = pubvar.mydic.chnword[pubvar.myoptions[0]];
		pubvar.xoopt1 = pubvar.mydic.engword[pubvar.myoptions[0]];
		pubvar.mypick.tx[pubvar.xitem]=testnum;		
		pubvar.mypick.pwid[pubvar.xitem]=pubvar.myoptions[0];
		pubvar.mypick.myopt1num[pubvar.xitem]=pubvar.myoptions[1];
		pubvar.mypick.myopt1[pubvar.xitem]=pubvar.xoopt1;

		xxx.myCloseWin();
	}

	void modifyoxs(int tt, int x1,string y1)
	{
		// String == is an exact, case-sensitive comparison, so "Apple" typed for "apple" counts as
		// wrong.
		if (pubvar.mydic.engword[pubvar.myoptions[0]]==y1)
		{
			pubvar.oxs[0,tt]++;
			pubvar.mypick.rightwrong[pubvar.xitem]=true;
		}
		else 
		{
			pubvar.oxs[1,tt]++; 
			pubvar.mypick.rightwrong[pubvar.xitem]=false;
		}
		// numDays is computed before GenItems runs, so it reflects the item just answered.
		numDays=yyy.CalDays(pubvar.mydic.engword[pubvar.myoptions[0]].Length,pubvar.xitem,testnum);		
		// Stores the typed text itself as the player's answer.
		pubvar.mypick.youranswer[pubvar.xitem] = y1;
		
		if (xxx.GenItems())
		{
			X1test();
		}
		else
		{
			pubvar.xEnd = true;
			// After the last item, xEnd blocks further scoring and EndofTestX gets this test's
			// number.
			xxx.EndofTestX(tt);
		}		
	}
	/// <summary>
	/// Same save sequence as the selection scene: the counts are recomputed before checksum,
	/// dataStruct2Bytes and the LoginOnline coroutine.
	/// </summary>
	void saveBeforeLogout()
	{
		pubvar.WantToLogut = true;
		xxx.CalnumToday();
		xxx.CalWords();
		pubvar.numWdNeedReview=xxx.pickOldWords(true);
		pubvar.checksum = pubvar.numWdLearned+pubvar.numWdDel;
		xlogin.dataStruct2Bytes(2, pubvar.fn1);
		StartCoroutine(xxx.LoginOnline(pubvar.numOnLine.ToString()));		
	}
	/// <summary>
	/// The save path runs only when LoginSuccessFlag is 1; any other value quits.
	/// </summary>
	void HandlePause()
	{
		if (pubvar.LoginSuccessFlag==1)
		{
			saveBeforeLogout();
		}
		else
		{
			Application.Quit();
		}
	}
}
