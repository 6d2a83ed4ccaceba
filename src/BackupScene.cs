/*
 * Backs up and restores the word data file: one button writes the current data to pubvar.fn2, and
 * another, shown only when selfGen is "z", loads fn2 and writes it out again as fn1. Starting the
 * scene clears the test-result table oxs and the message line. Pause and quit handling matches the
 * other scenes, saving through saveBeforeLogout while logged in.
 */
using UnityEngine;

public class BackupScene : MonoBehaviour {
		
		public GUISkin testGUIskin;
	pubvar xxx=new pubvar();
	myLogin xlogin = new myLogin ();
	GUIStyle guiStyle=new GUIStyle();
	//VERY FIRST RUNNING
	void Start () 
	{
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale ();
		// Rows 0 to 2 and columns 0 to 6 are zeroed, 21 cells in all, so no earlier test result
		// carries into later scenes.
		for (int i=0;i<=6;i++){
			pubvar.oxs[0,i]=0;
			pubvar.oxs[1,i]=0;
			pubvar.oxs[2,i]=0;}   //做完所有TEST，把結果clear
		pubvar.myMsg = "";
	}
	//AFTER EXIT
	void OnApplicationQuit()
	{
		if (pubvar.LoginSuccessFlag == 1)
		{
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
	void Awake()   //它比Start()還早執行
	{ 
	}
	//SHOW REPEATED
	void OnGUI()
	{	
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;
		//訊息
		guiStyle.fontSize=40;
		guiStyle.alignment = TextAnchor.MiddleCenter;		
		GUI.Label (new Rect (0f, 0f, pubvar.myScreenW, 60f), pubvar.StrTable[96], guiStyle);
		GUI.Label (new Rect (0f, 360f, pubvar.myScreenW, 80f), pubvar.myMsg, guiStyle);
		//處理中require initial
		if (GUI.Button(new Rect(pubvar.myScreenW/4, 80f, pubvar.myScreenW/2, 80f), pubvar.StrTable[97]))
		{
			Application.LoadLevel("InitScene");	  
		}		
		//save
		if (GUI.Button(new Rect(pubvar.myScreenW/4, 180f, pubvar.myScreenW/2, 80f), pubvar.StrTable[98])) 
		{
			// Mode 2 writes the current data, but to the backup file fn2 instead of the main file
			// fn1.
			xlogin.dataStruct2Bytes (2, pubvar.fn2);
			pubvar.myMsg=pubvar.StrTable[99]; 
		}
		// A missing backup leaves fn1 untouched; otherwise fn2 is loaded by getNZSfile and written
		// straight back out to fn1, so the restored data becomes the main file.
		if (pubvar.selfGen=="z" && GUI.Button(new Rect(pubvar.myScreenW/4, 280f, pubvar.myScreenW/2, 80f), pubvar.StrTable[100])) 
		{
			if (!xxx.chkfileExist (pubvar.fn2)){
				pubvar.myMsg=pubvar.StrTable[101];} //檔案不存在
			else
			{
				if (!xxx.chkfileExist (pubvar.fn1)){
					xxx.myDel (pubvar.fn1);}

				xlogin.getNZSfile (pubvar.fn2);
				xlogin.dataStruct2Bytes (2, pubvar.fn1);
				pubvar.myMsg= pubvar.StrTable[102];}
		}

		//RETURN
		if (GUI.Button(new Rect(pubvar.myScreenW/4, 680f, pubvar.myScreenW/2, 80f), pubvar.StrTable[0]))  
		{
			Application.LoadLevel ("LearnMain");
		}		
	}
	/// <summary>
	/// Goes to LearnMain when logged in, else to MainScene.
	/// </summary>
	private void chkAndSwitch()
	{
		if (pubvar.LoginSuccessFlag == 1)
		{
			Application.LoadLevel ("LearnMain");		}
		else
		{
			Application.LoadLevel ("MainScene");}
	}
	private void saveBeforeLogout(){
		pubvar.WantToLogut = true;
		xxx.CalnumToday ();  //算numTodayWd
		xxx.CalWords ();      //算numWdLearned
		pubvar.numWdNeedReview = xxx.pickOldWords (true);  //算待review的單字  (true:work on memDic)
		pubvar.checksum = pubvar.numWdLearned + pubvar.numWdDel;
		xlogin.dataStruct2Bytes (2, pubvar.fn1);
		StartCoroutine (xxx.LoginOnline(pubvar.numOnLine.ToString()));  //作好算numOnLine
	}
	private void HandlePause()
	{
		if (pubvar.LoginSuccessFlag == 1)
		{
			saveBeforeLogout();
		}
		else
		{
			Application.Quit();
		}
	}
}
