/*
 * Runs a listening quiz screen with Unity's immediate-mode GUI. It shows a target word and four
 * buttons, each playing a voice clip, marks the answers as right or wrong, and offers
 * previous/next buttons that can jump to items answered wrong. The current item and its data live
 * in static fields of pubvar: X6test copies the item's word and four clip names there, and OnGUI
 * reads them every frame. Pausing, or quitting while logged in, runs a save sequence that ends by
 * starting an online login coroutine.
 */
using UnityEngine;

public class anaT6Code : MonoBehaviour 
{
	private pubvar xxx = new pubvar();
	private myLogin xlogin = new myLogin();
	private HHFtimer myTimer=new HHFtimer();
	public GUISkin testGUIskin;
	public string stringOfKeyin;
	public Texture btnTexture;
	private static AudioClip mySound;
	private AudioSource xaudio;

	private int testnum=6;
   private string soundFile;
   private string xy1;
	
	/// <summary>
	/// Offset of this pick's items in the shared per-item arrays, at five items per pick: mypicknum
	/// 3 gives a base of 10, so item 1 reads index 11. It is computed when the component is
	/// created, so mypicknum must already be set by then.
	/// </summary>
	private int xitembase=5*(pubvar.mypicknum-1);

   private GUIStyle guiStyle=new GUIStyle();
   private GUIStyle guiStyle2 = new GUIStyle();

   private bool toggleErrOnly = true;

   void Start() {
       pubvar.myScreenW = Screen.width;
       xxx.AdjScale();

		 // Starts at item 1 and loads that item's word and clips before the first OnGUI.
		 pubvar.xitem=1;
       pubvar.xEnd = false;
       X6test ();
    }

    void OnApplicationQuit() {
       // When logged in, the quit is cancelled so that HandlePause can run the save sequence
       // instead.
       if (pubvar.LoginSuccessFlag == 1) {
           Application.CancelQuit();
           HandlePause();
       }
    }

   void OnApplicationPause(bool pauseStatus) {
       if( pauseStatus) {
           HandlePause();
       }
   }

   void OnApplicationFacus( bool hasFocus ) {
       if(hasFocus){
           HandlePause(); 
       }
   }

   void Update() {
   }

   void Awake() {
   }
 
   void OnGUI() {
       int xitem=pubvar.xitem+xitembase;

       // Scales the GUI matrix so that the fixed layout coordinates below (for example y 595) are
       // placed relative to the adjusted scale.
       GUIUtility.ScaleAroundPivot(pubvar.scale,pubvar.pivotPoint);

       GUI.skin=testGUIskin;
       guiStyle.fontSize=36;
       guiStyle.alignment=TextAnchor.MiddleCenter;
       GUI.Label (new Rect(0, 0, pubvar.myScreenW, 40), pubvar.testTitles[6],guiStyle);

		guiStyle.fontSize=32;
       pubvar.TheXitem(25,530,guiStyle);

       toggleErrOnly=GUI.Toggle(new Rect(pubvar.myScreenW/2+160, 515, 70, 70),toggleErrOnly, pubvar.StrTable[46],testGUIskin.customStyles[0]);

       // GUIStyle is a class, so this assignment makes guiStyle2 the skin's own button style, and
       // the font changes apply to that style.
       guiStyle2=GUI.skin.button;
       guiStyle2.fontSize=32;
       guiStyle2.alignment=TextAnchor.MiddleCenter;

       guiStyle.fontSize=56;
       guiStyle.alignment=TextAnchor.MiddleCenter;
       guiStyle.normal.textColor=Color.red;
       GUI.Label (new Rect(0, 40, pubvar.myScreenW-25, 130), pubvar.xtarget,guiStyle);
       guiStyle.normal.textColor=Color.black;

       AudioSource xaudio;
       // The navigation buttons destroy this AudioSource, so a new one is added on a later frame.
       xaudio = GetComponent<AudioSource>();
       if (xaudio == null) xaudio = gameObject.AddComponent<AudioSource>();

       guiStyle.fontSize=36;
       GUI.Label (new Rect(0,170,20,75), "1" , guiStyle);
			if ( GUI.Button (new Rect(25f,170f,pubvar.myScreenW-25,75f),btnTexture)) {
				soundFile = pubvar.xoopt1;
           // The clip is loaded by name from the Resources "voices" folder. Resources.Load returns
           // null when no asset matches the name.
           xaudio.clip=(AudioClip)Resources.Load("voices/" + soundFile);
           xaudio.Play();
       }                
       GUI.Label (new Rect(0,250,20,75), "2" , guiStyle);
			if ( GUI.Button (new Rect(25f,250f,pubvar.myScreenW-25,75f),btnTexture)) {
				soundFile = pubvar.xoopt2;
				xaudio.clip=(AudioClip)Resources.Load("voices/" + soundFile);
				xaudio.Play();
       }                
       GUI.Label (new Rect(0,330,20,75), "3" , guiStyle);
			if ( GUI.Button (new Rect(25f,330f,pubvar.myScreenW-25,75f),btnTexture)) {
				soundFile = pubvar.xoopt3;
				xaudio.clip=(AudioClip)Resources.Load("voices/" + soundFile);
				xaudio.Play();
       }                
       GUI.Label (new Rect(0,410,20,75), "4" , guiStyle);
			if ( GUI.Button (new Rect(25f,410f,pubvar.myScreenW-25,75f),btnTexture)) {
				soundFile = pubvar.xoopt4;
				xaudio.clip=(AudioClip)Resources.Load("voices/" + soundFile);
				xaudio.Play();
       }

		// 答對答錯的顯示
       pubvar.rightAndwrong(25,490,testnum,xitem,guiStyle);

       guiStyle2=GUI.skin.button;
       guiStyle2.fontSize=32;
       guiStyle2.alignment=TextAnchor.MiddleCenter;

		 // The label switches between two string-table entries depending on whether an earlier
		 // item exists.
		 if (pubvar.xitem>1) xy1=pubvar.StrTable[52]; else xy1=pubvar.StrTable[53];
       if (GUI.Button(new Rect(5,595,pubvar.myScreenW/2-5,75), xy1,guiStyle2))
       {
				bool xhit = false;
				Destroy(xaudio);
				// With the toggle on, the search walks back from the previous item to the nearest
				// item answered wrong and sets xitem one past it, so the decrement below lands on
				// it. Example: at item 5, with 4 right and 3 wrong, xitem becomes 4 and then 3. If
				// no item matches, xitem++ cancels the decrement and the item stays put.
				if (toggleErrOnly==true) {
					for (int p1 = pubvar.xitem-1; p1>=1;p1--) {
						if (pubvar.mypick.rightwrong[p1+xitembase] == false) {
							pubvar.xitem=p1+1;
							xhit=true;
							break;
						}
					}
					if (xhit==false) pubvar.xitem++;
				}
				if ( pubvar.xitem>1)  {
						pubvar.xitem--;
						X6test ();    
				}
       }
		 if (pubvar.xitem<pubvar.numWdLearn) xy1=pubvar.StrTable[54]; else xy1=pubvar.StrTable[55];
       if (GUI.Button(new Rect(pubvar.myScreenW/2+5,595,pubvar.myScreenW/2-5,75), xy1,guiStyle2))
       {
				bool xhit=false;
				Destroy(xaudio);
				if (toggleErrOnly==true) {
					// This mirrors the backward search: xitem is set one before the next wrong
					// item so the increment lands on it, and xitem-- cancels the increment when no
					// wrong item follows.
					for (int p1 = pubvar.xitem+1; p1<=pubvar.numWdLearn;p1++) {
						if (pubvar.mypick.rightwrong[p1+xitembase] == false) {
							pubvar.xitem=p1-1;
							xhit=true;
							break;
						}
					}
					if (xhit==false) pubvar.xitem--;
				}
				if ( pubvar.xitem < pubvar.numWdLearn)  {
						pubvar.xitem++;
						X6test ();
				}
       }
       if (GUI.Button(new Rect(5,675,pubvar.myScreenW/2-5,75), pubvar.StrTable[0],guiStyle2))
       {
           // Application.LoadLevel switches to the scene named "anasel".
           Application.LoadLevel("anasel");
       }
   }

   void X6test()
   {
       int xitem=pubvar.xitem+xitembase;
       // pwid maps the item to a dictionary index, which gives the word shown in red, and the four
       // option fields hold the clip names played by the buttons.
       pubvar.xtarget = pubvar.mydic.engword[pubvar.mypick.pwid[xitem]];
       pubvar.xoopt1=pubvar.mypick.myopt1[xitem];
       pubvar.xoopt2=pubvar.mypick.myopt2[xitem];
       pubvar.xoopt3=pubvar.mypick.myopt3[xitem];
       pubvar.xoopt4=pubvar.mypick.myopt4[xitem];
   }

   void saveBeforeLogout()
   {
       pubvar.WantToLogut = true;
       // The counts are worked out first because the review count and the checksum (learned plus
       // deleted) come from them. The data is then written to the file before the online coroutine
       // starts.
       xxx.CalnumToday();
       xxx.CalWords();
       pubvar.numWdNeedReview=xxx.pickOldWords(true);
       pubvar.checksum = pubvar.numWdLearned+pubvar.numWdDel;
       xlogin.dataStruct2Bytes(2,pubvar.fn1);
       StartCoroutine(xxx.LoginOnline(pubvar.numOnLine.ToString()));
   }

   void HandlePause() {
       // When not logged in, no save runs and the app quits directly.
       if ( pubvar.LoginSuccessFlag ==1 ) 
           saveBeforeLogout();
       else  Application.Quit();
   }
}
