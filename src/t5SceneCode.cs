/*
 * Runs test 5, a multiple-choice round drawn with Unity's immediate-mode GUI: a word from
 * pubvar.mydic.chnword is shown, and the player picks which of four recorded options matches it.
 * Start clears this test's counters and asks xxx.GenItems for the first item. X5test copies that
 * item into pubvar and the pick record, then starts PlayMySound to play the four options in turn.
 * Every answer button goes through modifyoxs, which scores and records the choice and then builds
 * the next item or ends the test. Progress is shared with other scenes through static pubvar
 * fields.
 */
using UnityEngine;
using System.Collections;


public class t5SceneCode : MonoBehaviour {


	/// <summary>
	/// The pubvar instance is used for its instance methods, such as AdjScale, GenItems and
	/// myDrawWin; the test data lives in static pubvar fields.
	/// </summary>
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

	
	string xy1, xy2;
	
	/// <summary>
	/// Test number 5 selects this test's column in pubvar.oxs and its timeLimit entry, and is
	/// passed to CalDays and EndofTestX.
	/// </summary>
	int testnum = 5;
	
	/// <summary>
	/// Field initializers run when the component is created, so pubvar.mypicknum must be set before
	/// this scene loads. For example, with mypicknum 3 the base is 8, so this test's first item
	/// goes to pick slot 8.
	/// </summary>
	private int xitembase = 4 * (pubvar.mypicknum - 1);
	
	
	GUIStyle guiStyle = new GUIStyle(); //create a new variable
	GUIStyle guiStyle2 = new GUIStyle();

	
	/// <summary>
	/// The item index and all three oxs counters for this test are reset before the first GenItems
	/// call, so each run of the scene starts from zero.
	/// </summary>
	void Start() {
		pubvar.myScreenW = Screen.width;        
		xxx.AdjScale ();

		pubvar.xitem = 0;
		pubvar.oxs[0,testnum] = 0;        
		pubvar.oxs[1,testnum] = 0;        
		pubvar.oxs[2,testnum] = 0;
		
		pubvar.xEnd = false;
		// X5test runs only when GenItems reports an item.
		if (xxx.GenItems()) { 
			X5test();
		}
		pubvar.timeRemaining = pubvar.timeLimit [testnum];
		pubvar.MyMsgBox = true;
	}

	/// <summary>
	/// While logged in, the quit is cancelled so that HandlePause can save and start the online
	/// upload; otherwise Unity quits as usual.
	/// </summary>
	void OnApplicationQuit() {
		if (pubvar.LoginSuccessFlag == 1) {
			Application.CancelQuit ();
			HandlePause ();
		}
	}
	
	/// <summary>
	/// Only going into pause triggers HandlePause; resuming does nothing here.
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
		
		// Every Rect below is scaled by pubvar.scale around pubvar.pivotPoint.
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);
		
		GUI.skin = testGUIskin;
		
		guiStyle2.fontSize = 36;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 36;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		
		
		GUI.Label (new Rect (0, 0, pubvar.myScreenW, 40), pubvar.testTitles[5], guiStyle);

		guiStyle.normal.textColor = Color.black;
		guiStyle.fontSize =48;
		GUI.Label (new Rect (0, 90, pubvar.myScreenW, 48), pubvar.xtarget, guiStyle);

		guiStyle.normal.textColor = Color.black;
		guiStyle.fontSize =36;


		
		if(GUI.Button (new Rect(pubvar.myScreenW-130,5,120,85), pubvar.StrTable[140])){ 
			xxx.ResetAllmyWin(0);
		} 

		
		// Two equal columns follow a 25-pixel left margin, with a 5-pixel gap between them. For
		// myScreenW 800, x is 382, so the play button spans 25 to 407 and the answer button spans
		// 412 to 794.
		int x = (pubvar.myScreenW - 35) / 2;
		
		GUI.Label (new Rect (0,170,20,85), "1", guiStyle);
		
		// Row n's texture button replays the recording of myoptions[n], in the same order that
		// PlayMySound uses.
		if(GUI.Button (new Rect(25,170,x,85),btnTexture)){
			AudioSource optAudio=GetComponent<AudioSource>(); //assign the source object
			// The object's AudioSource is reused; one is added only when there is none.
			if (optAudio == null) optAudio=(AudioSource)gameObject.AddComponent("AudioSource");
			soundFile= pubvar.mydic.fn[pubvar.myoptions[1]];
			optAudio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			optAudio.Play();
		}
		
		// A choice is scored only before the test ends. Destroying xaudio silences the source that
		// PlayMySound left playing, because modifyoxs stops the coroutine before that coroutine's
		// own Destroy can run.
		if(GUI.Button (new Rect(30+x,170,x,85), "1",guiStyle2)){
			if(!pubvar.xEnd){
				modifyoxs(testnum,1,pubvar.xoopt1);
				
			}
			Destroy(xaudio);
		}
		
		
		GUI.Label (new Rect (0,260,20,85), "2", guiStyle);
		
		
		if(GUI.Button (new Rect(25,260,x,85),btnTexture)){
			AudioSource optAudio=GetComponent<AudioSource>(); //assign the source object
			if (optAudio == null) optAudio=(AudioSource)gameObject.AddComponent("AudioSource");
			soundFile=pubvar.mydic.fn[pubvar.myoptions[2]];
			optAudio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			optAudio.Play();
		}
		
		if(GUI.Button (new Rect(30+x,260,x,85), "2",guiStyle2)){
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
		
		// The status line shows the right count (oxs row 0), the wrong count (row 1), the item
		// index and numDays, using the rich-text colour tags enabled just above.
		GUI.Label(new Rect(0, 530, pubvar.myScreenW-5, 32), pubvar.StrTable[37]+"<color=blue>"+pubvar.oxs[0,testnum]+"</color>"+pubvar.StrTable[38]+"<color=red>"+pubvar.oxs[1,testnum]+"</color>"+pubvar.StrTable[39]+"<color=blue>"+(pubvar.xitem)+"</color>"+pubvar.StrTable[40]+"<color=red>"+ numDays + "</color>"+pubvar.StrTable[95], guiStyle);
		//------------------------------------------
		
		guiStyle2 = GUI.skin.button;
		// guiStyle2 now refers to the skin's shared button style object, so this size, and the 36
		// set at the top of the next OnGUI call, are written into that style.
		guiStyle2.fontSize =32;
		
		if(!pubvar.xEnd){
			xy2 =pubvar.StrTable[41];
			
		}else{
			xy2 =pubvar.StrTable[42];
			// Once the test has ended, the end message is drawn for as long as MyMsgBox stays set.
			if(pubvar.MyMsgBox){ 
				pubvar.myMsg = pubvar.StrTable[143];
				xxx.myDrawWinMsg();
				
			}
			
		}
		xxx.myDrawWin ();
		
		
		// The bottom button loads the next scene whether or not the test has ended; toggleTxt[6]
		// decides whether test 6 follows or the score screen is shown.
		if(GUI.Button(new Rect(5,660,pubvar.myScreenW-5,85),xy2,guiStyle2)) {
			if(pubvar.toggleTxt[6]){
				Application.LoadLevel("t6Scene");
			}else{
				Application.LoadLevel("FinalScoreScene");
			}
		} 
		
	}//end OnGU
	
	
	
	
	
	/// <summary>
	/// Builds the current item from the ids in myoptions: index 0 is the target word, 1 to 4 are
	/// the options, and 5 is stored as tx. For example, with xitem 2 and xitembase 8, every field
	/// goes into pick slot 10, which modifyoxs later completes.
	/// </summary>
	void X5test() {//For Testing English
		int i = pubvar.xitem + xitembase;
		
		pubvar.xtarget = pubvar.mydic.chnword[pubvar.myoptions[0]];
		//display the chn wordID= myoptions[0]
		
		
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
		
		// The coroutine is started by name so that StopCoroutine("PlayMySound") in modifyoxs can
		// stop it.
		StartCoroutine("PlayMySound");
		
	}
	
	
	/// <summary>
	/// Scores option x1 (1 to 4), which is right when its word id equals the target id in
	/// myoptions[0]. The slot, the result, numDays and the answer are all set before GenItems is
	/// called, while myoptions still describes the answered item.
	/// </summary>
	void modifyoxs(int tt, int x1, string y1) {
		//oxs[0 or 1, tt]: 0 for O, 1 for X; tt = testnum
		//myoptions[0] is the id of the word being tested
		StopCoroutine("PlayMySound");	// the answer ends the choices of this item
		int i = pubvar.xitem + xitembase;
		
		if(pubvar.myoptions[0]==pubvar.myoptions[x1]) {
			pubvar.oxs[0,tt]+=1;
			pubvar.mypick.rightwrong[i] =true;
		}else{
			pubvar.oxs[1,tt]+=1;
			pubvar.mypick.rightwrong[i] = false;
		}
		
		//calculate the days before the word being tested
		
		numDays = yyy.CalDays(pubvar.mydic.engword[pubvar.myoptions[0]].Length, pubvar.xitem,  testnum);
		
		pubvar.mypick.youranswer[i] = x1.ToString();
		
		// If GenItems yields another item, X5test sets it up at once. Otherwise xEnd is set, which
		// blocks further scoring and changes the bottom caption, and EndofTestX closes test tt.
		if(xxx.GenItems()) { 
			X5test();
			
		}else{
			pubvar.xEnd= true;
			xxx.EndofTestX(tt);
		}
		
		
	} //end modifyox
	
	/// <summary>
	/// Plays the four options in order, each on a freshly added AudioSource that is destroyed after
	/// its clip's length. This keeps xaudio pointing at the source currently playing.
	/// </summary>
	IEnumerator PlayMySound() {
		yield return null;	// a frame first: the answer that started it destroys the last item's source
		xaudio = GetComponent<AudioSource>();
		for (int i = 1; i <= 4; i++) {
			xaudio=(AudioSource)gameObject.AddComponent("AudioSource");
			soundFile=pubvar.mydic.fn[pubvar.myoptions[i]];
			xaudio.clip = (AudioClip)Resources.Load("voices/"+soundFile);
			xaudio.Play();
			
			yield return new WaitForSeconds(xaudio.clip.length); 
			Destroy (xaudio);
			 
		}
		
	}
	
	
	/// <summary>
	/// The counting calls run first, so the checksum and the bytes written by dataStruct2Bytes use
	/// the values they leave. LoginOnline then runs as a coroutine on this component.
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
	/// When logged in, the data is saved; otherwise Application.Quit is called.
	/// </summary>
	void HandlePause(){
		
		if (pubvar.LoginSuccessFlag == 1) {
			saveBeforeLogout();
		}else{
			Application.Quit();
		}
		
	}


}//end code
