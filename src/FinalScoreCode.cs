/*
 * Builds the final score report for the tests just taken, saves the word data and posts the scores
 * to SaveScoreURL. Awake turns each enabled test's counts in pubvar.oxs into a percentage, sums
 * scores and times into column 0, and appends one line per test to finalstr, which OnGUI draws
 * every frame. The upload coroutine reads oxs while building its form, and the table is cleared
 * only after that. The server reply decides the status text in myMsg2.
 */
using UnityEngine;
using System.Collections;

public class FinalScoreCode : MonoBehaviour {
	/// <summary>
	/// Number of words sent as new learning; zero when the session reviewed old words.
	/// </summary>
	int savenumWdLearn;
	
	public string finalstr;
	public GUISkin testGUIskin;
	public string stringOfKeyin;
	HHFtimer myTimer=new HHFtimer();
	pubvar xxx=new pubvar();
	myLogin xlogin = new myLogin ();
	GUIStyle guiStyle=new GUIStyle();
	GUIStyle guiStyle2=new GUIStyle();
	string myMsg2 = "";
	
	//VERY FIRST RUNNING
	void Start () 
	{
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale ();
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
		finalstr=pubvar.myServerDate+pubvar.StrTable[56]+				
			pubvar.myUserName +"]\n["+pubvar.stringOfEmail+"]\n"+pubvar.myTitle ;
		pubvar.oxs[0,0]=0;pubvar.oxs[2,0]=0;  //oxs[0,0]於每次呼叫時清為0 (總分)   oxs[2,0]總時間
		for (int i=1;i<=6;i++){ //忽略i=0
			if (pubvar.toggleTxt[i])
			{
				// A test is scored only when its row 0 and row 1 counts add up to numWdLearn; row
				// 0 then becomes 100*row0/numWdLearn, e.g. 18 with numWdLearn 20 gives 90.
				if ( (pubvar.oxs[0,i]+pubvar.oxs[1,i]) == pubvar.numWdLearn){
					pubvar.oxs[0,i]=100*pubvar.oxs[0,i]/pubvar.numWdLearn;
					finalstr+=pubvar.StrTable[58]+i+pubvar.StrTable[59]+"<color=blue>"+pubvar.oxs[0,i]+"</color>"+pubvar.StrTable[60]+pubvar.oxs[2,i];
					
					//傳遞算總分和時間
					pubvar.oxs[0,0]+=pubvar.oxs[0,i];			
					pubvar.oxs[2,0]+=pubvar.oxs[2,i];
				}
				else{
					// An incomplete test scores zero, yet its time still counts toward the total
					// time.
					finalstr+=pubvar.StrTable[58]+i+pubvar.StrTable[61]+pubvar.numWdLearn+pubvar.StrTable[103]+pubvar.StrTable[60]+pubvar.oxs[2,i];  //會話過期
					pubvar.oxs[0,i]=0;pubvar.oxs[1,i]=0;pubvar.oxs[2,0]+=pubvar.oxs[2,i];
					}	
			}
			else {
				finalstr+=pubvar.StrTable[58]+i+pubvar.StrTable[62];  //某類測試
			}
		}
		// The total is the sum of the per-test percentages, so six complete tests at 100 each give
		// 600.
		finalstr+=pubvar.StrTable[63]+"<color=blue>"+pubvar.oxs[0,0]+"</color>";	
		finalstr+=pubvar.StrTable[64]+myTimer.timeStr(pubvar.oxs[2,0]);  //總時間
		//計算總天數
		xxx.FinalCalDays ();
		//更新資料到memDic和到cell
		xlogin.dataStruct2Bytes(2, pubvar.fn1);
		xxx.CalWords ();      //算numWdLearned與numWdDel
		pubvar.numWdNeedReview=xxx.pickOldWords(true);  //true:算待review的單字
		// One of savenumWdLearn and numWdReviewed is 0 and the other numWdLearn, which decides
		// whether Bamt or ReviewAmt carries the count in the upload.
		if (pubvar.NewOrOld){   //舊單字
			pubvar.numWdReviewed=pubvar.numWdLearn;
			savenumWdLearn=0;			
		}
		else{                    //新單字
			savenumWdLearn=pubvar.numWdLearn;
			pubvar.numWdReviewed = 0;
		}
		// StartCoroutine runs SaveScoreToDB up to its first yield at once, so the form already
		// holds the scores and times before the loop below zeroes oxs.
		StartCoroutine(SaveScoreToDB());		
		for (int i=0;i<=6;i++){
			pubvar.oxs[0,i]=0; pubvar.oxs[1,i]=0; pubvar.oxs[2,i]=0;}   //做完所有TEST，把結果clear
	}
	//SHOW REPEATED
	
	void OnGUI()
	{	
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;
		//ANALYSIS RESULT
		guiStyle.fontSize=36;
		guiStyle.alignment = TextAnchor.UpperCenter;		
		GUI.Label (new Rect (0f, 0f, pubvar.myScreenW, 60f), pubvar.StrTable[65], guiStyle);
		guiStyle.fontSize=36;
		// Rich text is needed for the color tags in finalstr; word wrap is switched off again
		// after this label because guiStyle is reused.
		guiStyle.wordWrap = true; 
		guiStyle.richText = true;
		
		GUI.Label (new Rect (0f, 55f, pubvar.myScreenW, 475f), finalstr, guiStyle);
		guiStyle.wordWrap = false;
		guiStyle2=GUI.skin.button;
		//Status Message
		guiStyle.fontSize=28;
		guiStyle.wordWrap = true; 
		guiStyle.normal.textColor = Color.red;
		GUI.Label (new Rect (0f, 530f, pubvar.myScreenW, 80f), myMsg2, guiStyle);
		// guiStyle keeps its colour into the next frame, so it is set back to black for the title
		// and report labels.
		guiStyle.normal.textColor = Color.black;
		guiStyle2.fontSize = 32;

		//GOTO NEXT STAGE
		if (GUI.Button(new Rect((pubvar.myScreenW - (2* pubvar.myScreenW/3 + 5))/2, 620f, pubvar.myScreenW/3, 120f), pubvar.StrTable[66],guiStyle2))  
		{
			//for analysis & goto anasel.
			pubvar.anaFlag = true;
			Application.LoadLevel ("anasel");
		}
		//RETURN
		if (GUI.Button(new Rect((pubvar.myScreenW - (2* pubvar.myScreenW/3 + 5))/2 + (pubvar.myScreenW/3+5), 620f, pubvar.myScreenW/3, 120f), pubvar.StrTable[0],guiStyle2))  
		{
			Application.LoadLevel ("LearnMain");		
		}		

	}
	//更新到DB
	IEnumerator SaveScoreToDB()
	{
		// Create a form to post/////////////////
		WWWForm form = new WWWForm();
		form.AddField ("permit_ID", pubvar.myPermit_ID);  
		form.AddField ("xgrade", pubvar.myGrade);			
		form.AddField ("Ltotal",pubvar.numWdLearned + pubvar.numWdDel);
		
		form.AddField ("Bamt", savenumWdLearn);  
		
		form.AddField ("nzsTotal", pubvar.numWdNeedReview); //review單述數
		form.AddField ("ReviewAmt", pubvar.numWdReviewed);  //review測驗數
		form.AddField ("s1", pubvar.oxs[0,1]);  //s1
		form.AddField ("s2", pubvar.oxs[0,2]);  //s2
		form.AddField ("s3", pubvar.oxs[0,3]);  //s3
		form.AddField ("s4", pubvar.oxs[0,4]);  //s4
		form.AddField ("s5", pubvar.oxs[0,5]);  //s5
		form.AddField ("s6", pubvar.oxs[0,6]);  //s6
		
		form.AddField ("xSpent", myTimer.timeStr(pubvar.oxs[2,0]));  
		
		// The reply is read only after the request completes; the empty check comes first so
		// tmp[0] is never read on an empty reply, and any reply starting with '-' counts as
		// failure.
		WWW www = new WWW(pubvar.SaveScoreURL, form);
		yield return www;
		string tmp =www.text;  //-1:自己無記錄　-4:用別人的id 国--2:驗證碼錯誤都是接近成功
		myMsg2=pubvar.StrTable[67];   //更新資料到雲端:
		if (www.error != null) { myMsg2+=pubvar.StrTable[88];}  //PHP連線錯誤，請檢查版本、網路，資料到雲端失敗
		else if (tmp == "" || tmp[0] == '-') {myMsg2+=pubvar.StrTable[68]; }  //自己無記錄
		else {myMsg2+=pubvar.StrTable[69];}       //成功
	}
	
	private void saveBeforeLogout(){
		pubvar.WantToLogut = true;
		xxx.CalnumToday ();  //算numTodayWd
		xxx.CalWords ();      //算numWdLearned與numWdDel
		pubvar.numWdNeedReview = xxx.pickOldWords (true);  //true:算待review的單字 
		pubvar.checksum = pubvar.numWdLearned + pubvar.numWdDel;
		xlogin.dataStruct2Bytes(2, pubvar.fn1);
		StartCoroutine (xxx.LoginOnline(pubvar.numOnLine.ToString()));  //作好算numOnLine
	}		
	private void HandlePause()
	{
		if (pubvar.LoginSuccessFlag == 1)
		{
			saveBeforeLogout();
		}
		else
			Application.Quit();
	}	
}
