using UnityEngine;
using System.Collections;


/// <summary>
/// Registration screen. It checks the permit number, email, password and name, then posts them to
/// pubvar.saveRegURL.
/// </summary>
public class RegScene : MonoBehaviour {
	public GUISkin testGUIskin;
	public string stringOfKeyin;

	// make secret codes for downloading
	private string swCode;


	// my variables
	private pubvar xxx = new pubvar ();
	private myLogin xlogin = new myLogin();

	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiStyle2 = new GUIStyle();
	private GUIStyle guiStyle3 = new GUIStyle();



	// event handling
	void Start () {
		xxx.AdjScale ();  // prevent relanch a scene when user pass through
		pubvar.myMsg = pubvar.StrTable [78];
	}

	void  OnApplicationQuit () {
		// While logged in, quitting is cancelled so that the pause handler can save first.
		if (pubvar.LoginSuccessFlag == 1) { // for QA
			Application.CancelQuit (); // cancel auto quit
		}
		// after this, will run in pause and later quit
	}

	// pauseStatus
	void OnApplicationPause( bool pauseStatus ) {
		if (pauseStatus) {
			HandlePause ();
		}
	} // end pause

	// focus
	void OnApplicationFacus( bool hasFocus ) {
		if (hasFocus) {
			HandlePause ();
		}
	} // end focus

	void Awake () {
		
	}


	void OnGUI() {
		
		GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);

		GUI.skin = testGUIskin;
		
		guiStyle.fontSize = 36;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label (new Rect (5,5, pubvar.myScreenW, 40), pubvar.StrTable[77], guiStyle);

		guiStyle.alignment = TextAnchor.MiddleRight;
		GUI.Label (new Rect (5,50, 120, 50),pubvar.StrTable[73], guiStyle);
		GUI.Label (new Rect (5,105, 120, 50),pubvar.StrTable[74], guiStyle);
		GUI.Label (new Rect (5,160, 120, 50),pubvar.StrTable[75], guiStyle);
		GUI.Label (new Rect (5,215, 120, 50),pubvar.StrTable[76], guiStyle);

		// user inputs
		guiStyle2 = GUI.skin.textField;
		// GUI.skin.textField is a reference, so these settings change the skin's own style for
		// every text field that uses it.
		guiStyle2.fontSize = 36;
		guiStyle2.alignment = TextAnchor.MiddleLeft;
		pubvar.atxt1 = GUI.TextField(new Rect(125,50, (pubvar.myScreenW - 10 - 120), 50), pubvar.atxt1, guiStyle2);
		pubvar.stringOfEmail = GUI.TextField (new Rect (125,105, (pubvar.myScreenW -10 - 120), 50), pubvar.stringOfEmail, guiStyle2);
		pubvar.stringOfPwd = GUI.PasswordField (new Rect (125,160, (pubvar.myScreenW -10 - 120), 50), pubvar.stringOfPwd, '*', 40,guiStyle2);
		pubvar.atxt2 = GUI.TextField(new Rect(125,215, (pubvar.myScreenW - 10 - 120), 50), pubvar.atxt2, guiStyle2);


		// diagnose text
		guiStyle.fontSize = 28;
		guiStyle.wordWrap = true;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.normal.textColor = Color.blue;
		GUI.Label (new Rect (0,280, pubvar.myScreenW, 120), pubvar.myMsg, guiStyle);
		// guiStyle is reused on every OnGUI pass, so the colour is reset after the blue message.
		guiStyle.normal.textColor = Color.black;
		
		
		guiStyle3 = GUI.skin.button;
		guiStyle3.fontSize = 32;
		guiStyle3.alignment = TextAnchor.MiddleCenter;

		// These buttons are centred in a width of 2/3 of the screen plus 5. For example, with
		// myScreenW 600 the width is 405 and x = (600-405)/2 = 97 using integer division.
		if (GUI.Button(new Rect ((pubvar.myScreenW - (2*pubvar.myScreenW/3+5))/2, 515, (pubvar.myScreenW/3*2+5),120), pubvar.StrTable[85], guiStyle3)) {
			// Permit and name are cleared before leaving. Email and password stay in pubvar.
			pubvar.atxt1 = "";
			pubvar.atxt2 = "";
			Application.OpenURL (pubvar.ChatAddr);
		}

		if (GUI.Button(new Rect ((pubvar.myScreenW - (2*pubvar.myScreenW/3+5))/2, 640, (pubvar.myScreenW/3),120), pubvar.StrTable[0],guiStyle3)) {
			pubvar.atxt1 = "";
			pubvar.atxt2 = "";
			Application.LoadLevel("MainScene");
		}

		
		// The second half-width button starts one third of the screen plus 5 to the right of the
		// first. At width 600 that gives 97+205 = 302.
		if (GUI.Button(new Rect ((pubvar.myScreenW - (2*pubvar.myScreenW/3+5))/2 + (pubvar.myScreenW/3+5), 640, (pubvar.myScreenW/3),120), pubvar.StrTable[79], guiStyle3))
		{
			pubvar.myMsg = "";

			float a;
			// The permit number must be at least 10 characters and must parse as a float. Anything
			// shorter, or with letters, is rejected.
			if(pubvar.atxt1.Length < 10 || !float.TryParse(pubvar.atxt1, out a)) {
				pubvar.myMsg = pubvar.StrTable[73] +  pubvar.StrTable[86];
			}
			// Each check overwrites myMsg, so only the last failing check's message is shown. An
			// empty password therefore hides an email error, and an email error hides a permit
			// error.
			if(pubvar.atxt2.Length == 0) {
				pubvar.myMsg = pubvar.StrTable[76] +  pubvar.StrTable[80];
			}
			if (pubvar.stringOfEmail == "" || pubvar.stringOfPwd == "" || pubvar.stringOfEmail.Contains (" ") || !pubvar.stringOfEmail.Contains ("@") || !pubvar.stringOfEmail.Contains(".")) {
				pubvar.myMsg = pubvar.StrTable[6];
			}
			if (pubvar.stringOfPwd.Length == 0) {
				pubvar.myMsg = pubvar.StrTable[75] +  pubvar.StrTable[80];
			}

			// Registration only proceeds when no check has written a message.
			if (pubvar.myMsg == "") {  // no error
				// The email is stored locally before the request is sent, so it is kept even if
				// the server call fails.
				PlayerPrefs.SetString("PlayerEmail", pubvar.stringOfEmail);

				// make security bites
				swCode = "";
				// swCode is always 30 characters. Positions authBit and authBit+1 (counting from
				// 1) hold authCode[0], and every other position is "0". For example, with authBit
				// 5, characters 5 and 6 carry the code. With authBit 30, only the last character
				// does. A value outside 1..30 gives all zeros.
				for (int i=1; i<=30; i++) {
					if (i == pubvar.authBit || i == pubvar.authBit + 1) {
						swCode += pubvar.authCode[0];
					} else {
						swCode += "0";
					}
				}

				// swCode must be built before the coroutine starts, because SaveRegToDB reads it
				// when it creates the form.
				StartCoroutine(SaveRegToDB ());
			}
		} // end create user

	} // end OnGUI
		

	// register to online DB
	IEnumerator SaveRegToDB () {
		// save to db first
		WWWForm form = new WWWForm();
		form.AddField("permit_ID", pubvar.atxt1);
		form.AddField("xname", pubvar.atxt2);
		form.AddField("xpasswd", pubvar.stringOfPwd);
		form.AddField("xemail",pubvar.stringOfEmail);
		form.AddField("swIDcode",swCode);
		WWW www = new WWW(pubvar.saveRegURL, form);
		
		// This progress message stays on screen until the request returns, and is then replaced by
		// the result.
		pubvar.myMsg = pubvar.StrTable[7];

		yield return www;
		
		if (www.error != null) {
			pubvar.myMsg = pubvar.StrTable[88];
		}
		else {
			string tmp = www.text;
			// A reply that is empty or starts with '-' is a failure ("user already exists"). Any other
			// reply counts as success.
			if (tmp == "" || tmp[0] =='-') {

				pubvar.myMsg = pubvar.StrTable[82];  // "this user already existed!"
			}
			else {
				pubvar.myMsg = pubvar.StrTable[81];
			} // end check login code
		} // end check createing
	} // end of saving


	// logout and go to the main scene
	private void saveBeforeLogout () {
		// let quit become true, in order to save time
		pubvar.WantToLogut = true;
		
		// update remote data
		xxx.CalnumToday ();
		xxx.CalWords();
		pubvar.numWdNeedReview = xxx.pickOldWords(true);

		// before login let's prepare "authentication" data
		pubvar.checksum = pubvar.numWdLearned + pubvar.numWdDel;
		
		// save slot 1 of player pref
		xlogin.dataStruct2Bytes (2, pubvar.fn1);

		// save back online
		StartCoroutine( xxx.LoginOnline (pubvar.numOnLine.ToString()) );
	}	



	/// <summary>
	/// A logged-in user's data is saved. Otherwise the app simply quits.
	/// </summary>
	private void HandlePause() {
		// save status before shut down
		if (pubvar.LoginSuccessFlag == 1) {
			saveBeforeLogout ();
		} else {
			Application.Quit ();
		}
	}
	

} // end of class
