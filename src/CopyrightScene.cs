/*
 * Shows the brand name and an about message, with buttons to return, to log out, and to delete the
 * local data file fn1. Logging out saves the data, lowers numOnLine by one and reports it online
 * before LoginSuccessFlag is cleared. isDel turns the small delete button into an OK/Cancel prompt
 * across frames, and tmp33 carries that button's caption between them.
 */
using UnityEngine;

public class CopyrightScene : MonoBehaviour {
	/// <summary>
	/// 0 shows the small delete button, 1 shows the confirmation box in its place.
	/// </summary>
	int isDel;
	public GUISkin testGUIskin;
	public string stringOfKeyin;
	string xy1;
	pubvar xxx=new pubvar();
	myLogin xlogin = new myLogin ();
	HHFtimer myTimer=new HHFtimer();
	string tmp33="Del file";
	
	GUIStyle guiStyle=new GUIStyle();
	GUIStyle guiStyle2=new GUIStyle();
	//VERY FIRST RUNNING
	void Start () 
	{
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale ();
		xy1 = pubvar.StrTable[33];
		pubvar.myMsg = pubvar.myTitle + pubvar.StrTable[57] +
			"\nwww.vocab-studio.example\nLINE: sample_line_id\n微信:sample_wechat_id\n\nCopyright " + pubvar.VerStr.Substring (4, 4) + "(c)\nAll rights reserved.\n" + pubvar.myCmpNm + "\n" + pubvar.VerStr;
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
		//Application Name
		guiStyle.fontSize=100;
		guiStyle.alignment = TextAnchor.MiddleCenter;		
		GUI.Label (new Rect (0f, 0f, pubvar.myScreenW, 120f), pubvar.myBrandNm, guiStyle);
		//訊息
		guiStyle.fontSize=36;
		GUI.Label (new Rect (0f, 130f, pubvar.myScreenW, 500f), pubvar.myMsg, guiStyle);
		guiStyle2=GUI.skin.button;
		guiStyle2.fontSize = 32;
		//RETURN
		if (GUI.Button(new Rect((pubvar.myScreenW - (2* pubvar.myScreenW/3 + 5))/2, 640f, pubvar.myScreenW/3, 120f), pubvar.StrTable[0],guiStyle2))  
		{
			pubvar.myMsg=string.Empty;
			if (pubvar.LoginSuccessFlag==1 ){
				Application.LoadLevel ("LearnMain");		}
			else{
				Application.LoadLevel ("MainScene");}
		}		
		//WHO ARE U and LOGOUT
		if (GUI.Button(new Rect((pubvar.myScreenW - (2* pubvar.myScreenW/3 + 5))/2 + (pubvar.myScreenW/3+5), 640f, pubvar.myScreenW/3, 120f), xy1,guiStyle2))  //登出 
		{
			if (pubvar.LoginSuccessFlag==1 ){
				saveBeforeLogout ();
				// If WantToLogut is false after the save, LoginSuccessFlag stays 1 and message 138
				// is shown instead of the logout message.
				if (pubvar.WantToLogut==false){
					pubvar.myMsg=pubvar.StrTable[138];}
				else {
					pubvar.LoginSuccessFlag=0;
					pubvar.myMsg=pubvar.StrTable[17];///登出成功
				}
			}
			else
				Application.Quit();
		}		
		//DEL
		if (isDel==0 && GUI.Button(new Rect(0f, 0f, 200f, 30f), tmp33, guiStyle2))  //刪檔
			isDel=1;
		if (isDel==1)
		{
			GUI.Box(new Rect(pubvar.myScreenW/2-200, 200, 400, 300), pubvar.StrTable[147], guiStyle2);
			if (GUI.Button(new Rect(pubvar.myScreenW/2-100, 410, 70, 50), pubvar.StrTable[148], guiStyle2))  //OK
			{
				xxx.myDel(pubvar.fn1);				
				tmp33="It's done.";
				isDel=0;
			}
			if (GUI.Button(new Rect(pubvar.myScreenW/2+40, 410, 70, 50), pubvar.StrTable[149], guiStyle2))  //CXL
			{
				tmp33="Del file";
				isDel=0;
			}
		}//isDel==1) {
	}
	
	private void saveBeforeLogout(){
		pubvar.WantToLogut = true;
		xxx.CalnumToday ();  //算numTodayWd
		xxx.CalWords ();      //算numWdLearned
		pubvar.numWdNeedReview = xxx.pickOldWords (true);  //true:算待review的單字 work on memDic
		pubvar.checksum = pubvar.numWdLearned + pubvar.numWdDel;
		xlogin.dataStruct2Bytes(2, pubvar.fn1);
		// numOnLine is lowered only while positive, so this step never takes it below zero.
		if (pubvar.numOnLine > 0)
			pubvar.numOnLine--;
		StartCoroutine (xxx.LoginOnline(pubvar.numOnLine.ToString()));  //作好算numOnLine
	}		
	/// <summary>
	/// LoginSuccessFlag is cleared before Application.Quit, so the OnApplicationQuit that follows
	/// no longer cancels the quit.
	/// </summary>
	private void HandlePause()
	{
		if (pubvar.LoginSuccessFlag == 1)
		{
			saveBeforeLogout();
			pubvar.LoginSuccessFlag = 0;
			Application.Quit();
		}
		else
		{
			Application.Quit();
		}
	}	
}
