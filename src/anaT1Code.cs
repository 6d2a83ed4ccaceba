using UnityEngine;

/// <summary>
/// Review screen for the first test section. It shows each word's Chinese meaning, its result and
/// its recording.
/// </summary>
public class anaT1Code : MonoBehaviour {
	// @@@@ System variables
	static private AudioClip mySound;
	public GUISkin testGUIskin;
	/// <summary>
	/// With xitembase at 0, items are indexed from the start of the picked list.
	/// </summary>
	private int xitembase = 0;

	// input from console
	public string stringOfKeyin;
	public Texture btnTexture;   // mp3
	
	private AudioSource xaudio;

	
	// my variables
	private pubvar xxx = new pubvar ();

	private myLogin xlogin = new myLogin();
	private HHFtimer myTimer = new HHFtimer();
	private int testnum = 1; //second section
	// mp3
	private string soundFile;
	private string xy1;
	
	// for styles
	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiStyle2 = new GUIStyle();
	private GUIStyle guiStyle4 = new GUIStyle();

	// only check worng
	private bool toggleErrOnly = true;

	
	// event handling
	
	void Start () {
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale ();  // prevent relanch a scene when user pass through
		
		// Every visit starts again at item 1.
		pubvar.xitem = 1;
		pubvar.xEnd = false;
		
		X1test ();
	}
	
	void  OnApplicationQuit () {
		if (pubvar.LoginSuccessFlag == 1) { // for QA
			Application.CancelQuit (); // cancel auto quit
			HandlePause ();
		}
		// after this, will run in pause and later quit
	}
	
	// pauseStatus
	void OnApplicationPause( bool pauseStatus ) {
		if (pauseStatus) {
			HandlePause ();
		}
	} // end pause
	
	// focus
	void OnApplicationFacus( bool hasFocus ) {
		if (hasFocus) {
			HandlePause ();
		}
	} // end focus
	
	void Update () {
		
	} // end of update
	
	void Awake () {
		

		
	} // end of Awake
	
	
	
	void OnGUI() {
		int xxitem = pubvar.xitem + xitembase; 
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);

		GUI.skin = testGUIskin;



		// test word display
		guiStyle.fontSize = 36;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label (new Rect (0,0, pubvar.myScreenW, 40), pubvar.testTitles[1], guiStyle);
		guiStyle.fontSize = 32;
		pubvar.TheXitem (25,400,guiStyle); // OnGUI

		// only display errors or not
		guiStyle4 = GUI.skin.toggle;
		guiStyle4.fontSize = 32; // apply toggle button
		guiStyle4.alignment = TextAnchor.MiddleLeft;

		toggleErrOnly = GUI.Toggle(new Rect((pubvar.myScreenW/2+160),345,70,70),toggleErrOnly, pubvar.StrTable[46],testGUIskin.customStyles[0]);
		
		
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		// mp3
		if (GUI.Button(new Rect (pubvar.myScreenW/2+5,630, (pubvar.myScreenW/2-5), 120), btnTexture, guiStyle2)) {
			soundFile = pubvar.mydic.fn[pubvar.mypick.pwid[xxitem]]; 
			// The object's AudioSource is reused; one is added on the first press.
			AudioSource audio = GetComponent<AudioSource>();
			if (audio == null) audio = gameObject.AddComponent<AudioSource>();
			// The clip is loaded from Resources/voices using the file name stored for the current
			// word.
			audio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			audio.Play();
		}
		
		guiStyle.normal.textColor = Color.red;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		// The font size depends on the length and content of xtarget, as chosen by
		// dynamicfontsize.
		guiStyle.fontSize = pubvar.dynamicfontsize(pubvar.xtarget);
		GUI.Label(new Rect(0, 40, pubvar.myScreenW - 25, 300), pubvar.xtarget, guiStyle);
		guiStyle.normal.textColor = Color.black;
		pubvar.rightAndwrong (25, 280, testnum, xxitem, guiStyle);// OnGUI
		
		
		if (pubvar.xitem > 1) { xy1 = pubvar.StrTable[52];}
		else {xy1 = pubvar.StrTable[53];}
		guiStyle2 = GUI.skin.button;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		if (GUI.Button(new Rect (5, 500, (pubvar.myScreenW/2-5),120),xy1, guiStyle2)) {
			bool xhit = false;
			if (toggleErrOnly) {
				// Search backwards for the nearest wrong answer. xitem is set one past it so that
				// the decrement below lands on it. For example, with xitem 5 and item 3 wrong:
				// xitem becomes 4, then 3.
				for (int i= pubvar.xitem-1; i >=1; i--) {
					if (!pubvar.mypick.rightwrong[i+xitembase]) {  // [k] refer to 40 (or 10) number, while i refers when next to be tested
						pubvar.xitem = i+1;
						xhit = true;
						break;
					}
				}
				// If no earlier wrong answer exists, this +1 cancels the decrement below, so the
				// position stays the same.
				if (!xhit) {
					pubvar.xitem +=1; // skip to next when not found wrong answer
				}
			}
			
			if (pubvar.xitem > 1) {
				pubvar.xitem -=1;
				X1test ();
			}
		}
		
		if (pubvar.xitem < pubvar.numWdLearn) {xy1 = pubvar.StrTable[54];}
		else {xy1 = pubvar.StrTable[55];}
		if (GUI.Button(new Rect (pubvar.myScreenW/2+5, 500, (pubvar.myScreenW/2-5),120), xy1, guiStyle2)) {
			bool xhit = false;
			if (toggleErrOnly) {
				// This mirrors the backward search. xitem is set one before the wrong answer, so
				// that the increment below lands on it.
				for (int i = pubvar.xitem+1; i <= pubvar.numWdLearn; i++) {
					if (!pubvar.mypick.rightwrong[i+xitembase]) {
						pubvar.xitem = i-1;
						xhit = true;
						break;
					}
				}
				// If no later wrong answer exists, this -1 cancels the increment below, so the
				// position stays the same.
				if (!xhit) {
					pubvar.xitem -=1; // go back 1 when not 
				}
			}
			
			if (pubvar.xitem < pubvar.numWdLearn) {
				pubvar.xitem +=1;
				X1test ();
			}
		}
		
		if (GUI.Button(new Rect (5, 630, (pubvar.myScreenW/2-5), 120), pubvar.StrTable[0], guiStyle2)) {
			Application.LoadLevel("anasel");
			
		}
		
	} // end OnGUI


	/// <summary>
	/// Loads the current item: the Chinese word as the target and its English word as option 1.
	/// </summary>
	private void X1test () {
		int xxitem = pubvar.xitem + xitembase; 
		pubvar.xtarget = pubvar.mydic.chnword[pubvar.mypick.pwid[xxitem]];
		pubvar.xoopt1 = pubvar.mydic.engword[pubvar.mypick.pwid[xxitem]];
	} // end X1 test
	
	// logout and go to the main scene
	private void saveBeforeLogout () {
		// let quit become true, in order to save time
		pubvar.WantToLogut = true;
		
		// update remote data
		xxx.CalnumToday ();
		xxx.CalWords();
		pubvar.numWdNeedReview = xxx.pickOldWords(true);
		// before login let's prepare "authentication" data
		pubvar.checksum = pubvar.numWdLearned + pubvar.numWdDel;
		
		// save slot 1 of player pref
		xlogin.dataStruct2Bytes (2, pubvar.fn1);

		// save back online
		StartCoroutine( xxx.LoginOnline (pubvar.numOnLine.ToString()) );		

	}	
	
	private void HandlePause() {
		// save status before shut down
		if (pubvar.LoginSuccessFlag == 1) {
			saveBeforeLogout ();
		} else {
			Application.Quit ();
		}
	}
	
} // end of class
