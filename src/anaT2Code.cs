using UnityEngine;

/// <summary>
/// Review screen for the second test section. It shows the English word, four choices and the
/// result.
/// </summary>
public class anaT2Code : MonoBehaviour {
	// @@@@ System variables
	static private AudioClip mySound;
	public GUISkin testGUIskin;

	// input from console
	public string stringOfKeyin;
	public Texture btnTexture;   // mp3
	
	private AudioSource xaudio;

	
	// my variables
	private pubvar xxx = new pubvar ();
	private myLogin xlogin = new myLogin();
	private HHFtimer myTimer = new HHFtimer();
	private int testnum = 2; //thrid section
	/// <summary>
	/// The field initializer reads pubvar.mypicknum when this component is constructed, so
	/// mypicknum must already be set by then. For example, with mypicknum 11 the base is 10, and
	/// xitem 1 maps to picked index 11.
	/// </summary>
	private int xitembase = pubvar.mypicknum - 1; // remove 10 words in Chinese test
	// mp3
	private string soundFile;
	private string xy1;
	
	// for styles
	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiStyle2 = new GUIStyle();
	private GUIStyle guiStyle3 = new GUIStyle();
	private GUIStyle guiStyle4 = new GUIStyle();
	
	// only check worng
	private bool toggleErrOnly = true;
	
	// event handling
	
	void Start () {
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale ();  // prevent relanch a scene when user pass through
		
		pubvar.xitem = 1;
		pubvar.xEnd = false;
		
		X2test ();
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
		// xxitem indexes the picked list, while xitem counts from 1 within this section only.
		int xxitem = pubvar.xitem + xitembase; // even of exercise only 1, xitem never can be 0
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);

		GUI.skin = testGUIskin;
		
		
		
		// test word display
		guiStyle.fontSize = 36;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label (new Rect (0,0, pubvar.myScreenW, 40), pubvar.testTitles[2], guiStyle);
		guiStyle.fontSize = 32;
		pubvar.TheXitem (25,530,guiStyle); // OnGUI

		// only display errors or not
		guiStyle4 = GUI.skin.toggle;
		guiStyle4.fontSize = 32; // apply toggle button
		guiStyle4.alignment = TextAnchor.MiddleLeft;

		toggleErrOnly = GUI.Toggle(new Rect((pubvar.myScreenW/2+160),515,70,70),toggleErrOnly, pubvar.StrTable[46],testGUIskin.customStyles[0]);

		// mp3
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		if (GUI.Button(new Rect (pubvar.myScreenW/2+5,675, (pubvar.myScreenW/2-5), 75), btnTexture, guiStyle2)) {
			// Plays the current word's recording from Resources/voices on the object's one
			// AudioSource.
			soundFile = pubvar.mydic.fn[pubvar.mypick.pwid[xxitem]]; 
			AudioSource audio = GetComponent<AudioSource>();
			if (audio == null) audio = gameObject.AddComponent<AudioSource>();
			audio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			audio.Play();
		}
		
		guiStyle.fontSize = 56;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.normal.textColor = Color.red;
		GUI.Label(new Rect(0, 40, pubvar.myScreenW-25, 120), pubvar.xtarget, guiStyle);
		guiStyle.normal.textColor = Color.black;
		
		guiStyle3 = GUI.skin.button;
		guiStyle3.fontSize = 36;
		guiStyle3.alignment = TextAnchor.MiddleLeft;
		
		guiStyle.fontSize = 36; 
		GUI.Label(new Rect(0, 170, 20, 75), "1", guiStyle);
		// The return values are ignored, so these buttons only display the four options and do
		// nothing when tapped.
		GUI.Button(new Rect (25, 170, (pubvar.myScreenW-25), 75), pubvar.xoopt1,guiStyle3);
		
		GUI.Label(new Rect(0, 250, 20, 75), "2", guiStyle);
		GUI.Button(new Rect (25, 250, (pubvar.myScreenW-25), 75), pubvar.xoopt2,guiStyle3);
		
		GUI.Label(new Rect(0, 330, 20, 75), "3", guiStyle);
		GUI.Button(new Rect (25, 330, (pubvar.myScreenW-25), 75), pubvar.xoopt3,guiStyle3);
		
		GUI.Label(new Rect(0, 410, 20, 75), "4", guiStyle);
		GUI.Button(new Rect (25, 410, (pubvar.myScreenW-25), 75), pubvar.xoopt4,guiStyle3);
		
		pubvar.rightAndwrong (25, 490, testnum, xxitem, guiStyle);

		
		if (pubvar.xitem > 1) { xy1 = pubvar.StrTable[52];}
		else {xy1 = pubvar.StrTable[53];}
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		if (GUI.Button(new Rect (5, 595, (pubvar.myScreenW/2-5), 75), xy1, guiStyle2)) {
			bool xhit = false;
			if (toggleErrOnly) {
				// Same backward search for wrong answers as the first section, offset by
				// xitembase. The +1 and -1 adjustments cancel out when nothing is found.
				for (int i= pubvar.xitem-1; i >=1; i--) {
					if (!pubvar.mypick.rightwrong[i+xitembase]) {  // [k] refer to 40 (or 10) number, while i refers when next to be tested
						pubvar.xitem = i+1;
						xhit = true;
						break;
					}
				}
				if (!xhit) {
					pubvar.xitem +=1; // skip to next when not found wrong answer
				}
			}
			if (pubvar.xitem > 1) {
				pubvar.xitem -=1;
				X2test ();
			}
		}
		
		if (pubvar.xitem < pubvar.numWdLearn) {xy1 = pubvar.StrTable[54];}
		else {xy1 = pubvar.StrTable[55];}
		if (GUI.Button(new Rect (pubvar.myScreenW/2+5, 595, (pubvar.myScreenW/2-5), 75), xy1, guiStyle2)) {
			bool xhit = false;
			if (toggleErrOnly) {
				// Same forward search. If no wrong answer follows, the position stays where it is.
				for (int i = pubvar.xitem+1; i <= pubvar.numWdLearn; i++) {
					if (!pubvar.mypick.rightwrong[i+xitembase]) {
						pubvar.xitem = i-1;
						xhit = true;
						break;
					}
				}
				if (!xhit) {
					pubvar.xitem -=1; // go back 1 when not 
				}
			}
			
			if (pubvar.xitem < pubvar.numWdLearn) {
				pubvar.xitem +=1;
				X2test ();
			}
		}
		
		if (GUI.Button(new Rect (5, 675, (pubvar.myScreenW/2-5), 75), pubvar.StrTable[0], guiStyle2)) {
			Application.LoadLevel("anasel");
			
		}
		
	} // end OnGUI
	
	
	/// <summary>
	/// Loads the English word as the target, together with the four stored options for this item.
	/// </summary>
	private void X2test () {

		int xxitem = pubvar.xitem + xitembase;

		pubvar.xtarget = pubvar.mydic.engword[pubvar.mypick.pwid[xxitem]];
		pubvar.xoopt1 = pubvar.mypick.myopt1[xxitem];
		pubvar.xoopt2 = pubvar.mypick.myopt2[xxitem];
		pubvar.xoopt3 = pubvar.mypick.myopt3[xxitem];
		pubvar.xoopt4 = pubvar.mypick.myopt4[xxitem];
	}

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
