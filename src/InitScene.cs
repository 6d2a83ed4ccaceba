/*
 * Resets or reshapes the learning state in pubvar.mydic and saves it to fn1: a factory reset,
 * marking words of rank 1 or 2 as unwanted, clearing all unwanted marks, and, when selfGen is "z",
 * scheduling the first N wanted words in list order. Word entries are indexed from 1 to myint-1,
 * and each change is written with dataStruct2Bytes mode 2, except the reset, which uses mode 1 and
 * then starts postAmtDiff. Starting the scene clears the oxs results table.
 */
using UnityEngine;

public class InitScene : MonoBehaviour {
	
	public GUISkin testGUIskin;
	byte[] bytes;
	pubvar xxx=new pubvar();
	myLogin xlogin = new myLogin ();
	HHFtimer myTimer = new HHFtimer();
	GUIStyle guiStyle=new GUIStyle();
	GUIStyle guiStyle2=new GUIStyle();
	string numYouWant = "0";
	//VERY FIRST RUNNING
	void Start () 
	{
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale ();
		pubvar.myMsg = pubvar.StrTable [104];
		for (int i=0;i<=6;i++){
			pubvar.oxs[0,i]=0;
			pubvar.oxs[1,i]=0;
			pubvar.oxs[2,i]=0;}   //做完所有TEST，把結果clear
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
	void Awake()   //it runs before start.
	{ 
	}
	//SHOW REPEATED
	void OnGUI()
	{	
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;
		//中間資訊
		guiStyle.fontSize=40;
		guiStyle.alignment = TextAnchor.MiddleCenter;		
		GUI.Label (new Rect (0f, 0f, pubvar.myScreenW, 60f), pubvar.myMsg, guiStyle);
		if (GUI.Button(new Rect(pubvar.myScreenW/4, 70f, pubvar.myScreenW/2, 80f), pubvar.StrTable[105]))  //原廠設定
		{
			xlogin.dataStruct2Bytes(1, pubvar.fn1);
			StartCoroutine (xxx.postAmtDiff());
			pubvar.myMsg=pubvar.StrTable[106]; 
		}		
		if (GUI.Button(new Rect(pubvar.myScreenW/4, 170f, pubvar.myScreenW/2, 80f), pubvar.StrTable[107]))  //全忘記
		{
			// Only entries whose rankx is exactly 1 are marked; marks that are already set stay
			// set.
			for (int i=1;i<pubvar.myint;i++){
				if (pubvar.mydic.rankx[i]==1)
					pubvar.mydic.DontWant[i]=true;	}			
			xlogin.dataStruct2Bytes(2, pubvar.fn1);	
			pubvar.myMsg= pubvar.StrTable[108];
		}
		if (GUI.Button(new Rect(pubvar.myScreenW/4, 270f, pubvar.myScreenW/2, 80f), pubvar.StrTable[144]))  //忘記基礎字
		{
			for (int i=1;i<pubvar.myint;i++){
				if (pubvar.mydic.rankx[i]==2)
					pubvar.mydic.DontWant[i]=true;	}			
			xlogin.dataStruct2Bytes(2, pubvar.fn1);	
			pubvar.myMsg= pubvar.StrTable[145];
		}

		if (GUI.Button(new Rect(pubvar.myScreenW/4, 370f, pubvar.myScreenW/2, 80f), pubvar.StrTable[109]))  //全記住
		{
			// Clears every mark from 1 to myint-1, undoing both rank buttons at once.
			for (int i=1;i<pubvar.myint;i++){
				pubvar.mydic.DontWant[i]=false;}

			xlogin.dataStruct2Bytes(2, pubvar.fn1);
			pubvar.myMsg=pubvar.StrTable[110];
		}

		guiStyle2=GUI.skin.textField;
		guiStyle2.fontSize = 28;
		guiStyle2.alignment = TextAnchor.MiddleLeft;
		if (pubvar.selfGen=="z"){
			GUI.Label (new Rect (pubvar.myScreenW/4, 470f, 90f, 80f), pubvar.StrTable[111], guiStyle);
			numYouWant = GUI.TextField (new Rect (pubvar.myScreenW/4+90f, 470f, 80f, 80f), numYouWant, guiStyle2);
			if (GUI.Button(new Rect(pubvar.myScreenW/4+180, 470, 250f, 80f),  pubvar.StrTable[112]))  //依單字順序選
			{
				int tmpy;
				// Non-numeric input and counts outside 1 to myint-1 both show message 113 with the
				// largest allowed count, e.g. 500 for myint 501.
				bool isNormaltmpy=int.TryParse (numYouWant, out tmpy);
				if (isNormaltmpy==false){
					pubvar.myMsg=pubvar.StrTable[113]+(pubvar.myint-1);}
				else if (tmpy<=0 || tmpy>pubvar.myint-1){
					pubvar.myMsg=pubvar.StrTable[113]+(pubvar.myint-1);}
				else
				{
					for (int i=1;i<pubvar.myint;i++){
						// Wanted words use up the count in list order; unwanted words and every
						// word after the count runs out get numO and numDays of -1, so earlier
						// schedules past that point are dropped.
						if (tmpy>0 && pubvar.mydic.DontWant[i]==false){
							pubvar.mydic.numO[i]=1;  //在書本裏，待學習單
							// The day offset rises by one every myint/90+1 entries, keeping the
							// whole schedule within about 90 days; for myint 180 the step is 3, so
							// entry 9 gets numToday+3+1.
							pubvar.mydic.numDays[i]=pubvar.numToday+i/(pubvar.myint/90+1)+1;
							tmpy--;
						}
						else 
						{   //numO=-1 numDays=-1
							pubvar.mydic.numO[i]=-1;
							pubvar.mydic.numDays[i]=-1;
						}
					}
					xlogin.dataStruct2Bytes(2, pubvar.fn1);
					pubvar.myMsg=pubvar.StrTable[114];
				}
			}
		}
		//RETURN TITLE
		if (GUI.Button(new Rect(pubvar.myScreenW/4, 680f, pubvar.myScreenW/2, 80f), pubvar.StrTable[0]))  //回首頁
		{
			chkAndSwitch();  //回前面的畫面
		}		
	}
	/// <summary>
	/// Returns to LearnMain when logged in, else to MainScene.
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
