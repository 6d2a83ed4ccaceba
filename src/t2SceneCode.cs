/*
 * Runs test 2: the player sees the engword of the current item and picks one of four chnword
 * options. Start, the scoring cycle in modifyoxs and the end handling match test 1, but an answer
 * counts as right when the chosen option's word id equals the target's. Each item is recorded in
 * pubvar.mypick at xitem shifted by xitembase. The bottom button checks tests 3 to 6 in order and
 * falls back to the final score scene.
 */
using UnityEngine;

public class t2SceneCode : MonoBehaviour {
	/// <summary>
	/// xitembase is read from the static pubvar.mypicknum once when the component is created, so
	/// later changes to mypicknum do not move it.
	/// </summary>
	int testnum=2,xitembase=pubvar.mypicknum-1,numDays;
	static AudioClip mySound;
	public GUISkin testGUIskin;
	public string stringOfKeyin;
	public Texture btnTexture;	
	AudioSource xaudio;
	pubvar xxx=new pubvar();
	myLogin xlogin=new myLogin();
	HHFtimer myTimer=new HHFtimer();
	LearnMain yyy=new LearnMain();
	string soundFile;
	string xy1,xy2;
	GUIStyle guiStyle = new GUIStyle();  	
	GUIStyle guiStyle2 = new GUIStyle();
	GUIStyle guiStyle3 = new GUIStyle();
	// Use this for initialization
	void Start () {
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale();
		pubvar.xitem=0;
		pubvar.oxs[0,testnum]=0;
		pubvar.oxs[1,testnum]=0;		
		pubvar.oxs[2,testnum]=0;
		pubvar.xEnd = false;
		if (xxx.GenItems())
		{
			X2test();
		}
		pubvar.timeRemaining = pubvar.timeLimit [testnum];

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
		guiStyle.wordWrap = true;		
		GUI.Label(new Rect(0,0,pubvar.myScreenW,40),pubvar.testTitles[2],guiStyle);
		

		guiStyle.fontSize = pubvar.initfontSize;
		
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = pubvar.initfontSize;
		guiStyle2.alignment =TextAnchor.MiddleCenter;
		// Plays on the object's AudioSource, added on first use; the clip comes from
		// Resources/voices using the word's fn entry.
		if (GUI.Button (new Rect (pubvar.myScreenW/2+5, 660,pubvar.myScreenW/2-5,85), btnTexture, guiStyle2))
		{
					soundFile = pubvar.mydic.fn[pubvar.myoptions[0]];
					AudioSource sound1 = GetComponent<AudioSource>();
					if (sound1 == null) sound1 = (AudioSource) gameObject.AddComponent("AudioSource");
					sound1.clip = (AudioClip)Resources.Load("voices/" + soundFile);
					sound1.Play();
		}

		guiStyle.normal.textColor = Color.black;
		guiStyle.fontSize = pubvar.initTargetFontSize;
		GUI.Label(new Rect(0,90,pubvar.myScreenW,pubvar.initTargetFontSize),pubvar.xtarget,guiStyle);
		
		guiStyle.normal.textColor = Color.black;
		guiStyle.fontSize = 36;
		// Five reset buttons pass 0 to 4 to ResetAllmyWin. The last four sit beside the option
		// rows; for example, 5 + 85 + 80 = 170 lines up with option 1.
		if (GUI.Button(new Rect(pubvar.myScreenW-130,5,120,85), pubvar.StrTable[140])) 
		{
			xxx.ResetAllmyWin(0);
		}
		if (GUI.Button(new Rect(pubvar.myScreenW-130,5+85+80,120,85), pubvar.StrTable[140])) 
		{
			xxx.ResetAllmyWin(1);
		}
		if (GUI.Button(new Rect(pubvar.myScreenW-130,260,120,85), pubvar.StrTable[140])) 
		{
			xxx.ResetAllmyWin(2);
		}
		if (GUI.Button(new Rect(pubvar.myScreenW-130,350,120,85), pubvar.StrTable[140])) 
		{
			xxx.ResetAllmyWin(3);
		}
		if (GUI.Button(new Rect(pubvar.myScreenW-130,440,120,85), pubvar.StrTable[140])) 
		{
			xxx.ResetAllmyWin(4);
		}
		guiStyle3 = GUI.skin.button;
		guiStyle3.fontSize = 36;
		guiStyle3.alignment =TextAnchor.MiddleLeft;
		
		GUI.Label(new Rect(0,170,20,85), "1", guiStyle);
		// Each option button passes its position (1 to 4) and its text; clicks after the test ends
		// are ignored.
		if (GUI.Button(new Rect(25,170,pubvar.myScreenW-180,85), pubvar.xoopt1, guiStyle3))
		{
			if (pubvar.xEnd==false)
				modifyoxs(testnum,1,pubvar.xoopt1);
		}
		GUI.Label(new Rect(0,260,20,85), "2", guiStyle);
		if (GUI.Button(new Rect(25,260,pubvar.myScreenW-180,85), pubvar.xoopt2,guiStyle3))
		{
			if (pubvar.xEnd==false)
				modifyoxs(testnum,2,pubvar.xoopt2);
		}
		
		GUI.Label(new Rect(0,350,20,85), "3", guiStyle);
		if (GUI.Button(new Rect(25,350,pubvar.myScreenW-180,85), pubvar.xoopt3,guiStyle3))
		{
			if (pubvar.xEnd==false)
				modifyoxs(testnum,3,pubvar.xoopt3);
		}
		
		GUI.Label(new Rect(0,440,20,85), "4", guiStyle);
		if (GUI.Button(new Rect(25,440,pubvar.myScreenW-180,85), pubvar.xoopt4, guiStyle3))
		{
			if (pubvar.xEnd==false)
				modifyoxs(testnum,4,pubvar.xoopt4);
		}

		guiStyle.richText = true;
		GUI.Label(new Rect(0,530,pubvar.myScreenW-5,pubvar.initfontSize), pubvar.StrTable[37]+"<color=blue>"+pubvar.oxs[0,testnum]+"</color>"+pubvar.StrTable[38]+"<color=red>"+pubvar.oxs[1,testnum]+"</color>"+pubvar.StrTable[39]+"<color=blue>"+pubvar.xitem+"</color>"+pubvar.StrTable[40]+"<color=red>"+numDays+"</color>"+pubvar.StrTable[95],guiStyle);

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
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = pubvar.initfontSize;
		guiStyle2.alignment =TextAnchor.MiddleCenter;

		xxx.myDrawWin();
		if (GUI.Button (new Rect (5, 660,pubvar.myScreenW/2-5,85), xy2, guiStyle2))
		{
			if (pubvar.toggleTxt[3])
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
	/// myoptions[0] is the target word id and myoptions[1] to [4] are the option ids; tx receives
	/// myoptions[5] instead of testnum.
	/// </summary>
	void X2test()
	{
		pubvar.xtarget = pubvar.mydic.engword[pubvar.myoptions[0]];
		pubvar.xoopt1 = pubvar.mydic.chnword[pubvar.myoptions[1]];
		pubvar.xoopt2 = pubvar.mydic.chnword[pubvar.myoptions[2]];
		pubvar.xoopt3 = pubvar.mydic.chnword[pubvar.myoptions[3]];
		pubvar.xoopt4 = pubvar.mydic.chnword[pubvar.myoptions[4]];
		// For example, with mypicknum 21 the base is 20, so xitem 3 is stored at row 23.
		int xitem1=pubvar.xitem+xitembase;
		pubvar.mypick.tx[xitem1]=pubvar.myoptions[5];		
		pubvar.mypick.pwid[xitem1]=pubvar.myoptions[0];
		pubvar.mypick.myopt1num[xitem1]=pubvar.myoptions[1];
		pubvar.mypick.myopt1[xitem1]=pubvar.xoopt1;
		pubvar.mypick.myopt2num[xitem1]=pubvar.myoptions[2];
		pubvar.mypick.myopt2[xitem1]=pubvar.xoopt2;
		pubvar.mypick.myopt3num[xitem1]=pubvar.myoptions[3];
		pubvar.mypick.myopt3[xitem1]=pubvar.xoopt3;
		pubvar.mypick.myopt4num[xitem1]=pubvar.myoptions[4];
		pubvar.mypick.myopt4[xitem1]=pubvar.xoopt4;
	}

	void modifyoxs(int tt, int x1,string y1)
	{
		int xitem1=pubvar.xitem+xitembase;
		// Word ids are compared rather than text, so the choice at position x1 is right only when
		// myoptions[x1] equals myoptions[0].
		if (pubvar.myoptions[0]==pubvar.myoptions[x1])
		{
			pubvar.oxs[0,tt]++;
			pubvar.mypick.rightwrong[xitem1]=true;
		}
		else 
		{
			pubvar.oxs[1,tt]++; 
			pubvar.mypick.rightwrong[xitem1]=false;
		}
		// CalDays receives the unshifted xitem together with testnum 2.
		numDays=yyy.CalDays(pubvar.mydic.engword[pubvar.myoptions[0]].Length,pubvar.xitem,testnum);

		// Stores the chosen position as "1" to "4", where test 1 stores the typed text.
		pubvar.mypick.youranswer[xitem1] = x1.ToString();
		
		if (xxx.GenItems())
		{
			X2test();
		}
		else
		{
			pubvar.xEnd = true;
			// After the last item, xEnd blocks the option buttons and EndofTestX gets this test's
			// number.
			xxx.EndofTestX(tt);
		}

	}
	/// <summary>
	/// Same save sequence as the other scenes: the counts are recomputed before checksum,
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
