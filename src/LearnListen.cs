/*
 * Runs a listening drill. Each word that xxx.LearnGenItems selects has its two texts shown and its
 * voice clip played. The drill moves on when myTimer.TestXOver reports true, or when the user
 * presses the previous or next button. All state lives in static pubvar fields shared with the
 * other learning scenes, with myoptions[0] as the index of the current dictionary entry. Pausing
 * or quitting while logged in saves the learning record and reports to the server instead of
 * leaving at once.
 */
using UnityEngine;

public class LearnListen : MonoBehaviour
{
	private static AudioClip 	mySound;
	public GUISkin				testGUIskin;
	public string 				stringOfKeyin;
	public Texture				btnTexture;
	private AudioSource 		xaudio;
	int testnum = 1;

	pubvar			xxx		= new pubvar();
	myLogin			xlogin	= new myLogin();
	HHFtimer		myTimer	= new HHFtimer();
	GUIStyle 		guiStyle 	= new GUIStyle();
	
	string 			xy1, xy2, xy3;
	bool			tmpTogg;
	
	private string	soundFile;

	void	Start()
	{
		pubvar.myScreenW	= Screen.width;
		xxx.AdjScale();

		// Clears the three oxs counters for test column testnum (1), so results from an earlier
		// run of this test do not carry over.
		pubvar.oxs[0,testnum]	= 0;
		pubvar.oxs[1,testnum]	= 0;
		pubvar.oxs[2,testnum]	= 0;
		pubvar.xEnd				= false;
		
		pubvar.xitem			= 0;
		// Passing true asks for the next item, and the texts and sound are refreshed only when one
		// is produced.
		if (xxx.LearnGenItems(true))
		{
			X1test();
		}
		// A value of 0 means no interval was ever chosen, so 20 seconds is used.
		if (pubvar.ListenSecond	== 0)
		{
			pubvar.ListenSecond	= 20;
		}
		pubvar.timeRemaining	= pubvar.ListenSecond;
	}

	void OnApplicationQuit()
	{
		// When logged in, the quit is cancelled so the record can be saved and sent first;
		// otherwise the quit goes ahead.
		if(pubvar.LoginSuccessFlag	== 1)
		{
			Application.CancelQuit();
			HandlePause();
		}
	}
	
	void OnApplicationPause(bool pauseStatus) 
	{
		if (pauseStatus)
		{
			HandlePause();
		}
	}

	void OnApplicationFacus(bool hasFocus)
	{
		if (hasFocus)
		{
			HandlePause();
		}
	}
	
	void Update() 
	{
		// Each automatic step restarts timeRemaining from ListenSecond, the same as pressing the
		// next button.
		if	(myTimer.TestXOver())
		{
			if (xxx.LearnGenItems(true))
			{
				X1test();
				pubvar.timeRemaining	= pubvar.ListenSecond;
			}
		}
	}

	void	Awake()
	{}
	
	// ======================
	// onGUI(),  Main display
	// ======================
	void OnGUI()
	{
		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);
		GUI.skin	= testGUIskin;
		
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize	= 36;
		guiStyle.normal.textColor=Color.black;
		GUI.Label(new Rect(0, 0, pubvar.myScreenW, 40), pubvar.StrTable[115], guiStyle);
		if	(GUI.Button(new Rect (pubvar.myScreenW-130, 5, 120, 80),pubvar.StrTable[140]))
		{
			xxx.ResetAllmyWin(0);
		}

		guiStyle.fontSize	= 72;
		guiStyle.wordWrap 	= true;
		guiStyle.normal.textColor=Color.black;
		GUI.Label(new Rect(5, 90, pubvar.myScreenW-5, 75), pubvar.xoopt1, guiStyle);

		guiStyle.fontSize	= pubvar.dynamicfontsize(pubvar.xtarget);
		GUI.Label(new Rect(5, 175, pubvar.myScreenW-5, 200), pubvar.xtarget, guiStyle);
		guiStyle.wordWrap 	= false;
		guiStyle.normal.textColor=Color.black;

		// slider, pubvar.ListenSecond; 2, 1, 22
		pubvar.ListenSecond	= (int)GUI.HorizontalScrollbar(new Rect(5, 500, pubvar.myScreenW/2-5, 80), pubvar.ListenSecond, 2f, 1f, 22f);
		// The scrollbar above has a thumb size of 2 between 1 and 22, so its value runs from 1 to
		// 20 seconds, and the cast truncates it to a whole number; this label shows that value.
		guiStyle.fontSize	= 48;
		GUI.Label(new Rect(5, 420, pubvar.myScreenW/2-5, 40), pubvar.StrTable[139]+pubvar.ListenSecond, guiStyle);
		
		// The toggle mirrors the DontWant flag of the current word, read fresh each frame and
		// written back. A word marked here is then skipped by pickNewWords unless its own override
		// toggle is set.
		tmpTogg = pubvar.mydic.DontWant[pubvar.myoptions[0]];
		tmpTogg = GUI.Toggle(new Rect(pubvar.myScreenW/2+5, 390, 70, 70), tmpTogg, pubvar.StrTable[116], testGUIskin.customStyles[0]);
		if (tmpTogg)
		{
			pubvar.mydic.DontWant[pubvar.myoptions[0]]	= true;
		}
		else
		{
			pubvar.mydic.DontWant[pubvar.myoptions[0]]	= false;
		}

		xxx.myDrawWin();

		guiStyle.fontSize	= 32;
		if	(GUI.Button(new Rect (pubvar.myScreenW/2+5, 680, pubvar.myScreenW/2-5, 80),btnTexture))
		{
			playAword();
		}
		
		Event	e = Event.current;
		if	(e.type == EventType.KeyDown && e.keyCode == KeyCode.F10)  	// F10
		{ 
			playAword();
		}

		// xitem above 1 selects the previous-word label and xitem below numWdLearn the next-word
		// label; the alternate strings are shown at the two ends of the list.
		if	(pubvar.xitem > 1)
		{
			xy1	= pubvar.StrTable[117];
		}
		else	
		{
			xy1	= pubvar.StrTable[118];
		}
		if	(pubvar.xitem < pubvar.numWdLearn)
		{
			xy2	= pubvar.StrTable[119];
		}
		else	
		{
			xy2	= pubvar.StrTable[120];
		}
		
		if	(GUI.Button(new Rect (pubvar.myScreenW/2+5, 500, pubvar.myScreenW/2-5, 80), xy1))
		{
			// Passing false steps back to the previous item instead of forward.
			if	(xxx.LearnGenItems(false))
			{
				X1test();
				pubvar.timeRemaining	= pubvar.ListenSecond;
			}
		}

		if	(GUI.Button(new Rect (pubvar.myScreenW/2+5, 590, pubvar.myScreenW/2-5, 80), xy2))
		{
			if	(xxx.LearnGenItems(true))
			{
				X1test();
				pubvar.timeRemaining	= pubvar.ListenSecond;
			}
		}
		
		if	(GUI.Button(new Rect (5, 590, pubvar.myScreenW/2-5, 80),pubvar.StrTable[121]))
		{
			// Stores the interval in PlayerPrefs before leaving; the button to LearnMain below
			// does not store it.
			PlayerPrefs.SetInt("ListenSecond", pubvar.ListenSecond);
			xxx.myCloseWin();
			Application.LoadLevel("selecttestScene");
		}

		if	(GUI.Button(new Rect (5, 680, pubvar.myScreenW/2-5, 80),pubvar.StrTable[0]))
		{
			xxx.myCloseWin();
			Application.LoadLevel("LearnMain");
		}

	}

	void	X1test()		
	{
		// chnword is shown large in the middle and engword above it, both from the entry at
		// myoptions[0].
		pubvar.xtarget	= pubvar.mydic.chnword[pubvar.myoptions[0]];
		pubvar.xoopt1	= pubvar.mydic.engword[pubvar.myoptions[0]];
		playAword();
	}

	/// <summary>
	/// The one AudioSource is reused, so a word that is still playing is not started again.
	/// </summary>
	void	playAword()
	{
		soundFile		= pubvar.mydic.fn[pubvar.myoptions[0]];
		AudioSource audioSrc = GetComponent<AudioSource>();
		if (audioSrc == null) audioSrc = (AudioSource)gameObject.AddComponent("AudioSource");
		audioSrc.clip = (AudioClip)Resources.Load("voices/"+soundFile);
		if (!audioSrc.isPlaying)
		{
			audioSrc.Play();
		}
	}

	void saveBeforeLogout()
	{
		// Today's counts and the review count are recomputed before the checksum (learned plus
		// deleted words) and the serialization, so the saved bytes agree with the current
		// dictionary state.
		pubvar.WantToLogut		= true;
		
		xxx.CalnumToday();
		xxx.CalWords();

		pubvar.numWdNeedReview	= xxx.pickOldWords(true);
		pubvar.checksum		= pubvar.numWdLearned+pubvar.numWdDel;

		xlogin.dataStruct2Bytes(2, pubvar.fn1);// 学习记录存入 bytes[]
		StartCoroutine(xxx.LoginOnline(pubvar.numOnLine.ToString()));	// record login to server		
	}

	void HandlePause()
	{
		// Logged in, the record is saved and the app keeps running; not logged in, it quits.
		if(pubvar.LoginSuccessFlag	== 1)
		{
			saveBeforeLogout();
		}
		else
		{
			Application.Quit();
		}
	}
}
