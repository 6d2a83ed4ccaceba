/*
 * Runs one quiz screen. Start resets the shared item cursor to 1 and loads that item's English
 * word, four options and voice clip into pubvar statics. Each OnGUI pass redraws these values with
 * replay, previous, next and back buttons. The arrow buttons move pubvar.xitem and reload through
 * X3test. With the errors-only toggle on, they jump to the nearest item whose rightwrong flag is
 * false. On quit or pause, a logged-in user's progress is saved and sent through saveBeforeLogout.
 */
using UnityEngine;

public class anaT3Code : MonoBehaviour {

	private static AudioClip mySound;
	public GUISkin testGUIskin;

	public string stringOfKeyin;
	public Texture btnTexture;
	
	private AudioSource xaudio;
	private string soundFile;

	private string	xy1;

	private pubvar xxx = new pubvar();
	private myLogin xlogin = new myLogin();
	private HHFtimer myTimer = new HHFtimer();

	private int testnum = 3;
	/// <summary>
	/// Offset into the mypick arrays, equal to (testnum-1)*(mypicknum-1), read once when the
	/// component is created. For example, mypicknum 11 gives 20, so item 1 reads index 21.
	/// </summary>
	private int xitembase = 2*(pubvar.mypicknum-1);

	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiStyle2 = new GUIStyle();
	private GUIStyle guiStyle3 = new GUIStyle();
	private GUIStyle guiStyle4 = new GUIStyle();
	
	/// <summary>
	/// Starts on, so the arrow buttons stop only at items flagged false until the user unticks it.
	/// </summary>
	private bool toggleErrOnly = true;

	void Start () {
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale();

		pubvar.xitem = 1;
		pubvar.xEnd = false;
		X3test();
	}
	
	//for decetion of QUIT key or stretch back
	void OnApplicationQuit()
	{
		// The quit is cancelled only for a logged-in user, so saveBeforeLogout can start its
		// upload coroutine. Anyone else quits without a save.
		if(pubvar.LoginSuccessFlag == 1)
		{
			Application.CancelQuit();
			HandlePause();
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus == true)
		{
			HandlePause();
		}
	}

	void OnApplicationFacus(bool hasFocus)
	{
		if(hasFocus == true)
		{
			HandlePause();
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
		int xxitem = pubvar.xitem + xitembase;

		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);

		GUI.skin = testGUIskin;

		guiStyle.fontSize = 36;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label (new Rect(0, 0, pubvar.myScreenW, 40), pubvar.testTitles[3]	, guiStyle);
		guiStyle.fontSize = 32;
		pubvar.TheXitem (25, 530, guiStyle);
		
		// GUI.skin.toggle and GUI.skin.button return the skin's own GUIStyle objects, so these
		// assignments change the shared skin styles themselves.
		guiStyle4 = GUI.skin.toggle;
		guiStyle4.fontSize = 32;
		toggleErrOnly = GUI.Toggle(new Rect(pubvar.myScreenW/2+160,515,70,70),toggleErrOnly,pubvar.StrTable[46],testGUIskin.customStyles[0]);
		
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		
		// Replay button: reloads the current word's clip from Resources/voices, using the file
		// name the dictionary holds for its pwid entry.
		if (GUI.Button(new Rect(pubvar.myScreenW/2+5, 675, pubvar.myScreenW/2-5, 75),btnTexture, guiStyle2))
		{
			soundFile =  pubvar.mydic.fn[pubvar.mypick.pwid[xxitem]];
			AudioSource audio1 = GetComponent<AudioSource>();
			if (audio1 == null)
				audio1 = (AudioSource) gameObject.AddComponent("AudioSource");
			audio1.clip= (AudioClip) Resources.Load("voices/" + soundFile);
			audio1.Play();
		}
		
		guiStyle.fontSize = 56;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		// guiStyle is a field that persists between OnGUI passes, so the red colour is set back to
		// black right after the target label.
		guiStyle.normal.textColor = Color.red;
		GUI.Label (new Rect(0, 40, pubvar.myScreenW-25, 130), pubvar.xtarget, guiStyle);
		guiStyle.normal.textColor = Color.black;
		
		// guiStyle3 is the same skin button style as guiStyle2, so these left-aligned 36-point
		// settings also reach the buttons below until guiStyle2 is reset.
		guiStyle3 = GUI.skin.button;
		guiStyle3.fontSize = 36;
		guiStyle3.alignment = TextAnchor.MiddleLeft;
		guiStyle.fontSize = 36;
		GUI.Label (new Rect(0, 170, 20, 75), "1", guiStyle);
		// The option buttons only display text; their click results are not read on this screen.
		GUI.Button(new Rect(25, 170, pubvar.myScreenW-25, 75), pubvar.xoopt1, guiStyle3);
		GUI.Label (new Rect(0, 250, 20, 75), "2", guiStyle);
		GUI.Button(new Rect(25, 250, pubvar.myScreenW-25, 75), pubvar.xoopt2, guiStyle3);
		GUI.Label (new Rect(0, 330, 20, 75), "3", guiStyle);
		GUI.Button(new Rect(25, 330, pubvar.myScreenW-25, 75), pubvar.xoopt3, guiStyle3);
		GUI.Label (new Rect(0, 410, 20, 75), "4", guiStyle);
		GUI.Button(new Rect(25, 410, pubvar.myScreenW-25, 75), pubvar.xoopt4, guiStyle3);
		
		pubvar.rightAndwrong (25, 490, testnum, xxitem, guiStyle);


		// Restores the centred 32-point look that guiStyle3 changed for the option rows.
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;

		if (pubvar.xitem > 1)
			xy1 = pubvar.StrTable[52];
		else
			xy1 = pubvar.StrTable[53];
		if(GUI.Button(new Rect(5, 595, pubvar.myScreenW/2-5, 75), xy1, guiStyle2))
		{
			bool xhit=false;
			// Searches backward for the nearest earlier false flag and parks xitem one above it,
			// so the shared decrement lands on it. For example, with xitem 5, flag 4 true and flag
			// 3 false, xitem becomes 4 and then 3. With no hit, xitem rises by one and falls back,
			// which reloads the same item.
			if(toggleErrOnly)
			{
				for(int i=pubvar.xitem-1; i>=1; i--)
				{
					if(pubvar.mypick.rightwrong[i+xitembase]==false)
					{
						pubvar.xitem=i+1;
						xhit = true;
						break;
					}
				}
				if(!xhit)
					pubvar.xitem++;
			}
			
			if(pubvar.xitem>1)
			{
				pubvar.xitem--;
				X3test();
			}
		}

		if (pubvar.xitem < pubvar.numWdLearn)
			xy1 = pubvar.StrTable[54];
		else
			xy1 = pubvar.StrTable[55];
		if(GUI.Button(new Rect(pubvar.myScreenW/2+5, 595, pubvar.myScreenW/2-5, 75), xy1, guiStyle2))
		{
			bool xhit=false;
			// Mirrors the backward search: xitem is parked one below the nearest later false flag,
			// so the increment lands on it. For example, with xitem 2, numWdLearn 5, flag 3 true
			// and flag 4 false, xitem becomes 3 and then 4.
			if(toggleErrOnly)
			{
				for(int i=pubvar.xitem+1; i<=pubvar.numWdLearn; i++)
				{
					if(pubvar.mypick.rightwrong[i+xitembase]==false)
					{
						pubvar.xitem=i-1;
						xhit = true;
						break;
					}
				}
				if(!xhit)
					pubvar.xitem--;
			}
			
			if(pubvar.xitem < pubvar.numWdLearn)
			{
				pubvar.xitem++;
				X3test();
			}
		}
		if(GUI.Button(new Rect(5, 675, pubvar.myScreenW/2-5, 75), pubvar.StrTable[0], guiStyle2))
		{
			Application.LoadLevel ("anasel");
		}
	}


	/// <summary>
	/// Copies the current item's target word and options into the pubvar statics that OnGUI reads
	/// each pass, then plays its clip through the existing AudioSource or a newly added one.
	/// </summary>
	void X3test()
	{
		int xxitem = pubvar.xitem + xitembase;

		pubvar.xtarget = pubvar.mydic.engword[pubvar.mypick.pwid[xxitem]];
		pubvar.xoopt1 = pubvar.mypick.myopt1[xxitem];
		pubvar.xoopt2 =  pubvar.mypick.myopt2[xxitem];
		pubvar.xoopt3 =  pubvar.mypick.myopt3[xxitem];
		pubvar.xoopt4 =  pubvar.mypick.myopt4[xxitem];

		soundFile =  pubvar.mydic.fn[pubvar.mypick.pwid[xxitem]];
		AudioSource audio1 = GetComponent<AudioSource>();
		if (audio1 == null)
			audio1 = (AudioSource) gameObject.AddComponent("AudioSource");
		audio1.clip= (AudioClip) Resources.Load("voices/" + soundFile);
		audio1.Play();
	}

	/// <summary>
	/// The counts are recomputed before checksum sums numWdLearned and numWdDel (for example, 120 +
	/// 5 = 125) and before dataStruct2Bytes(2, pubvar.fn1) writes the data. The upload then runs as
	/// a coroutine on this component.
	/// </summary>
	void saveBeforeLogout()
	{
		pubvar.WantToLogut = true;
		xxx.CalnumToday ();
		xxx.CalWords();
		pubvar.numWdNeedReview = xxx.pickOldWords(true);
		pubvar.checksum = pubvar.numWdLearned + pubvar.numWdDel;
		xlogin.dataStruct2Bytes (2, pubvar.fn1);

		StartCoroutine(xxx.LoginOnline( pubvar.numOnLine.ToString()));
	}

	/// <summary>
	/// A logged-in user gets a save; anyone else has the application quit, even on a plain pause.
	/// </summary>
	void HandlePause()
	{
		if(pubvar.LoginSuccessFlag == 1)
		{
			saveBeforeLogout();
		}
		else
			Application.Quit();

		return;
	}


}
