/*
 * Runs a spelling quiz scene: the word's voice is played and the player picks the correct English
 * spelling from four options, and the other three are decoys made by changing one letter. Start
 * and each answer call pubvar.GenItems, and X4test then builds decoys with genfakewords, puts the
 * real word in the slot whose index matches the target, logs the item in pubvar.mypick and plays
 * the voice. For entries with spaces, getLongestWord and addPrePost share rntstr and whichrnt so
 * that only the longest word is altered and the phrase is rebuilt around it. Scoring, scene flow
 * and save on pause follow the same steps as the t3 scene.
 */
using UnityEngine;

public class t4SceneCode : MonoBehaviour {
	pubvar xxx = new pubvar();
	myLogin xlogin = new myLogin();
	HHFtimer myTimer = new HHFtimer();
	LearnMain yyy = new LearnMain();

	int numDays;
	/// <summary>
	/// Column of pubvar.oxs, entry of pubvar.timeLimit and test number passed to CalDays for this
	/// scene.
	/// </summary>
	private int testnum=4;
	/// <summary>
	/// Start of this test's block in the pubvar.mypick arrays, mypicknum-1 slots after the t3
	/// scene's block; read from pubvar.mypicknum when the component is created.
	/// </summary>
	private int xitembase = 3*(pubvar.mypicknum-1);
	private static AudioClip mySound;
	public GUISkin testGUIskin;
	public string stringOfKeyin;
	public Texture btnTexture;
	private AudioSource xaudio;
	private string soundFile;
	private string xy1,xy2;
	/// <summary>
	/// True while the current target contains a space, which makes genfakewords pass each chosen
	/// decoy through addPrePost.
	/// </summary>
	public bool xxflag;
	/// <summary>
	/// Parts of the current phrase from getLongestWord; genfakewords appends a space to every part
	/// but the last, so joining them rebuilds the phrase, and the phrase is split afresh for each
	/// item so the spaces do not pile up.
	/// </summary>
	public string[] rntstr;
	/// <summary>
	/// Index in rntstr of the part that gets altered; -1 until a part is found.
	/// </summary>
	public int whichrnt;
	GUIStyle guiStyle = new GUIStyle();
	GUIStyle guiStyle2 = new GUIStyle();
	GUIStyle guiStyle3 = new GUIStyle();
	/// <summary>
	/// One row per lowercase letter, found as the character code minus 97; column 0 is the letter
	/// itself and columns 1 to 3 are the look-alike spellings put in its place. Uppercase letters
	/// use the row of their code minus 65, with the replacement upper-cased, so 'B' becomes "D",
	/// "P" or "G".
	/// </summary>
	public string[,] faketable = new string[,]{{"a","e","i","o"},{"b","d","p","g"},{"c","k","ch","ci"},
		{"d","t","de","q"},{"e","a","i","ea"},
		{"f","v","e","h"},{"g","k","i","p"},{"h","f","p","n"},{"i","a","e","l"},
		{"j","l","i","g"},{"k","c","ch","e"},{"l","r","ll","rl"},{"m","n","mn","nm"},
		{"n","m","mn","nm"},{"o","u","d","oa"},{"p","b","ph","pr"},{"q","d","p","k"},
		{"r","l","er","e"},{"s","z","es","se"},{"t","d","b","te"},{"u","ue","ur","ir"},
		{"v","f","vr","ve"},{"w","u","wr","wh"},{"x","s","eks","aks"},{"y","i","j","ry"},
		{"z","s","zr","zl"}};
	//ascii("a")=97..ascii("z")=122
	public string[] fakestr = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
	/// <summary>
	/// The three decoys chosen for the current item from the candidates in fakestr, handed out in
	/// order by X4test to the slots that do not hold the target.
	/// </summary>
	public string[] selectedfakestr = new string[]{string.Empty,string.Empty,string.Empty};

	// Use this for initialization
	void Start () {
		pubvar.myScreenW = Screen.width;
		xxx.AdjScale();

		// Resets the item counter and this test's counters before the first item, as in the t3
		// scene.
		pubvar.xitem = 0;
		pubvar.oxs[0,testnum] = 0;
		pubvar.oxs[1,testnum] = 0;
		pubvar.oxs[2,testnum] = 0;
		pubvar.xEnd = false;
		//GenItems todayInputs	
		if(xxx.GenItems())
			X4test();		
		pubvar.timeRemaining = pubvar.timeLimit[testnum];
		pubvar.MyMsgBox = true;
	}

	void OnApplicationQuit() {
		if(pubvar.LoginSuccessFlag == 1){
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
		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 36;
		GUI.Label(new Rect (0, 0, pubvar.myScreenW, 60), pubvar.testTitles[4], guiStyle);
		guiStyle.fontSize = 32;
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
		guiStyle3 = GUI.skin.button;
		guiStyle3.fontSize = 36;
		guiStyle3.alignment = TextAnchor.MiddleLeft;
		GUI.Label (new Rect(0,170, 20, 85), "1", guiStyle);
		// The click counts only while the test runs; the button is still drawn afterwards.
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
		GUI.Label(new Rect (0, 530, (pubvar.myScreenW-5), 32), pubvar.StrTable[37]+"<color=blue>"+pubvar.oxs[0,testnum]+"</color>"+pubvar.StrTable[38]+"<color=red>"+pubvar.oxs[1,testnum]+"</color>"+pubvar.StrTable[39]+"<color=blue>"+pubvar.xitem+"</color>"+pubvar.StrTable[40]+"<color=red>"+numDays+"</color>"+pubvar.StrTable[95], guiStyle);
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;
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
			// Same scene chain as the t3 scene, but it starts from toggleTxt[5].
			if(pubvar.toggleTxt[5])
				Application.LoadLevel("t5Scene");
			else if(pubvar.toggleTxt[6])
				Application.LoadLevel("t6Scene");
			else
				Application.LoadLevel("FinalScoreScene");
		}
	}

	/// <summary>
	/// Builds decoys from the target word, then fills slots 1 to 4 in order: a slot whose word
	/// index equals myoptions[0] gets the real spelling, and every other slot takes the next unused
	/// decoy. For example, if only myoptions[3] matches, the buttons read decoy 0, decoy 1, the
	/// word, decoy 2.
	/// </summary>
	private void X4test()
	{
		int tempx=0;
		pubvar.xoopt1=string.Empty;
		pubvar.xoopt2=string.Empty;
		pubvar.xoopt3=string.Empty;
		pubvar.xoopt4=string.Empty;

		pubvar.xtarget=pubvar.mydic.engword[pubvar.myoptions[0]];
		genfakewords(pubvar.xtarget);
		if(pubvar.myoptions[1]==pubvar.myoptions[0])
			pubvar.xoopt1=pubvar.xtarget;
		else
			pubvar.xoopt1=selectedfakestr[tempx++];
		if(pubvar.myoptions[2]==pubvar.myoptions[0])
			pubvar.xoopt2=pubvar.xtarget;
		else
			pubvar.xoopt2=selectedfakestr[tempx++];
		if(pubvar.myoptions[3]==pubvar.myoptions[0])
			pubvar.xoopt3=pubvar.xtarget;
		else
			pubvar.xoopt3=selectedfakestr[tempx++];
		if(pubvar.myoptions[4]==pubvar.myoptions[0])
			pubvar.xoopt4=pubvar.xtarget;
		else
			pubvar.xoopt4=selectedfakestr[tempx++];
		
		
		
		// Stored at xitem plus this test's base, in the same layout as the t3 scene, with the
		// displayed spellings saved as the option texts.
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
	/// Scores by word index rather than by text, so a decoy slot never counts as right; numDays is
	/// then computed from the length of the clicked option's text.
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
		numDays = yyy.CalDays(y1.Length,pubvar.xitem,testnum);
		pubvar.mypick.youranswer[xitemx]=x1.ToString();
		//GenItems		
		if(xxx.GenItems())
			X4test();
		else{
			pubvar.xEnd = true;
			xxx.EndofTestX(tt);
		}
	}

	/// <summary>
	/// Builds up to nine candidates by replacing one letter at a time in three ways, moving left to
	/// right. For "cat" this gives kat, chat, ciat, cet, cit, cot, cad, cab, cate. Characters
	/// outside a–z and A–Z give no candidates, so a word with fewer letters yields fewer of them.
	/// </summary>
	private void genfakewords(string org)
	{
		string inx=string.Empty;
		int asi=0;
		int mych;
		// Cleared first so that a shorter word does not leave the previous item's candidates in
		// the unused slots.
		for(int kkk=0; kkk<=9 ;kkk++)
			fakestr[kkk]=string.Empty;
		//
		//If the word is splited we select the longest
		//
		xxflag=false;
		if(org.Contains(" ")){
			inx=getLongestWord(org);
			xxflag=true;
		}
		else
			inx=org;
		//fake str position by position
		int indCount=inx.Length;
		mych=0;
		for (int ind = 0; ind<indCount; ind++){
			asi =inx[ind];
			//a-z to replace
			if(asi>=97 && asi<=122){
				// Text before the letter, the replacement, then the text after it; for "cat" at
				// ind 1 with column 3 this is "c" + "o" + "t".
				fakestr[mych++]=inx.Substring(0,ind)+faketable[asi-97,1]+inx.Substring(ind+1,indCount-ind-1);
				fakestr[mych++]=inx.Substring(0,ind)+faketable[asi-97,2]+inx.Substring(ind+1,indCount-ind-1);
				fakestr[mych++]=inx.Substring(0,ind)+faketable[asi-97,3]+inx.Substring(ind+1,indCount-ind-1);
			}
			//A-Z to replace
			if(asi>=65 && asi<=90){
				fakestr[mych++]=inx.Substring(0,ind)+faketable[asi-65,1].ToUpper()+inx.Substring(ind+1,indCount-ind-1);
				fakestr[mych++]=inx.Substring(0,ind)+faketable[asi-65,2].ToUpper()+inx.Substring(ind+1,indCount-ind-1);
				fakestr[mych++]=inx.Substring(0,ind)+faketable[asi-65,3].ToUpper()+inx.Substring(ind+1,indCount-ind-1);
			}
			
			// Once nine candidates exist the loop stops, so only the first three letters are
			// varied.
			if(mych>=9)
				break;
		}

		//
		//change back
		//
		if(xxflag){
			// Puts a separator back after every part except the last, ready for addPrePost.
			for(int kkk=0; kkk<rntstr.Length-1 ;kkk++)
				rntstr[kkk]=rntstr[kkk]+" ";
		}
		//===this is to select 3 out of 9 
		mych=0;
		// Random.Range with ints excludes the upper bound, so the start is 1, 2 or 3. This skips
		// between one and three of the first decoys, which gives a different trio each time. A
		// one-letter word has only three decoys, so its trio starts at 0.
		asi=Random.Range(1,4);
		if(fakestr[asi+2]==string.Empty) asi=0;

		// Takes three consecutive candidates starting at asi; for "cat" with asi 2 the picks are
		// ciat, cet and cit.
		for(int dpt=asi; dpt<=9; dpt++){
			if(!xxflag)
				selectedfakestr[mych]=fakestr[dpt];
			else
				selectedfakestr[mych]=addPrePost(fakestr[dpt]);
			mych++;
			if(mych>=3)
				break;
		}
	}//genfakewords() End
	//split long words into parts to reduce items
	public string getLongestWord(string inx){
		// Splits on single spaces and keeps the first longest part, since only a strictly longer
		// part replaces it; for "ice cream" it returns "cream" with whichrnt 1 and rntstr holding
		// "ice" and "cream".
		string nout=string.Empty;
		int ijk=0;
		whichrnt = -1;
		rntstr=inx.Split(" "[0]);
		for(int kkk=0; kkk<rntstr.Length ;kkk++){
			if(rntstr[kkk].Length>ijk){
				nout=rntstr[kkk];
				ijk=nout.Length;
				if(kkk>=0)
					whichrnt=kkk;
			}
		}
		return nout;
	}
	//add the others in line 
	private string addPrePost(string inx){
		// Rejoins the phrase with inx in place of part whichrnt, and the other parts already carry
		// their trailing space; for "ice cream" and the decoy "kream" the result is "ice kream".
		string nout=string.Empty;
		for(int kkk=0; kkk<rntstr.Length ;kkk++){
			if(kkk==whichrnt){
				nout=nout+inx+(kkk<rntstr.Length-1?" ":"");
			}
			else
				nout=nout+rntstr[kkk];
		}
		return nout;
	}//addPrePost() End
	/// <summary>
	/// Same save steps as the t3 scene: counts, review list, checksum, local write, then the online
	/// call.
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
	/// Saves and stays open when logged in; otherwise quits.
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
