/*
 * Runs a quiz scene where the English word in pubvar.mydic is voiced and shown, and the player
 * picks its meaning from four Chinese options. Start clears this test's counters and asks
 * pubvar.GenItems for the first item. X3test then fills the options, logs the item into
 * pubvar.mypick and plays the voice. Each option click in OnGUI goes to modifyoxs, which scores
 * it, records the answer, and either loads the next item or ends the test through EndofTestX. All
 * quiz state lives in static pubvar fields, so this call order matters, and a pause while logged
 * in saves progress through saveBeforeLogout.
 */
using UnityEngine;

public class t3SceneCode : MonoBehaviour {

	pubvar xxx = new pubvar();
	myLogin xlogin = new myLogin();
	HHFtimer myTimer = new HHFtimer();
	LearnMain yyy = new LearnMain();

	/// <summary>
	/// Last result of LearnMain.CalDays, shown in the status line; it stays 0 until the first
	/// answer.
	/// </summary>
	int numDays;
	/// <summary>
	/// Selects this test's column in pubvar.oxs, its entry in pubvar.timeLimit and the test number
	/// passed to CalDays.
	/// </summary>
	private int testnum=3;
	/// <summary>
	/// Start of this test's block in the shared pubvar.mypick arrays, read from pubvar.mypicknum
	/// when the component is created, so that value must be set first; the t4 scene uses
	/// 3*(mypicknum-1), so tests sit mypicknum-1 slots apart.
	/// </summary>
	private int xitembase = 2*(pubvar.mypicknum-1);

	private static AudioClip mySound;
	public GUISkin testGUIskin;
	public string stringOfKeyin;
	public Texture btnTexture;
	private AudioSource xaudio;
	private string soundFile;
	private string xy1,xy2;
	GUIStyle guiStyle = new GUIStyle();
	GUIStyle guiStyle2 = new GUIStyle();
	GUIStyle guiStyle3 = new GUIStyle();

	// Use this for initialization
	void Start () {
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale();

		// Clears the item counter and all three counters of this test before the first item is
		// generated.
		pubvar.xitem = 0;
		pubvar.oxs[0,testnum] = 0;
		pubvar.oxs[1,testnum] = 0;
		pubvar.oxs[2,testnum] = 0;
		pubvar.xEnd = false;
		//GenItems todayInputs	
		if(xxx.GenItems())
			X3test();
		// The countdown restarts from this test's limit, and MyMsgBox set to true lets the
		// end-of-test message appear once xEnd becomes true.
		pubvar.timeRemaining = pubvar.timeLimit[testnum];
		pubvar.MyMsgBox = true;

	}
	

	void OnApplicationQuit() 
	{		
		if(pubvar.LoginSuccessFlag == 1)
		{
			// While logged in, the quit is cancelled and the pause handler saves progress instead.
			Application.CancelQuit();
			HandlePause();
		}
	}
	void OnApplicationPause(bool pauseStatus) {    
		if (pauseStatus){
			HandlePause();
		}
	}

	void OnApplicationFacus(bool hasFocus){
		if (hasFocus){
			HandlePause();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void Awake() {

	}
	void OnGUI () 
	{
		// Every rectangle below uses fixed coordinates that this call maps onto the real screen,
		// using the scale and pivot that AdjScale set in Start.
		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 32;
		GUI.Label(new Rect (0, 0, pubvar.myScreenW, 60), pubvar.testTitles[3], guiStyle);
		guiStyle.fontSize = 32;
		// Replays the target word's voice clip on the object's AudioSource.
		if (GUI.Button (new Rect((pubvar.myScreenW/2+5), 660, (pubvar.myScreenW/2)-5, 85), btnTexture)) {
			soundFile=pubvar.mydic.fn[pubvar.myoptions[0]];
			AudioSource audio = GetComponent<AudioSource>();
			if (audio == null) audio=(AudioSource)gameObject.AddComponent("AudioSource");
			audio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			audio.Play();
		}
		//缩放窗口
		if (GUI.Button(new Rect(pubvar.myScreenW-130,170, 120, 85),pubvar.StrTable[140])){
			xxx.ResetAllmyWin(1);
		}
		if (GUI.Button(new Rect(pubvar.myScreenW-130,260, 120, 85),pubvar.StrTable[140])){
			xxx.ResetAllmyWin(2);
		}
		if (GUI.Button(new Rect(pubvar.myScreenW-130,350, 120, 85),pubvar.StrTable[140])){
			xxx.ResetAllmyWin(3);
		}
		if (GUI.Button(new Rect(pubvar.myScreenW-130,440, 120, 85),pubvar.StrTable[140])){
			xxx.ResetAllmyWin(4);
		}

		guiStyle.fontSize = 36;
		// GUIStyle is a class, so guiStyle3 and later guiStyle2 are the skin's own button style
		// rather than copies; the left alignment set here holds only for the option buttons drawn
		// before guiStyle2 sets it back to centred.
		guiStyle3 = GUI.skin.button;
		guiStyle3.fontSize = 36;
		guiStyle3.alignment = TextAnchor.MiddleLeft;
		GUI.Label (new Rect(0,170, 20, 85), "1", guiStyle);
		// GUI.Button runs before the xEnd check, so the button is still drawn after the test ends,
		// but a click then does nothing.
		if (GUI.Button (new Rect(25,170, (pubvar.myScreenW-180), 85), pubvar.xoopt1, guiStyle3) && !pubvar.xEnd) {
			modifyoxs(testnum,1,pubvar.xoopt1);
		}
		GUI.Label (new Rect(0,260, 20, 85), "2", guiStyle);
		if (GUI.Button (new Rect(25,260, (pubvar.myScreenW-180), 85), pubvar.xoopt2, guiStyle3) && !pubvar.xEnd) {
			modifyoxs(testnum,2,pubvar.xoopt2);
		}
		GUI.Label (new Rect(0,350, 20, 85), "3", guiStyle);
		if (GUI.Button (new Rect(25,350, (pubvar.myScreenW-180), 85), pubvar.xoopt3, guiStyle3) && !pubvar.xEnd) {
			modifyoxs(testnum,3,pubvar.xoopt3);
		}
		GUI.Label (new Rect(0,440, 20, 85), "4", guiStyle);
		if (GUI.Button (new Rect(25,440, (pubvar.myScreenW-180), 85), pubvar.xoopt4, guiStyle3) && !pubvar.xEnd) {
			modifyoxs(testnum,4,pubvar.xoopt4);
		}
		guiStyle.richText = true;
		// Status line in rich text: right count in blue, wrong count in red, current item number
		// in blue, then numDays in red, each after its own StrTable caption.
		GUI.Label(new Rect (0, 530, (pubvar.myScreenW-5), 32), pubvar.StrTable[37]+"<color=blue>"+pubvar.oxs[0,testnum]+"</color>"+pubvar.StrTable[38]+"<color=red>"+pubvar.oxs[1,testnum]+"</color>"+pubvar.StrTable[39]+"<color=blue>"+pubvar.xitem+"</color>"+pubvar.StrTable[40]+"<color=red>"+numDays+"</color>"+pubvar.StrTable[95], guiStyle);
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		// The lower-left button reads StrTable[41] during the test and StrTable[42] after it; once
		// the test is over the StrTable[143] message box is drawn for as long as MyMsgBox stays
		// true.
		if(!pubvar.xEnd)
			xy2 = pubvar.StrTable[41];
		else{
			xy2= pubvar.StrTable[42];
			if (pubvar.MyMsgBox) {
				pubvar.myMsg= pubvar.StrTable[143];
				xxx.myDrawWinMsg();
			}
		}
		xxx.myDrawWin();
		if (GUI.Button (new Rect(5, 660, (pubvar.myScreenW/2-5), 85), xy2, guiStyle2))
		{
			// Goes to the first enabled test among toggleTxt[4], [5] and [6], checked in that
			// order, or to the final score when none is set; the button also works before the test
			// has ended.
			if(pubvar.toggleTxt[4])
				Application.LoadLevel("t4Scene");
			else if(pubvar.toggleTxt[5])
				Application.LoadLevel("t5Scene");
			else if(pubvar.toggleTxt[6])
				Application.LoadLevel("t6Scene");
			else
				Application.LoadLevel("FinalScoreScene");
		}
	}

	/// <summary>
	/// Turns the current pubvar.myoptions into an item: index 0 is the target word, 1 to 4 are the
	/// words whose Chinese meanings fill the four buttons, and 5 is stored as tx.
	/// </summary>
	private void X3test()
	{
		pubvar.xtarget=pubvar.mydic.engword[pubvar.myoptions[0]];
		pubvar.xoopt1=pubvar.mydic.chnword[pubvar.myoptions[1]];
		pubvar.xoopt2=pubvar.mydic.chnword[pubvar.myoptions[2]];
		pubvar.xoopt3=pubvar.mydic.chnword[pubvar.myoptions[3]];
		pubvar.xoopt4=pubvar.mydic.chnword[pubvar.myoptions[4]];
		//记录结果
		int xitemx = pubvar.xitem+xitembase;
		pubvar.mypick.tx[xitemx]=pubvar.myoptions[5];
		pubvar.mypick.pwid[xitemx]=pubvar.myoptions[0];
		pubvar.mypick.myopt1num[xitemx]=pubvar.myoptions[1];
		pubvar.mypick.myopt1[xitemx]=pubvar.xoopt1;
		pubvar.mypick.myopt2num[xitemx]=pubvar.myoptions[2];
		pubvar.mypick.myopt2[xitemx]=pubvar.xoopt2;
		pubvar.mypick.myopt3num[xitemx]=pubvar.myoptions[3];
		pubvar.mypick.myopt3[xitemx]=pubvar.xoopt3;
		pubvar.mypick.myopt4num[xitemx]=pubvar.myoptions[4];
		pubvar.mypick.myopt4[xitemx]=pubvar.xoopt4;
		
		xxx.myCloseWin();
		
		soundFile=pubvar.mydic.fn[pubvar.myoptions[0]];
		AudioSource audio = GetComponent<AudioSource>();
		if (audio == null) audio=(AudioSource)gameObject.AddComponent("AudioSource");
		audio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
		audio.Play();
	}
	
	/// <summary>
	/// Scores option x1 (1 to 4) by comparing word indices, not texts, so a pick is right only when
	/// myoptions[x1] equals myoptions[0]; tt picks the oxs column.
	/// </summary>
	private void modifyoxs(int tt, int x1, string y1)
	{
		int xitemx = pubvar.xitem+xitembase;
		if(pubvar.myoptions[0]==pubvar.myoptions[x1]){
			pubvar.oxs[0,tt]+=1;
			pubvar.mypick.rightwrong[xitemx]=true;
		}
		else{
			pubvar.oxs[1,tt]+=1;
			pubvar.mypick.rightwrong[xitemx]=false;
		}
		// Called before GenItems, so it uses the current item number and the target word's length.
		numDays = yyy.CalDays(pubvar.mydic.engword[pubvar.myoptions[0]].Length,pubvar.xitem,testnum);
		// The answer is stored as the button number, "1" to "4".
		pubvar.mypick.youranswer[xitemx]=x1.ToString();
		//GenItems		
		if(xxx.GenItems())
			X3test();
		else{
			// With no further item the test is marked over, which blocks the option buttons and
			// switches the lower-left caption.
			pubvar.xEnd = true;
			xxx.EndofTestX(tt);
		}
	}
	/// <summary>
	/// Recomputes today's counts and the review list, sets the checksum to learned plus deleted
	/// words, writes the data with dataStruct2Bytes, then starts LoginOnline as a coroutine of this
	/// component, so it runs only while this object is alive.
	/// </summary>
	void saveBeforeLogout(){
		pubvar.WantToLogut = true;
		xxx.CalnumToday();
		xxx.CalWords();
		pubvar.numWdNeedReview = xxx.pickOldWords(true);
		
		pubvar.checksum=pubvar.numWdLearned+pubvar.numWdDel;
		xlogin.dataStruct2Bytes(2,pubvar.fn1);
		StartCoroutine(xxx.LoginOnline(pubvar.numOnLine.ToString()));
		
	}
	/// <summary>
	/// Without a login there is nothing to save and the app quits; with one it stays open and
	/// saves.
	/// </summary>
	void HandlePause(){
		if(pubvar.LoginSuccessFlag == 1){
			//If player quits using the home button, don't quit and save the score
			saveBeforeLogout();
		}else{
			Application.Quit();
		}
		
	}
}
