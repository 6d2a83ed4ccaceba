/*
 * Runs a listening quiz screen: the target shown is the Chinese word, and each of the four option
 * rows is a picture button that plays the voice clip named by that option. Start resets
 * pubvar.xitem to 1 and fills the target and option names through X5test. The arrow buttons
 * destroy the current AudioSource, move the cursor (optionally only among items flagged false in
 * rightwrong) and refill through X5test. Quit and pause call HandlePause, which saves and uploads
 * progress for a logged-in user.
 */
using UnityEngine;

public class anaT5Code : MonoBehaviour {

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
	
	private int testnum = 5;
	/// <summary>
	/// Block offset (testnum-1)*(mypicknum-1), read once at construction. For example, mypicknum 11
	/// gives 40, so item 1 reads index 41.
	/// </summary>
	private int xitembase = 4*(pubvar.mypicknum-1);

	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiStyle2 = new GUIStyle();
	
	private bool toggleErrOnly = true;
	
	void Start () {
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale();

		pubvar.xitem = 1;
		pubvar.xEnd = false;
		X5test();
	}
	
	//for decetion of QUIT key or stretch back
	void OnApplicationQuit()
	{
		// Only a logged-in user's quit is cancelled, giving saveBeforeLogout time to start its
		// coroutine.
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
		GUI.Label (new Rect(0, 0, pubvar.myScreenW, 40), pubvar.testTitles[5]	, guiStyle);
		
		guiStyle.fontSize = 32;
		pubvar.TheXitem (25, 530, guiStyle);
		
		toggleErrOnly = GUI.Toggle(new Rect(pubvar.myScreenW/2+160,515,70,70),toggleErrOnly,pubvar.StrTable[46],testGUIskin.customStyles[0]);
		
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		
		// guiStyle persists across passes, so the red target colour is reset to black right after
		// use.
		guiStyle.fontSize = 56;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.normal.textColor = Color.red;
		GUI.Label (new Rect(0, 40, pubvar.myScreenW-25, 130), pubvar.xtarget, guiStyle);
		guiStyle.normal.textColor = Color.black;
		
		guiStyle.fontSize = 36;

		// The source is fetched, or added if missing, on every pass so the option buttons have one
		// to play through. After an arrow button destroys it, a fresh one is added on a later
		// pass.
		AudioSource audio1 = GetComponent<AudioSource>();
		if (audio1 == null)
			audio1 = (AudioSource) gameObject.AddComponent("AudioSource");

		GUI.Label (new Rect(0, 170, 20, 75), "1", guiStyle);
		if(GUI.Button(new Rect(25, 170, pubvar.myScreenW-25, 75), btnTexture))
		{
			// Option strings serve as resource names under voices, so each row plays its option
			// instead of showing text.
			soundFile = pubvar.xoopt1;
			audio1.clip= (AudioClip) Resources.Load("voices/" + soundFile);
			audio1.Play();
		}
		GUI.Label (new Rect(0, 250, 20, 75), "2", guiStyle);
		if(GUI.Button(new Rect(25, 250, pubvar.myScreenW-25, 75), btnTexture))
		{
			soundFile = pubvar.xoopt2;
			audio1.clip= (AudioClip) Resources.Load("voices/" + soundFile);
			audio1.Play();
		}
		GUI.Label (new Rect(0, 330, 20, 75), "3", guiStyle);
		if(GUI.Button(new Rect(25, 330, pubvar.myScreenW-25, 75), btnTexture))
		{
			soundFile = pubvar.xoopt3;
			audio1.clip= (AudioClip) Resources.Load("voices/" + soundFile);
			audio1.Play();
		}
		GUI.Label (new Rect(0, 410, 20, 75), "4", guiStyle);
		if(GUI.Button(new Rect(25, 410, pubvar.myScreenW-25, 75), btnTexture))
		{
			soundFile = pubvar.xoopt4;
			audio1.clip= (AudioClip) Resources.Load("voices/" + soundFile);
			audio1.Play();
		}
		
		pubvar.rightAndwrong (25, 490, testnum, xxitem, guiStyle);
		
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
			// Removing the AudioSource stops any option clip that is still playing before the item
			// changes.
			Destroy (audio1);
			if(toggleErrOnly)
			{
				// Parks xitem one above the nearest earlier false flag, so the decrement lands on
				// it. For example, with xitem 6 and flag 5 false, xitem becomes 6 and then 5. With
				// no hit, xitem ends where it started and the item is refilled.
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
				X5test();
			}
		}

		if (pubvar.xitem < pubvar.numWdLearn)
			xy1 = pubvar.StrTable[54];
		else
			xy1 = pubvar.StrTable[55];


		if(GUI.Button(new Rect(pubvar.myScreenW/2+5, 595, pubvar.myScreenW/2-5, 75), xy1, guiStyle2))
		{
			bool xhit=false;
			Destroy (audio1);
			if(toggleErrOnly)
			{
				// Parks xitem one below the nearest later false flag, so the increment lands on
				// it. For example, with xitem 3, numWdLearn 6 and flag 5 false, xitem becomes 4
				// and then 5.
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
				X5test();
			}
		}
		if(GUI.Button(new Rect(5, 675, pubvar.myScreenW/2-5, 75), pubvar.StrTable[0], guiStyle2))
		{
			Application.LoadLevel ("anasel");
		}
	}

	/// <summary>
	/// Loads only text into the pubvar statics: the Chinese target and the four option names. No
	/// clip plays until an option row is pressed.
	/// </summary>
	void X5test()
	{
		int xxitem = pubvar.xitem + xitembase;

		pubvar.xtarget = pubvar.mydic.chnword[pubvar.mypick.pwid[xxitem]];
		pubvar.xoopt1 = pubvar.mypick.myopt1[xxitem];
		pubvar.xoopt2 = pubvar.mypick.myopt2[xxitem];
		pubvar.xoopt3 = pubvar.mypick.myopt3[xxitem];
		pubvar.xoopt4 = pubvar.mypick.myopt4[xxitem];
	}

	/// <summary>
	/// checksum is summed from numWdLearned and numWdDel only after CalnumToday, CalWords and
	/// pickOldWords have run. dataStruct2Bytes(2, pubvar.fn1) then writes the data before the
	/// LoginOnline coroutine starts.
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
	/// Saves for a logged-in user and quits the application otherwise, whether reached from quit or
	/// from pause.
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
