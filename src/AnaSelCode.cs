/*
 * Shows a menu of analysis pages with one button per test whose toggleTxt entry is on, stores the
 * chosen test number in pubvar.anaSelectItem and loads that test's scene. All shared state lives
 * in static pubvar fields used by the other scenes as well. When the app pauses, or tries to quit
 * while a user is logged in, HandlePause saves the word data and reports the online count instead
 * of exiting.
 */
using UnityEngine;

public class AnaSelCode : MonoBehaviour {
	public GUISkin testGUIskin;  
	pubvar xxx=new pubvar ();
	myLogin xlogin = new myLogin ();
	HHFtimer myTimer=new HHFtimer();
	GUIStyle guiStyle=new GUIStyle();
	GUIStyle guiStyle2=new GUIStyle();
	
	//VERY FIRST RUNNING
	void Start () 
	{
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale ();
		pubvar.anaSelectItem = 0;
	}
	//AFTER EXIT
	void OnApplicationQuit()
	{
		if (pubvar.LoginSuccessFlag == 1)
		{
			// While logged in the quit is cancelled and the data is saved instead; nothing in this
			// class quits again afterwards.
			Application.CancelQuit();
			HandlePause();
		}
	}
	//PAUSE ? YES OR NO ?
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
	//NOT USED NOW
	void Update () 
	{
	}
	void Awake()   //it runs before start()
	{ 
	}
	//SHOW REPEATED
	void OnGUI()
	{	
		// Every Rect below is drawn in the space scaled by pubvar.scale around pubvar.pivotPoint,
		// so positions are layout units rather than raw pixels.
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;
		//ANALYSIS MAIN
		guiStyle.fontSize=36;
		guiStyle.alignment = TextAnchor.MiddleCenter;		
		GUI.Label (new Rect (0f, 0f, pubvar.myScreenW, 50f), pubvar.StrTable[44], guiStyle);
		// guiStyle2 refers to the skin's own button style, so the font size and alignment set here
		// change that style for every button drawn with it.
		guiStyle2=GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleLeft;
		//WHICH TO ANALYSE
		if (pubvar.toggleTxt[1] && GUI.Button(new Rect(pubvar.myScreenW/4, 55f , pubvar.myScreenW/2, 95f), pubvar.testTitles [1], guiStyle2)) 
		{
			pubvar.anaSelectItem=1;
			Application.LoadLevel("anaT1");
		}	
		if (pubvar.toggleTxt[2] && GUI.Button(new Rect(pubvar.myScreenW/4, 155f, pubvar.myScreenW/2, 95f), pubvar.testTitles [2],guiStyle2)) 
		{
			pubvar.anaSelectItem=2;
			Application.LoadLevel("anaT2");
		}
		if (pubvar.toggleTxt[3] && GUI.Button(new Rect(pubvar.myScreenW/4, 255f , pubvar.myScreenW/2, 95f), pubvar.testTitles [3], guiStyle2)) 
		{
			pubvar.anaSelectItem=3;
			Application.LoadLevel("anaT3");
		}
		if (pubvar.toggleTxt[4] && GUI.Button(new Rect(pubvar.myScreenW/4, 355f , pubvar.myScreenW/2, 95f), pubvar.testTitles [4], guiStyle2)) 
		{
			pubvar.anaSelectItem=4;
			Application.LoadLevel("anaT4");
		}
		if (pubvar.toggleTxt[5] && GUI.Button(new Rect(pubvar.myScreenW/4, 455f , pubvar.myScreenW/2, 95f), pubvar.testTitles [5], guiStyle2)) 
		{
			pubvar.anaSelectItem=5;
			Application.LoadLevel("anaT5");
		}

		if (pubvar.toggleTxt[6] && GUI.Button(new Rect(pubvar.myScreenW/4, 555f, pubvar.myScreenW/2, 95f), pubvar.testTitles [6], guiStyle2)) 
		{
			pubvar.anaSelectItem=6;
			Application.LoadLevel("anaT6");
		}
		// Without this, the left alignment set for the test rows would also apply to the return
		// button.
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		if (GUI.Button(new Rect(pubvar.myScreenW/4, 655f , pubvar.myScreenW/2, 95f), pubvar.StrTable[0], guiStyle2))  
		{
			Application.LoadLevel("FinalScoreScene");
		}		
	}
	/// <summary>
	/// Recomputes the day and word counts, sets checksum to learned plus deleted words, writes the
	/// data to fn1 with mode 2 and then starts the online report.
	/// </summary>
	private void saveBeforeLogout()
	{  
		pubvar.WantToLogut = true;
		xxx.CalnumToday ();
		xxx.CalWords ();
		pubvar.numWdNeedReview = xxx.pickOldWords (true);
		pubvar.checksum = pubvar.numWdLearned + pubvar.numWdDel;
		xlogin.dataStruct2Bytes (2, pubvar.fn1);
		StartCoroutine (xxx.LoginOnline (pubvar.numOnLine.ToString ()));
	}
	private void HandlePause()
	{
		if (pubvar.LoginSuccessFlag == 1)
		{
			saveBeforeLogout ();
		}
		else
		{
			Application.Quit();
		}		
	}
}
