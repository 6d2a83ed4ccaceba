/*
 * Runs a spelling drill. Each word from xxx.LearnGenItems shows its two texts and plays its voice
 * clip, and the user types the spelling and submits it with Enter or the answer button. modifyoxs
 * checks each answer and keeps replaying the word until it has been typed correctly numOfTimes
 * times, then moves to the next item. When LearnGenItems has none left, it sets xEnd and calls
 * EndofTestX. Shared state is in static pubvar fields, with myoptions[0] selecting the current
 * entry, and pausing or quitting while logged in saves and reports the record first.
 */
using UnityEngine;

public class LearnSpell : MonoBehaviour
{
	private static AudioClip 	mySound;
	public GUISkin				testGUIskin;
	public string 				stringOfKeyin;
	public int 					numOfTimes;			// slider, 为这个词 对的次数
	public int 					numOfOKAnswer;		// 为这个词，此时的mytest答对的次数
	public Texture				btnTexture;
	private AudioSource 		xaudio;

	int testnum = 1;
	private string soundFile;
	string xy1, xy2, xy3;

	pubvar			xxx		= new pubvar();
	myLogin			xlogin	= new myLogin();
	HHFtimer		myTimer	= new HHFtimer();
	GUIStyle 		guiStyle 	= new GUIStyle();
	GUIStyle 		guiStyle2 	= new GUIStyle();

	void	Start()
	{
		pubvar.myScreenW	= Screen.width;
		xxx.AdjScale();

		// The required number of correct answers per word starts at 3 and can be changed by the
		// scrollbar.
		numOfTimes		= 3;		// 	默认为3次，可改变
		numOfOKAnswer	= 0;
		
		pubvar.xitem		= 0;
		pubvar.oxs[0,testnum]= 0;
		pubvar.oxs[1,testnum]= 0;
		pubvar.oxs[2,testnum]= 0;
		pubvar.xEnd		= false;

		// Passing true asks for the first item; X1test then sets the texts and plays the sound.
		if (xxx.LearnGenItems(true))
		{
			X1test();
		}
		xy1			= string.Empty;
	}

	void OnApplicationQuit()
	{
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
		GUI.Label(new Rect(0, 0, pubvar.myScreenW, 40), pubvar.StrTable[132], guiStyle);
		if	(GUI.Button(new Rect (pubvar.myScreenW-130, 5, 120, 80),pubvar.StrTable[140]))
		{
			xxx.ResetAllmyWin(0);
		}

		// A thumb size of 1 between 1 and 11 yields 1 to 10 required answers.
		numOfTimes		= (int)GUI.HorizontalScrollbar(new Rect(pubvar.myScreenW/2+5, 720, pubvar.myScreenW/2-5, 40), numOfTimes, 1f, 1f, 11f);
		
		if (GUI.Button(new Rect(5, 470,pubvar.myScreenW/2-5, 90), pubvar.StrTable[115]))
		{
			xxx.myCloseWin();
			Application.LoadLevel("LearnListen");
		}

		if (GUI.Button(new Rect(5, 570,pubvar.myScreenW/2-5, 90), pubvar.StrTable[121]))
		{
			xxx.myCloseWin();
			Application.LoadLevel("selecttestScene");
		}

		if (GUI.Button(new Rect(5, 670,pubvar.myScreenW/2-5, 90),pubvar.StrTable[0]))
		{
			xxx.myCloseWin();
			Application.LoadLevel("LearnMain");
		}
		
		// Unlike playAword, this calls Play without checking isPlaying, so pressing it restarts a
		// word that is already sounding.
		if	(GUI.Button(new Rect (pubvar.myScreenW/2+5, 590, pubvar.myScreenW/2-5, 110),btnTexture))
		{
			soundFile		= pubvar.mydic.fn[pubvar.myoptions[0]];
			AudioSource audioSrc = GetComponent<AudioSource>();
			if (audioSrc == null) audioSrc = (AudioSource)gameObject.AddComponent("AudioSource");
			audioSrc.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			audioSrc.Play();
		}

		guiStyle.fontSize	= 60;
		guiStyle.wordWrap 	= true;
		guiStyle.normal.textColor=Color.black;
		GUI.Label(new Rect(5, 90, pubvar.myScreenW-5, 60), pubvar.xoopt1, guiStyle);

		guiStyle.fontSize	= pubvar.dynamicfontsize(pubvar.xtarget);
		GUI.Label(new Rect(5, 150, pubvar.myScreenW-5, 180), pubvar.xtarget, guiStyle);
		guiStyle.wordWrap 	= false;
		guiStyle.normal.textColor=Color.black;

		guiStyle.fontSize	= 32;
		// Shows typed length against answer length, e.g. 3/7 partway through a seven-letter word,
		// then the item number and the required count.
		xy3	= pubvar.StrTable[133]+	stringOfKeyin.Length+"/"+pubvar.xoopt1.Length+pubvar.StrTable[134]+	pubvar.xitem+pubvar.StrTable[135]+numOfTimes;

		GUI.Label(new Rect(5, 420, 2*(pubvar.myScreenW/3), 40), xy3, guiStyle);

		// GUIStyle is a class, so this assignment shares the skin's textField style, and the size
		// and alignment set here change that style itself; the button style below works the same
		// way.
		guiStyle2	= GUI.skin.textField;
		guiStyle2.fontSize	= 58;
		guiStyle2.alignment	= TextAnchor.MiddleLeft;
		
		Event	e = Event.current;
		// F10 replays the current word the same way playAword does.
		if	(e.type == EventType.KeyDown && e.keyCode == KeyCode.F10)  // F10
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

		stringOfKeyin = GUI.TextField(new Rect(5, 345, pubvar.myScreenW-10, 70),stringOfKeyin, guiStyle2);

		GUI.Label(new Rect(2*(pubvar.myScreenW/3)+5, 420, pubvar.myScreenW/3-5, 40), xy1, guiStyle);

		guiStyle2	= GUI.skin.button;
		guiStyle2.fontSize	= 32;
		guiStyle2.alignment	= TextAnchor.MiddleCenter;

		// Enter or the answer button submits. An empty answer, or one given after the drill has
		// ended, is not checked, but the field is cleared and xxx.myCloseWin is called either way.
		if	(((e.keyCode == (KeyCode.Return)) || GUI.Button(new Rect(pubvar.myScreenW/2+5, 470, pubvar.myScreenW/2-5, 110),pubvar.StrTable[142], guiStyle2)))
		{
			if (stringOfKeyin != string.Empty && (!pubvar.xEnd))
			{
				modifyoxs(testnum, 1, stringOfKeyin);
			}

			stringOfKeyin	= string.Empty;
			xxx.myCloseWin();
		}

		if (!pubvar.xEnd)
		{
			xy3			= pubvar.StrTable[136];
		}

		xxx.myDrawWin();
	}

	void	X1test()		
	{
		pubvar.xtarget	= pubvar.mydic.chnword[pubvar.myoptions[0]];
		pubvar.xoopt1	= pubvar.mydic.engword[pubvar.myoptions[0]];
		playAword();
	}

	void 	modifyoxs(int tt, int x1, string y1)
	{
		// The answer must be an exact, case-sensitive match for engword of the current entry.
		if (pubvar.mydic.engword[pubvar.myoptions[0]] == y1)
		{
			numOfOKAnswer++;
			xy1		= pubvar.StrTable[48];
		}	
		else
		{
			// A wrong answer only changes the label; the correct count is neither raised nor
			// reset.
			xy1		= pubvar.StrTable[137];
		}
		
		// Below the required count the word plays again for another try; with numOfTimes 3, the
		// third correct answer moves on instead.
		if (numOfOKAnswer < numOfTimes)
		{
			playAword();
		}
		
		if (numOfOKAnswer >= numOfTimes)
		{
			// The count is reset only when a next item exists. When none does, xEnd stops further
			// checks and EndofTestX receives the test number.
			if (xxx.LearnGenItems(true))
			{
				numOfOKAnswer	= 0;
				X1test();
			}
			else
			{
				pubvar.xEnd	= true;
				xxx.EndofTestX(tt);
			}
		}
	}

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

	// ======================
	// save , Before Logout 
	// ======================
	void saveBeforeLogout()
	{
		pubvar.WantToLogut		= true;
		
		// Counts are recomputed before the checksum and dataStruct2Bytes, so the saved record
		// matches the current state.
		xxx.CalnumToday();
		xxx.CalWords();

		pubvar.numWdNeedReview	= xxx.pickOldWords(true);
		pubvar.checksum		= pubvar.numWdLearned+pubvar.numWdDel;

		xlogin.dataStruct2Bytes(2, pubvar.fn1);// 学习记录存入 bytes[]

		StartCoroutine(xxx.LoginOnline(pubvar.numOnLine.ToString()));	// record login to server		
	}
	
	// =================================
	// One lost focus function:
	// =================================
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
