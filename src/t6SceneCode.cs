/*
 * Runs test 6, a multiple-choice round drawn with Unity's immediate-mode GUI: an English word from
 * pubvar.mydic.engword is shown, and the player picks which of four recorded options matches it.
 * Start clears this test's counters; if xxx.GenItems supplies an item, X6test copies it into
 * pubvar and the pick record and starts PlayMySound to play the options one after another. Each
 * answer button calls modifyoxs, which scores and records the choice, then builds the next item or
 * ends the test. The bottom button leads to the final score scene, and progress is shared through
 * static pubvar fields.
 */
using UnityEngine;
using System.Collections;

public class t6SceneCode : MonoBehaviour
{
	private pubvar xxx = new pubvar (); 
	private myLogin xlogin = new myLogin();

	private HHFtimer myTimer = new HHFtimer();
	
	LearnMain yyy = new LearnMain ();
	
	int numDays;
	
	public AudioSource xaudio;
	string soundFile;
	
	public GUISkin testGUIskin;
	public string stringOfKeyin;
	public Texture btnTexture;
	
	
	
	/// <summary>
	/// Test number 6 indexes this test's oxs column and timeLimit entry, and is passed to CalDays
	/// and EndofTestX.
	/// </summary>
	private int testnum = 6;

	
	string xy1, xy2;
	
	
	/// <summary>
	/// This is evaluated when the component is constructed, so pubvar.mypicknum has to be set
	/// before the scene loads. For example, mypicknum 3 gives a base of 10, which is this test's
	/// first pick slot.
	/// </summary>
	private int xitembase =5* (pubvar.mypicknum-1);
	
	GUIStyle guiStyle = new GUIStyle (); 
	GUIStyle guiStyle2 = new GUIStyle();

	
	/// <summary>
	/// Counters and the item index are cleared before GenItems, so X6test stores the first item at
	/// xitembase.
	/// </summary>
	void Start() {	
		pubvar.myScreenW = Screen.width;        
		xxx.AdjScale ();
		
		pubvar.xitem = 0;
		pubvar.oxs[0,testnum] = 0;        
		pubvar.oxs[1,testnum] = 0;        
		pubvar.oxs[2,testnum] = 0;
		
		pubvar.xEnd = false;
		
	

		if (xxx.GenItems()) { 
			X6test ();
		}
		pubvar.timeRemaining = pubvar.timeLimit [testnum];
		
		pubvar.MyMsgBox = true;
	}

	
	/// <summary>
	/// A logged-in user's quit is cancelled so that HandlePause can save; otherwise the application
	/// closes normally.
	/// </summary>
	void OnApplicationQuit() {
		if (pubvar.LoginSuccessFlag == 1) {
			Application.CancelQuit ();
			HandlePause ();
		}
	}
	
	/// <summary>
	/// Saving or quitting happens only when the app is paused, not when it resumes.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			HandlePause ();
		}
	}
	void OnApplicationFacus(bool hasFocus) {
		if (hasFocus) {
			HandlePause ();
		}
	}
	
	void Update() {
		
	}
	
	
	
	void Awake() {
		
	}
	
	
	void OnGUI() {
		
		// All rects drawn below are scaled by pubvar.scale around pubvar.pivotPoint.
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);
		
		GUI.skin = testGUIskin;
		
		guiStyle2.fontSize = 36;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 36;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		
		
		GUI.Label (new Rect (0, 0, pubvar.myScreenW, 40), pubvar.testTitles[6], guiStyle);
		guiStyle.normal.textColor = Color.black;
		guiStyle.fontSize =56;
		// The target word gets a taller 130-pixel label at size 56, drawn above the option rows,
		// which start at 170.
		GUI.Label (new Rect (0, 40, pubvar.myScreenW, 130), pubvar.xtarget, guiStyle);

		guiStyle.normal.textColor = Color.black;
		guiStyle.fontSize =36;
		
		
		if(GUI.Button (new Rect(pubvar.myScreenW-130,5,120,85), pubvar.StrTable[140])){ 
			xxx.ResetAllmyWin(0);
		} 
		
		
		// For myScreenW 600, x is (600 - 35) / 2 = 282, so the play buttons cover 25 to 307 and
		// the answer buttons cover 312 to 594.
		int x = (pubvar.myScreenW - 35) / 2;
		GUI.Label (new Rect (0, 170, 20, 85), "1", guiStyle);
		
		
		// Row n's picture button replays myoptions[n], the same clip that PlayMySound plays n-th.
		if(GUI.Button (new Rect (25, 170, x, 85), btnTexture)) {
			AudioSource optAudio = GetComponent<AudioSource>(); //assign the source object
			// An AudioSource is added only when the object has none.
			if (optAudio == null) optAudio = (AudioSource)gameObject.AddComponent("AudioSource");
			soundFile = pubvar.mydic.fn[pubvar.myoptions[1]];
			optAudio.clip = (AudioClip)Resources.Load("voices/" + soundFile);
			optAudio.Play();
		}
		
		// Scoring is skipped after the test ends. Destroying xaudio stops the clip that
		// PlayMySound was playing, since modifyoxs has already stopped that coroutine.
		if (GUI.Button (new Rect(30+x,170,x,85), "1", guiStyle2)) {
			if(!pubvar.xEnd){
				modifyoxs (testnum, 1, pubvar.xoopt1);
				 
			}
			Destroy(xaudio);
		}
		
		GUI.Label (new Rect (0,260,20,85), "2", guiStyle);
		
		if (GUI.Button(new Rect(25,260,x,85),btnTexture)) {
			AudioSource optAudio=GetComponent<AudioSource>(); //assign the source object
			if (optAudio == null) optAudio=(AudioSource)gameObject.AddComponent("AudioSource");
			soundFile=pubvar.mydic.fn[pubvar.myoptions[2]];
			optAudio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			optAudio.Play();
		}
		
		if (GUI.Button(new Rect(30+x,260,x,85), "2", guiStyle2)) {
			if(!pubvar.xEnd){
				modifyoxs(testnum,2,pubvar.xoopt2);    
				
			}
			Destroy(xaudio);
		}
		GUI.Label (new Rect (0,350,20,85), "3", guiStyle);
		
		
		if(GUI.Button (new Rect(25,350,x,85),btnTexture)){
			AudioSource optAudio=GetComponent<AudioSource>(); //assign the source object
			if (optAudio == null) optAudio=(AudioSource)gameObject.AddComponent("AudioSource");
			soundFile=pubvar.mydic.fn[pubvar.myoptions[3]];
			optAudio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			optAudio.Play();
		}
		
		if(GUI.Button (new Rect(30+x,350,x,85), "3",guiStyle2)){
			if(!pubvar.xEnd){
				modifyoxs(testnum,3,pubvar.xoopt3);    
				
			}
			Destroy(xaudio);
		}
		GUI.Label (new Rect (0,440,20,85), "4", guiStyle);
		
		
		if(GUI.Button (new Rect(25,440,x,85),btnTexture)){
			AudioSource optAudio=GetComponent<AudioSource>(); //assign the source object
			if (optAudio == null) optAudio=(AudioSource)gameObject.AddComponent("AudioSource");
			soundFile=pubvar.mydic.fn[pubvar.myoptions[4]];
			optAudio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			optAudio.Play();
		}
		
		if(GUI.Button (new Rect(30+x,440,x,85), "4",guiStyle2)){
			if(!pubvar.xEnd){
				modifyoxs(testnum,4,pubvar.xoopt4);
			}
			Destroy(xaudio);
		}
		
		
		guiStyle.richText = true;

		
		// Right and wrong counts come from oxs rows 0 and 1 for this test, and are shown with
		// xitem and numDays in coloured rich text.
		GUI.Label(new Rect(0, 530, pubvar.myScreenW-5, 32), pubvar.StrTable[37]+"<color=blue>"+pubvar.oxs[0,testnum]+"</color>"+pubvar.StrTable[38]+"<color=red>"+pubvar.oxs[1,testnum]+"</color>"+pubvar.StrTable[39]+"<color=blue>"+(pubvar.xitem)+"</color>"+pubvar.StrTable[40]+"<color=red>"+ numDays + "</color>"+pubvar.StrTable[95], guiStyle);
		//-----------------------------------
		
		guiStyle2 = GUI.skin.button;
		// From here on, guiStyle2 is the skin's button style object itself, so the font settings
		// applied to guiStyle2 change that style.
		guiStyle2.fontSize =32;
		
		// The caption switches once xEnd is set, and the end message appears while MyMsgBox is
		// true.
		if(!pubvar.xEnd){
			xy2 =pubvar.StrTable[41];
		}else{
			xy2 =pubvar.StrTable[43];

			if(pubvar.MyMsgBox){ 
				pubvar.myMsg =pubvar.StrTable[143];
				xxx.myDrawWinMsg();
			}
		}
		xxx.myDrawWin ();
		
		// Unlike test 5, no toggle is checked: the button always opens FinalScoreScene, even
		// before the test ends.
		if(GUI.Button(new Rect(5,660,pubvar.myScreenW-5,85),xy2,guiStyle2)) {
		    Application.LoadLevel("FinalScoreScene");
		} 
		
	}//end OnGU
	
	
	
	
	/// <summary>
	/// Copies the target word and the four option file names for the current item into pubvar and
	/// into pick slot xitem + xitembase. Myoptions index 5 is kept as tx.
	/// </summary>
	void X6test() {
		int i = pubvar.xitem + xitembase;

		pubvar.xtarget = pubvar.mydic.engword[pubvar.myoptions[0]];
		
		
		pubvar.xoopt1 = 	pubvar.mydic.fn[pubvar.myoptions[1]];
		pubvar.xoopt2 =   pubvar.mydic.fn[pubvar.myoptions[2]];
		pubvar.xoopt3 =   pubvar.mydic.fn[pubvar.myoptions[3]];
		pubvar.xoopt4 =   pubvar.mydic.fn[pubvar.myoptions[4]];
		
		//record the management of oxs array----------
		pubvar.mypick.tx[i] =pubvar.myoptions[5];
		pubvar.mypick.pwid[i] =pubvar.myoptions[0];
		pubvar.mypick.myopt1num[i] =pubvar.myoptions[1];
		pubvar.mypick.myopt1[i] =	pubvar.xoopt1;
		pubvar.mypick.myopt2num[i] =pubvar.myoptions[2];
		pubvar.mypick.myopt2[i] =	pubvar.xoopt2;
		pubvar.mypick.myopt3num[i] =pubvar.myoptions[3];
		pubvar.mypick.myopt3[i] =	pubvar.xoopt3;
		pubvar.mypick.myopt4num[i] =pubvar.myoptions[4];
		pubvar.mypick.myopt4[i] =	pubvar.xoopt4;
		
		xxx.myCloseWin();
		// Starting the coroutine by name is what lets StopCoroutine("PlayMySound") in modifyoxs
		// end it.
		StartCoroutine("PlayMySound");
		
	}

	
	/// <summary>
	/// The chosen option x1 is right when its word id matches myoptions[0]. The slot, result,
	/// numDays and answer are recorded before GenItems is called, while myoptions still holds the
	/// answered item.
	/// </summary>
	void modifyoxs(int tt, int x1, string y1) {
		//oxs[0 or 1, tt]: 0 for O, 1 for X; tt = testnum
		//myoptions[0] is the id of the word being tested
		StopCoroutine("PlayMySound");	// the answer ends the choices of this item
		int i = pubvar.xitem + xitembase;
		
		if (pubvar.myoptions[0] == pubvar.myoptions[x1]) {
			pubvar.oxs[0,tt]+=1;
			pubvar.mypick.rightwrong[i] =true;
		}else{
			pubvar.oxs[1,tt]+=1;
			pubvar.mypick.rightwrong[i] = false;
		}
		
		//calculate the days before the word being tested
		numDays = yyy.CalDays(pubvar.mydic.engword[pubvar.myoptions[0]].Length, pubvar.xitem, testnum);
		
		pubvar.mypick.youranswer[i] = x1.ToString();
		
		// A new item from GenItems is set up right away. Otherwise xEnd is set and EndofTestX
		// finishes test tt.
		if(xxx.GenItems()) { 
			X6test();
			
		}else{
			pubvar.xEnd= true;
			xxx.EndofTestX(tt);
		}
		
		
	} //end modifyox
	
	
	
	
	/// <summary>
	/// Each of the four options gets its own new AudioSource, kept in xaudio while it plays, and
	/// that source is removed after the clip's length.
	/// </summary>
	IEnumerator PlayMySound() {
		
		yield return null;	// a frame first: the answer that started it destroys the last item's source
		xaudio = GetComponent<AudioSource>();
		
		for(int i = 1; i<= 4; i++){
			xaudio=(AudioSource)gameObject.AddComponent("AudioSource");
			soundFile=pubvar.mydic.fn[pubvar.myoptions[i]];
			xaudio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			xaudio.Play();
			
			yield return new WaitForSeconds(xaudio.clip.length); 
			Destroy (xaudio);	
		}
		
	}
	/// <summary>
	/// The counts are computed first, so the checksum and the data written by dataStruct2Bytes
	/// reflect them. Then LoginOnline starts as a coroutine.
	/// </summary>
	private void saveBeforeLogout(){
		
		pubvar.WantToLogut = true;
		xxx.CalnumToday ();
		xxx.CalWords ();
		pubvar.numWdNeedReview = xxx.pickOldWords (true);
		
		
		pubvar.checksum = pubvar.numWdLearned + pubvar.numWdDel;
		xlogin.dataStruct2Bytes (2, pubvar.fn1);
		StartCoroutine (xxx.LoginOnline (pubvar.numOnLine.ToString ()));
		
		
	}
	
	/// <summary>
	/// A logged-in session is saved; without a login, the application quits.
	/// </summary>
	void HandlePause(){
		
		if (pubvar.LoginSuccessFlag == 1) {
			saveBeforeLogout();
		}else{
			Application.Quit();
		}
		
	}
	
	

}//end code
