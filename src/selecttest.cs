/*
 * Lets the player choose which of six tests to run, keeps that choice between sessions, and starts
 * the first chosen test or goes to LearnMain. Start reads an option string from the PlayerPrefs
 * key "tstopts" and uses a default when it is shorter than six characters. determineOpts then
 * copies characters 1 to 6 into the shared pubvar.toggleTxt flags. OnGUI binds one toggle to each
 * flag, and both bottom buttons write the flags back through OutOpts before loading a scene. Quit
 * and pause events go through HandlePause, which saves and uploads when logged in and quits
 * otherwise.
 */
using UnityEngine;

public class selecttest : MonoBehaviour {
	public GUISkin testGUIskin;
	pubvar xxx=new pubvar();
	myLogin xlogin=new myLogin();
	HHFtimer myTimer=new HHFtimer();
	/// <summary>
	/// The format is a leading "x" followed by one '0' or '1' per test, so this default turns on
	/// tests 2, 3 and 4.
	/// </summary>
	string mytstopts = "x011100";
	GUIStyle guiStyle = new GUIStyle();  	
	GUIStyle guiStyle2 = new GUIStyle();
	
	// Use this for initialization
	void Start () {
		pubvar.myScreenW = Screen.width;

		xxx.AdjScale();
		// Clears all three rows of pubvar.oxs for columns 0 to 6, so no counts from an earlier run
		// carry into the tests.
		for (int i =0; i<7; i++)
		{
			pubvar.oxs[0,i]=0;
			pubvar.oxs[1,i]=0;		
			pubvar.oxs[2,i]=0;
		}

		// GetString returns an empty string when the key was never saved, so a first run falls
		// through to the default below.
		mytstopts = PlayerPrefs.GetString("tstopts");
		if (mytstopts.Length<6)
		{
			mytstopts = "x011100";
		}
		determineOpts(); 		
	}
	/// <summary>
	/// Quitting is cancelled while logged in, and the pause handler saves and uploads instead.
	/// </summary>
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
		// Scales everything drawn after this call in this pass by the shared scale about the
		// shared pivot, so the fixed coordinates below move together.
		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);

		GUI.skin = testGUIskin;	

		guiStyle.fontSize = 40;
		guiStyle.alignment =TextAnchor.MiddleCenter;
		GUI.Label(new Rect(0,0,pubvar.myScreenW,60),pubvar.StrTable[31],guiStyle);		
		
		// GUIStyle is a reference type, so these settings change the skin's own toggle style, not
		// a copy.
		guiStyle2 = GUI.skin.toggle;	
		guiStyle2.fontSize = 48;
		guiStyle2.normal.textColor = Color.blue;
		guiStyle2.hover.textColor = Color.black;
		
		// Each toggle reads and writes its own toggleTxt slot (1 to 6); slot 0 is never used here.
		pubvar.toggleTxt[1] = GUI.Toggle(new Rect(pubvar.myScreenW/4,80,70,70), pubvar.toggleTxt[1], pubvar.testTitles[1], testGUIskin.customStyles[0]);            
        	pubvar.toggleTxt[2] = GUI.Toggle(new Rect(pubvar.myScreenW/4,170,70,70), pubvar.toggleTxt[2], pubvar.testTitles[2] , testGUIskin.customStyles[0]);
		pubvar.toggleTxt[3] = GUI.Toggle(new Rect(pubvar.myScreenW/4,260,70,70), pubvar.toggleTxt[3], pubvar.testTitles[3], testGUIskin.customStyles[0]);
	pubvar.toggleTxt[4] = GUI.Toggle(new Rect(pubvar.myScreenW/4,350,70,70), pubvar.toggleTxt[4], pubvar.testTitles[4], testGUIskin.customStyles[0]);  
	pubvar.toggleTxt[5] = GUI.Toggle(new Rect(pubvar.myScreenW/4,440,70,70), pubvar.toggleTxt[5], pubvar.testTitles[5], testGUIskin.customStyles[0]); 
        pubvar.toggleTxt[6] = GUI.Toggle(new Rect(pubvar.myScreenW/4,530,70,70), pubvar.toggleTxt[6], pubvar.testTitles[6], testGUIskin.customStyles[0]); 




		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = pubvar.initfontSize;				
		// The left edge (W - (2W/3 + 5)) / 2 centres two W/3-wide buttons with a 5-pixel gap. For
		// example, W = 720 gives 117, so the second button starts at 117 + 245 = 362.
		if (GUI.Button (new Rect ((pubvar.myScreenW - (2*pubvar.myScreenW/3+5))/2, 620,pubvar.myScreenW/3,120), pubvar.StrTable[32], guiStyle2))
		{
			// The choice is saved first so the next Start restores the same toggles.
			PlayerPrefs.SetString("tstopts",OutOpts());
			
  			// The first checked test in order 1 to 6 is loaded, and the test scenes move on to the
  			// next checked test. With nothing checked, test 2 runs.
  			if (pubvar.toggleTxt[1])
			{
   		     	Application.LoadLevel ("t1Scene");
			}
			else if (pubvar.toggleTxt[2])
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
			{	//default
   		     	Application.LoadLevel ("t2Scene");
			}
		
		}
		if (GUI.Button (new Rect ((pubvar.myScreenW - (2*pubvar.myScreenW/3+5))/2+(pubvar.myScreenW/3+5), 620,pubvar.myScreenW/3,120), pubvar.StrTable[0], guiStyle2))
		{
			PlayerPrefs.SetString("tstopts",OutOpts());
   		     Application.LoadLevel ("LearnMain");
		}
	}	
	/// <summary>
	/// Any character other than '0' turns its test on, and position 0 is skipped.
	/// </summary>
	void determineOpts()
	{
		for (int x=1;x<=6;x++)
		{	
			char y = mytstopts[x];
			if (y == '0') {	pubvar.toggleTxt[x]=false; }
			else {	pubvar.toggleTxt[x]=true; }
		}
		
	}
	/// <summary>
	/// Builds the same format that determineOpts reads. For example, with tests 2 and 3 on, the
	/// result is "x011000".
	/// </summary>
	string OutOpts()
	{
		string y = "x";
		
		for (int x=1;x<=6;x++)
		{
			if (pubvar.toggleTxt[x]==false) {	y += "0"; }
			else { y += "1"; }
		}
		return y;
	}
	/// <summary>
	/// First sets WantToLogut and recomputes the counts, then sets checksum to learned plus
	/// deleted. It then passes 2 and pubvar.fn1 to dataStruct2Bytes and starts LoginOnline as a
	/// coroutine on this behaviour, so the counts are updated before either call reads them.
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
