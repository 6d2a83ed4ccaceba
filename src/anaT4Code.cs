/*
 * Runs a second English-word quiz screen that reads its own block of the shared mypick arrays.
 * Start sets pubvar.xitem to 1 and fills the target word, four option texts and voice clip through
 * X4test. OnGUI draws these values every pass along with replay, previous, next and back buttons.
 * The arrow buttons move the cursor, optionally skipping to items whose rightwrong flag is false,
 * and call X4test again. Quit and pause route through HandlePause, which saves and uploads
 * progress for a logged-in user.
 */
using UnityEngine;

public class anaT4Code : MonoBehaviour {

	private static AudioClip mySound;
	public GUISkin testGUIskin;

	public string stringOfKeyin;
	public Texture btnTexture;

	private AudioSource xaudio;
	private string soundFile;

	private string xy1;

	private pubvar xxx = new pubvar();
	private myLogin xlogin = new myLogin();
	private HHFtimer myTimer = new HHFtimer();

	private int testnum = 4;
	/// <summary>
	/// Block offset (testnum-1)*(mypicknum-1), fixed when the component is constructed. For
	/// example, with mypicknum 11 the base is 30, so item 2 reads index 32.
	/// </summary>
	private int xitembase = 3*(pubvar.mypicknum-1);

	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiStyle2 = new GUIStyle();
	private GUIStyle guiStyle3 = new GUIStyle();
	private GUIStyle guiStyle4 = new GUIStyle();
	
	private bool toggleErrOnly = true;
	
	void Start () {
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale();

		pubvar.xitem = 1;
		pubvar.xEnd = false;
		X4test();
	}
	
	//for decetion of QUIT key or stretch back
	void OnApplicationQuit()
	{
		// Cancelling the quit keeps the application alive long enough for the logout coroutine to
		// start; this happens only when LoginSuccessFlag is 1.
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
		// Array index of the current item within this test's block, recomputed each pass because
		// the arrow buttons change pubvar.xitem.
		int xxitem = pubvar.xitem + xitembase;

		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);

		GUI.skin = testGUIskin;

		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 36;
		GUI.Label (new Rect(0, 0, pubvar.myScreenW, 40), pubvar.testTitles[4]	, guiStyle);
		guiStyle.fontSize = 32;
		pubvar.TheXitem (25, 530, guiStyle);
		
		guiStyle4 = GUI.skin.toggle;
		guiStyle4.fontSize = 32;
		toggleErrOnly = GUI.Toggle(new Rect(pubvar.myScreenW/2+160,515,70,70),toggleErrOnly,pubvar.StrTable[46],testGUIskin.customStyles[0]);
		
		// This is a reference to the skin's button style, so the font and alignment set here are
		// shared with guiStyle3 below.
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		
		// Replays the target word's clip from Resources/voices, using the dictionary's file name
		// for the current pwid entry.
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
		guiStyle.normal.textColor = Color.red;
		GUI.Label (new Rect(0, 40, pubvar.myScreenW-25, 130), pubvar.xtarget, guiStyle);
		guiStyle.normal.textColor = Color.black;
		
		// Shares its object with guiStyle2, which is why guiStyle2 is reset again before the arrow
		// buttons.
		guiStyle3 = GUI.skin.button;
		guiStyle3.fontSize = 36;
		guiStyle3.alignment = TextAnchor.MiddleLeft;
		guiStyle.fontSize = 36;
		GUI.Label (new Rect(0, 170, 20, 75), "1", guiStyle);
		GUI.Button(new Rect(25, 170, pubvar.myScreenW-25, 75), pubvar.xoopt1, guiStyle3);
		GUI.Label (new Rect(0, 250, 20, 75), "2", guiStyle);
		GUI.Button(new Rect(25, 250, pubvar.myScreenW-25, 75), pubvar.xoopt2, guiStyle3);
		GUI.Label (new Rect(0, 330, 20, 75), "3", guiStyle);
		GUI.Button(new Rect(25, 330, pubvar.myScreenW-25, 75), pubvar.xoopt3, guiStyle3);
		GUI.Label (new Rect(0, 410, 20, 75), "4", guiStyle);
		GUI.Button(new Rect(25, 410, pubvar.myScreenW-25, 75), pubvar.xoopt4, guiStyle3);
		
		pubvar.rightAndwrong (25, 490, testnum, xxitem, guiStyle);
		
		
		// Undoes the 36-point, left-aligned settings that guiStyle3 applied to the shared button
		// style.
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
			if(toggleErrOnly)
			{
				// Stops at the nearest earlier false flag by parking xitem at i+1, so the
				// decrement below moves onto i. For example, with xitem 4, flag 3 true and flag 2
				// false, xitem becomes 3 and then 2. With no hit, the +1 and -1 cancel and the
				// current item reloads.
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
				X4test();
			}
		}

		if (pubvar.xitem < pubvar.numWdLearn)
			xy1 = pubvar.StrTable[54];
		else
			xy1 = pubvar.StrTable[55];


		if(GUI.Button(new Rect(pubvar.myScreenW/2+5, 595, pubvar.myScreenW/2-5, 75), xy1, guiStyle2))
		{
			bool xhit=false;
			if(toggleErrOnly)
			{
				// Stops at the nearest later false flag by parking xitem at i-1, so the increment
				// moves onto i. For example, with xitem 1, numWdLearn 4 and flag 2 false, xitem
				// becomes 1 and then 2. With no hit, the current item reloads.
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
				X4test();
			}
		}
		if(GUI.Button(new Rect(5, 675, pubvar.myScreenW/2-5, 75), pubvar.StrTable[0], guiStyle2))
		{
			Application.LoadLevel ("anasel");
		}
	}

	/// <summary>
	/// Fills the pubvar statics that OnGUI draws from, then plays the item's voice clip, adding an
	/// AudioSource if the GameObject has none.
	/// </summary>
	void X4test()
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
	/// The counts must be recomputed first, because checksum adds numWdLearned and numWdDel and
	/// dataStruct2Bytes writes the result to pubvar.fn1. The online login then runs as a coroutine.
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
	/// Saves for a logged-in user; otherwise it calls Application.Quit, even when reached from a
	/// pause.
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
