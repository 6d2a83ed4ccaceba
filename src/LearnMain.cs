/*
 * Main menu of the learning part. On start it reports a login to the server, recomputes counts and
 * clears every oxs column from 0 to 6. Each frame it draws buttons for learning new words or
 * reviewing old ones, the learned, review and deleted counts, and a scrollbar for how many words a
 * session holds. Both learning buttons store numWdLearn and NewOrOld in pubvar before opening
 * LearnSpell. pickNewWords fills mypick.pwid, and CalDays turns one item's test results into a
 * review interval.
 */
using UnityEngine;

public class LearnMain : MonoBehaviour
{
	public GUISkin	testGUIskin;
	string 			xy1, xy2;

	pubvar			xxx				= new pubvar();
	myLogin			xlogin			= new myLogin();
	HHFtimer		myTimer			= new HHFtimer();
	GUIStyle 		guiStyle		= new GUIStyle();

	void Start()
	{
		pubvar.myScreenW		= Screen.width;
		xxx.AdjScale();

		xy2		= pubvar.StrTable[122];
		xy1		= pubvar.StrTable[123];
		
		StartCoroutine(xxx.LoginOnline(pubvar.numOnLine.ToString()));	// record login to server
		
		xxx.CalnumToday();
		
		for(int i=0;i<=6;i++)
		{
			pubvar.oxs[0,i]	= 0;
			pubvar.oxs[1,i]	= 0;
			pubvar.oxs[2,i]	= 0;
		}

		xxx.CalWords();
		pubvar.numWdNeedReview	= xxx.pickOldWords(true);
	}

	// =================================
	// save , Before Logout 
	// =================================
	void saveBeforeLogout()
	{
		pubvar.WantToLogut		= true;
		
		xxx.CalnumToday();
		xxx.CalWords();

		pubvar.numWdNeedReview	= xxx.pickOldWords(true);
		pubvar.checksum		= pubvar.numWdLearned+pubvar.numWdDel;

		xlogin.dataStruct2Bytes(2, pubvar.fn1);// 学习记录存入 bytes[]

		StartCoroutine(xxx.LoginOnline(pubvar.numOnLine.ToString()));	// record login to server		
	}
	
	// =================================
	// One lost focus function:
	// =================================
	void HandlePause()
	{
		if(pubvar.LoginSuccessFlag	== 1)
		{
			saveBeforeLogout();
		}
		else
		{
			Application.Quit();
		}
	}

	void OnApplicationQuit()
	{
		if(pubvar.LoginSuccessFlag	== 1)
		{
			Application.CancelQuit();
			HandlePause();
		}
	}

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

	void Update() {}
	
	void	Awake()		{}

	// ======================
	// onGUI(),  Main display
	// ======================
	void OnGUI()
	{
		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);
		GUI.skin	= testGUIskin;
		guiStyle.fontSize	= 40;
		guiStyle.alignment	= TextAnchor.MiddleLeft;
		
		// myk is saved and copied to numWdLearn before picking, because pickNewWords stops once
		// numWdLearn words are found. If none are found, the button text changes instead of the
		// scene opening.
		if	(GUI.Button(new Rect (pubvar.myScreenW/4, 10, pubvar.myScreenW/2, 80), xy2))
		{
			PlayerPrefs.SetInt("numWdLearn", pubvar.myk);
			pubvar.numWdLearn	= pubvar.myk;

			pickNewWords();
			if (pubvar.numWdLearn > 0)
			{
				pubvar.NewOrOld	= false;

				Application.LoadLevel("LearnSpell");
			}	
			else
			{
				xy2	= pubvar.StrTable[124];
			}
		}

		if	(GUI.Button(new Rect (pubvar.myScreenW/4, 100, pubvar.myScreenW/2, 80), xy1))
		{
			PlayerPrefs.SetInt("numWdLearn", pubvar.myk);
			pubvar.numWdLearn	= pubvar.myk;

			// pickOldWords(false) returns how many words are due, and the session is shortened
			// when that is smaller, e.g. myk 30 with 12 due gives numWdLearn 12.
			int 	xan		= xxx.pickOldWords(false);
			if (xan > 0)
			{
				pubvar.NewOrOld	= true;

				if (xan < pubvar.numWdLearn)
				{
					pubvar.numWdLearn	= xan;
				}

				Application.LoadLevel("LearnSpell");
			}	
			else
			{
				xy1	= pubvar.StrTable[125];
			}
		}
		
		GUI.Label(new Rect(pubvar.myScreenW/4, 240, pubvar.myScreenW/4, 40),pubvar.StrTable[126]+pubvar.numWdLearned, guiStyle);
		GUI.Label(new Rect(pubvar.myScreenW/4, 290, pubvar.myScreenW/4, 40),pubvar.StrTable[127]+pubvar.numWdNeedReview, guiStyle);
		GUI.Label(new Rect(pubvar.myScreenW/4, 340, pubvar.myScreenW/4, 40),pubvar.StrTable[128]+pubvar.numWdDel, guiStyle);
		GUI.Label(new Rect(pubvar.myScreenW/4, 390, pubvar.myScreenW/4, 40),pubvar.StrTable[129]+pubvar.myk, guiStyle);

		// A thumb size of 30 between 5 and 330 limits myk to 5 through 300.
		pubvar.myk				= (int)GUI.HorizontalScrollbar(new Rect(pubvar.myScreenW/4, 440, pubvar.myScreenW/2, 40), pubvar.myk, 30f, 5f, 330f); // 30, 5, 330
		
		// pickNewWords reads tmpTogg, where true lets words flagged DontWant be picked too.
		pubvar.tmpTogg	= GUI.Toggle(new Rect(pubvar.myScreenW/4, 500, 70, 70), 
		           	pubvar.tmpTogg, 
		           	pubvar.StrTable[130],
		           	testGUIskin.customStyles[0]);
		
		if	(GUI.Button(new Rect (pubvar.myScreenW/4, 590, pubvar.myScreenW/2, 80),pubvar.StrTable[131]))
		{
			Application.LoadLevel("BackupScene");
		}

		if	(GUI.Button(new Rect (pubvar.myScreenW/4, 680, pubvar.myScreenW/2, 80),pubvar.StrTable[33]))
		{
			// Only myk is saved here; numWdLearn keeps its value.
			PlayerPrefs.SetInt("numWdLearn", pubvar.myk);

			Application.LoadLevel("CopyrightScene");
		}
	}

	void	pickNewWords()
	{
		int		xxi, xxj;
		bool 	tmpflag=false;
		
		// 选择多少个新词, 放入最近学习词表mypick.pwid[]
				xxi	= 1;
		// pwid is filled from index 1, with xxi as the next free slot. The scan takes entries
		// whose numO is -1 and that are not flagged DontWant, unless tmpTogg is on, and stops once
		// numWdLearn are taken.
		for	(	xxj	= 1;	xxj < pubvar.myint;	xxj++)
		{
			if (pubvar.mydic.numO[xxj] == -1)
			{
				if	((!pubvar.mydic.DontWant[xxj]) || pubvar.tmpTogg)
				{
					pubvar.mypick.pwid[xxi++]=xxj;
					tmpflag=true;
					if (xxi > pubvar.numWdLearn)
						break;
				}
			}
		}

		// Reaching the end of the dictionary means fewer words were found than asked. xxi then
		// sits one past the last filled slot, so 30 requested with 12 found leaves xxi at 13 and
		// numWdLearn at 12. After a break, numWdLearn stays as requested.
		if (xxj >= pubvar.myint)
		{
			pubvar.numWdLearn		= xxi = xxi-1;	// 不够数量，在这里减1
		}
		
		// With no word found numWdLearn becomes 0, which the caller checks to show the no-words
		// label.
		if (!tmpflag)
		{
			pubvar.numWdLearn		= 0;
		}
	}

	// ===============================
	// 计算此词下次复习日期
	// ===============================
	public int	CalDays(int xlen, int xitem, int testnum)
	{
		int		xxi, xxj;
		bool	xRight		= true;
		
		xxj = pubvar.myoptions[0];
		// An entry still at -1 is moved to 0, so the count passed to CalReviewDays starts from 1.
		if (pubvar.mydic.numO[xxj] == -1)
		{
			pubvar.mydic.numO[xxj] = 0;
		}
		
		// Each enabled test keeps its results in a block of 300 in rightwrong, so with xitem 5,
		// test 1 reads index 5 and test 2 reads index 305. One wrong answer in any enabled test
		// makes the result 1 day.
		for (xxi = 1; xxi <= testnum; xxi++)
		{
			if (pubvar.toggleTxt[xxi])
			{
				if (!pubvar.mypick.rightwrong[(xxi-1)*300+xitem])
				{
					xRight	= false;
				}
			}
		}
		
		if	(xRight)
		{
			return	xxx.CalReviewDays((pubvar.mydic.numO[xxj]+1), xlen);
		}
		return	1;
	}

}
