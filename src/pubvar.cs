/*
 * Holds the vocabulary app's shared state in static fields and the helpers that work on it. The
 * state covers a word dictionary of parallel arrays, the current batch and its quiz records, UI
 * strings, timers and server endpoints. Due words go from mydic into mypick.pwid, and GenItems or
 * LearnGenItems then step xitem through that batch and fill myoptions. After the tests,
 * FinalCalDays turns the per-test right/wrong flags into each word's next review day. CalnumToday
 * must run once myServerDate is set, because pickOldWords and FinalCalDays compare against
 * numToday.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Nearly everything is static, so each scene reads and writes the same values; the instance
/// methods use the instance fields i, j and targetAvoidStr as well.
/// </summary>
public class pubvar : MonoBehaviour {

	public static bool xEnd;
	public static int anaSelectItem;
	/// <summary>
	/// Set by myLogout to numWdLearned + numWdDel and posted as "chknum".
	/// </summary>
	public static int checksum;
	/// <summary>
	/// myLogout decrements this, never below 0, and posts it as the "online" field.
	/// </summary>
	public static int numOnLine;
	public static int xusedQty;
	public static int myScreenW;	
	/// <summary>
	/// Written by AdjScale: y is screen height over baseH, and x is the same value capped at 1.
	/// </summary>
	public static Vector2 scale;
	public static Vector2 pivotPoint;
	public static string xtarget;
	public static string xoopt1;
	public static string xoopt2;
	public static string xoopt3;
	public static string xoopt4;
	/// <summary>
	/// Upper bound for xitem in GenItems and LearnGenItems; a picking call to pickOldWords lowers
	/// it when fewer words are due.
	/// </summary>
	public static int numWdLearn;        // 該boot要學幾個字
	public static int ListenSecond;
	public static int numToday;                   // 今天日期號碼
	public static int numWdNeedReview;
	public static int numWdLearned;             // 已學字數(含未熟練的)
	public static int numWdDel;                 // 已刪字數
	public static bool NewOrOld;
	public static int numWdReviewed;
	public static bool WantToLogut;
	public static bool MyMsgBox;
    public static int myk;
	public static int initfontSize = 32;
	public static int initTitleFontSize = 36;
	public static int initTargetFontSize = 48;

	/// <summary>
	/// Index 0 is blank so that test numbers 1 to 6 index this array directly, the same numbering
	/// used by toggleTxt and timeLimit.
	/// </summary>
	public static string[] testTitles = new string[] { "", "测验1:看中文,输入英文", 
		"测验2:看英文,选中文",  "测验3:听英文发音,选中文", 
		"测验4:听英文发音,选英文", "测验5:看中文,选英文发音", "测验6:看英文,选英文发音" };
	public static string myTitle = "高中英语";
	public static string myBrandNm = "单词快充";
	public static string myCmpNm = "范例科技有限公司";
	public static string myMsg = "欢迎光临‘单词快充’!\n智能帮您快速学习大量单词!\n"+myCmpNm;
	/// <summary>
	/// Read by position throughout, for example [88] for a network failure, [89] and [90] for the
	/// remaining and used time prefixes, and [138] for a failed logout, so inserting an entry
	/// shifts every later index.
	/// </summary>
	public static string[] StrTable = new string[] { "返回", "本测验余时:",
	"本测验耗时:", "认证码:", "监考员帐号:", "考生身份证末5码:", 
	"Email或Password不可是空的、不可包含空格、Email必须包含@与句点.", "连接中，请稍候...",  "Login", "Quit"  , "公司网站", "您已经输入认证码，表示是正式检测，您还必须输入“监考员帐号”与您自己的“身份证末5码”。", 
		"您输入的“认证码”不是15码，必须输入“刚好15码”，或您输入的“身份证末5码”不是5码，必须输入“刚好5码”。", 
		"您输入的认证码错误。",
		"认证码有问题。", "网络或server回应错误，请确认网络是连通的。", 
		"查无此Email帐号，请确认Email正确后，再次按Login钮。", 
		"Logout成功，请再次按离开钮。", 
		"密码正确。", "认证码已经超出授权期间：\n", "现在不能使用，因为认证码授权使用的时段是：", 
		"认证码的授权数量是", "，目前已经额满了。", "授权日期有效。", "授权码OK。", 
		"欢迎", "已经重复登入，必须由公司处理后，才能使用，请与公司连络。",
		"您的帐号还没有开通授权使用此软件。", 
		"您的帐号开通授权不是此软件，是其他软件。", 
		"授权日期已经过期，请与公司连络。", "密码不正确。", 
		"请选取测验", "OK", "离开", "题目:", "答题区(", "送出此答案",
		"对:", "题,错:", "题,第", "题,前一题",
		 "停止本测验", "下一测验", "看成绩", "看答案请选取测验", "题目:第",
		"只看答错的", "本题", "答对。", "答错。",
		"答案是:", "您的回答是:",
		"上一题", "已经是第1题", "下一题", "已经是最后题", "测验:[", "智能背单词系统\n", "\n测验", 
		"成绩:", "，花费秒数:", "没做完", "没有选取。",
		"\n总成绩:", "\n总花费时间:", "成绩", "查答案", "离开本画面成绩将清除。\n",
		"学习纪录上传失败!", "学习纪录上传成功!", 
		"，估计单词量:",
		"网络有点慢、或没连网，请再按一次Login后，等5秒试试看。", 
		"免费试用", "手机号:", "Email:", "密码:", 
		"姓名:", "请输入下列资料", "完成注册可获得免费三天试用。", "注册", "不可是空的", "注册成功，已经同时开通[相同等级]的[测评]与[学评]系统，请开始使用本系统",
		"注册失败，可能是手机号、email已经有人注册过，请更正后，重新注册。","网络商店","教学视频","加公司的微信","必须全部是数字，且至少10个数字。","题","网络有点慢、或没连网，造成连网失败。",
		"还剩:","用了:","您机器上的[已学单词总数+已删除单词数]=",",与后台的数值不同，请将此画面截图下来，传给公司，为您解决此问题。","找不到学习纪录文件",
		"。若是第一次使用，请执行初始化。","天后复习","维护功能","初始化","备份学习数据","备份完成!","还原学习数据","没有备份数据，无法还原!","还原完成!","题，成绩:0","您确定要初始化吗?","确定初始化","初始化完成!",
		"删除小学单词表","小学单词表已经删除!","恢复所有删除单词","已经恢复所有删除单词!","数量:","产生已学词数","您设定的数值不合理，不可大于","完成产生已学词数!",
		"听音速读","删掉这词","上一词","第一词","下一词","最后一词","测验","学新词汇","智慧复习","已经无新词汇","无需复习","已学数量:","需复习量:","已删除量:","每批数量:",
		"调出已经删掉的词","维护","学习场","答题区(","),题数:",",练习次数:",
		"练习结束，请进行测验。","答错，请重新输入。","Logout失败，请确认网络是连通的，再次按离开钮。","秒数:",">>","保存密码",
		"送出此答案","本测验结束","删除初中单词表","初中单词表已经删除!","授权码长度不足，请将此画面截图下来，传给公司，为您解决此问题。",
		"确定要删除学习纪录吗?","是","否",""
	};

	/// <summary>
	/// Length of every mydic array; the loops over words start at 1, so slot 0 holds no word.
	/// </summary>
	public static int myint = 6918;
	public static string VerStr = "Ver.20180219";
	public static int mypicknum = 301;    // 每次選取字數
	public static int [] myoptions = new int[]{-1,0,0,0,0,-1};
                                            // 第0欄是本次正確單字的庫中號碼
                                            // 第1~4欄是選項的庫中號碼
                                            // 第5欄是選項號碼正確者為第i項，i是1~4號
                                            // 如myoptions[5]是3，則表示myoption[0]是正解，而正解
                                            // 在第3個中點選即可

	public static int [,] oxs = new int[3,7];

	public static float timeRemaining = 0;
	/// <summary>
	/// Seconds allowed per test number, used with timeRemaining to work out elapsed time.
	/// </summary>
	public static float[] timeLimit = new float[7]{ 30, 1200,600, 600, 600, 600, 600  };
	public static bool anaFlag = false;
	public static string myServerDate = "";  // YYYYMMDD
	public static string myServerTime = "";
	public static string myUserName = "";
	public static string stringOfEmail = "";
	public static string stringOfPwd ="";

	public static string atxt1 = "";
	public static string atxt2 = "";
	public static string atxt3 = "";

	/// <summary>
	/// Each field is an array indexed by the same word number, so one word's data sits at the same
	/// index in every array.
	/// </summary>
	public struct dicwords{    //  存各個單詞的資料
		public int[]  wid;
		public int[]  rankx;
		public string[]  engword;      // 英文拼字
		public string[]  chnword; 
		public string[]  fn;
		public string[]  avoiditems;   // 與本字相同意、不可當選項的字詞
	    public string[]  preferitems;
		public bool[]  xused;          // 本次boot是否出現過本字在題目中
		/// <summary>
		/// -1 means never learned, and CalWords counts every other value as learned; FinalCalDays
		/// adds 1 on a pass and resets it to 0 on a failure.
		/// </summary>
		public int[]  numO;
		/// <summary>
		/// Marks deleted words: CalWords counts them in numWdDel, and pickOldWords skips them
		/// unless tmpTogg is set.
		/// </summary>
		public bool[]  DontWant;
		/// <summary>
		/// Day number on the numToday scale when the word is next due; pickOldWords selects a word
		/// once this is &lt;= numToday.
		/// </summary>
		public int[]  numDays;
		public dicwords(int [] w1, int [] ran1, string [] eng1, string [] chn1,
		           string [] fn1, string [] avoid1, string [] pref1, bool [] ud1, 
		           int [] nO1, bool [] dnt1, int [] nDa1  )
		{
			wid = w1;
			rankx = ran1;
			engword = eng1;
			chnword = chn1;
			fn = fn1;
			avoiditems = avoid1;
			preferitems = pref1;
			xused = ud1;
			numO = nO1;
			DontWant = dnt1;
			numDays = nDa1;
		}
	}
    public static dicwords mydic = new dicwords( new int[myint], 
		                                      new int[myint],
		                                      new string[myint],
					                          new string[myint],
					                          new string[myint],
					                          new string[myint],
					                          new string[myint],
					                          new bool  [myint],
					                          new int   [myint],
					                          new bool  [myint],
					                          new int   [myint]  );

	/// <summary>
	/// Every array has 6 * mypicknum entries; FinalCalDays reads the record for test t and batch
	/// item i at (t-1)*300 + i.
	/// </summary>
	public struct pickeditems{
		public int[]  tx;
		/// <summary>
		/// Word numbers of the current batch, filled from slot 1; xitem indexes into this array.
		/// </summary>
		public int[]  pwid;
		public bool[]  rightwrong;
		public string[]  youranswer;
		public int[]  myopt1num;
		public string[]  myopt1;
		public int[]  myopt2num;
		public string[]  myopt2;
		public int[]  myopt3num;
		public string[]  myopt3;
		public int[]  myopt4num;
		public string[]  myopt4;
		public pickeditems(int [] t1, int [] pw1, bool [] rw1, string [] ya1, int [] op1n, 
					string [] op1, int [] op2n, string [] op2, int [] op3n, string [] op3, int [] op4n, string [] op4){
			tx = t1;
			pwid = pw1;
			rightwrong = rw1;
			youranswer = ya1;
			myopt1num = op1n;
			myopt1 = op1;
			myopt2num = op2n;
			myopt2 = op2;
			myopt3num = op3n;
			myopt3 = op3;
			myopt4num = op4n;
			myopt4 = op4;
		}
	}
	public static pickeditems mypick 
		= new pickeditems( new int[   6 * mypicknum ],  // tx
		                 new int[   6 * mypicknum ],  // pwid 
		                 new bool[  6 * mypicknum ],  // rightwrong
		                 new string[ 6 * mypicknum ], // youranswer
		                 new int[   6 * mypicknum ],  // myopt1num
		                 new string[ 6 * mypicknum ], // myopt1
		                 new int[   6 * mypicknum ],  // myopt2num
		                 new string[ 6 * mypicknum ], // myopt2
		                 new int[   6 * mypicknum ],  // myopt3num
		                 new string[ 6 * mypicknum ],  // myopt3
		                 new int[   6 * mypicknum ],  // myopt4num
		                 new string[ 6 * mypicknum ]  // myopt4
		               );

	public static int xmode = 0;
	public static int myGrade = 84;
	public static int authBit=5;
	public static string [] authCode = new string[] { "z", "z", "z", "z" };
	public static string [] authCodeAnd = new string[] { "e", "e", "r", "z" };
	public static string [] authCodeWin = new string[] { "E", "E", "r", "z" };
	public static string [] authCodeMac = new string[] { "5", "5", "r", "z" };
	public static string myPermit_ID = "";
	public static int LoginSuccessFlag = 0;
	public static int TotalNumVoc = 6926;
	/// <summary>
	/// Reference layout size; AdjScale divides the screen height by baseH.
	/// </summary>
	public static float baseW = 1024f;
	public static float baseH = 768f;
	public static int xitem = 0;

	/// <summary>
	/// Every endpoint below is built from this base, so changing it redirects all requests.
	/// </summary>
	public static string serverBaseAddr = "http://www.vocabserver.example";
	public static string serverAddr = serverBaseAddr + "/VQScore010";
	public static string LoginURL = serverBaseAddr + "/testing/loginget3rd.php";
	public static string LoginURL2 = serverBaseAddr + "/VQScore/getdatetime.php";
	public static string LogoutURL = serverBaseAddr + "/testing/loginOnline.php";
	public static string getCertURL = serverBaseAddr + "/testing/getCertData.php";
	public static string saveCertURL = serverBaseAddr + "/testing/saveCertData.php";
	
	public static string WebStoreAddr = "http://www.pcstore.com.tw/examplestore/";
	public static string WebVideoAddr = "http://www.vocabserver.example";
	public static string ChatAddr = "http://line.me/ti/p/example-id";
	public static string saveRegURL = serverBaseAddr + "/testing/regsave.php";

	public static string SaveScoreURL = serverBaseAddr + "/VQScore/nzs-scoresave.php";
	public static string fileSaveURL = serverBaseAddr + "/VQScore/filesave01.php";
	public static string fileReadURL = serverBaseAddr + "/VQScore/fileread01.php";

	public static string AmtDiffURL = serverBaseAddr  + "/VQScore/amtdiffsave.php";

	public static string fn1a = "nzs7kSc.dat";
	public static string fn2a = "nzs7kSc.bak";
	public static string fn1 = "";
	public static string fn2 = "";

	/// <summary>
	/// When true, pickOldWords also selects words marked in DontWant.
	/// </summary>
	public static bool tmpTogg=false;
	public static string selfGen="0";
	public static bool [] toggleTxt = new bool[]{ true,true,true,true,true,true,true };
	                        // toggleTxt[0] is useless
	public static bool[] MydoWindow = new bool[6]{ false,false,false,false,false,false };

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// dir true steps forward and dir false steps back, and only myoptions[0] is refreshed. Forward
	/// runs while xitem &lt; numWdLearn, so from 0 it lands on 1. Back runs only while xitem &gt;
	/// 1, so it stops at 1. At either bound it returns false and leaves xitem as it was; for
	/// example, with numWdLearn 10 and xitem 10, a forward step returns false.
	/// </summary>
	public bool LearnGenItems(bool dir)
	{
		if(dir)
		{
			if(xitem<numWdLearn && xitem>=0)
			{
				xitem=xitem+1;
				myoptions[0]=mypick.pwid[xitem];
				return true;
			}
			else
				return false; 
		}
		else
		{
			if(xitem<=numWdLearn && xitem>1)
			{
				xitem=xitem-1;
				myoptions[0]=mypick.pwid[xitem];
				return true;
			}
			else
				return false; 
		}
	}
	string targetAvoidStr;    //  目標字，因可能有重複的解字，此為要互相排斥的隔開字串
	/// <summary>
	/// Instance fields that GenItems reuses as scratch for the slot index and word numbers.
	/// </summary>
	int i,j;
	/// <summary>
	/// Advances xitem, marks the target as used, then draws three distractors. Each is distinct
	/// from the target and the earlier picks, comes from 1..myint-1 (the int Range upper bound is
	/// exclusive), and is rejected if its English spelling occurs as a substring of the target's
	/// avoid string. Returns false without changes once xitem has reached numWdLearn.
	/// </summary>
	public bool GenItems(){
		if(xitem< numWdLearn && xitem>=0)
		{
			xitem=xitem+1;
			j=mypick.pwid[xitem];
			myoptions[0]=j;    //  主角單詞

			mydic.xused[j] = true;
			myoptions[0]=j;
			targetAvoidStr=mydic.avoiditems[j];

			do{
				j = UnityEngine.Random.Range( 1 ,myint);
			}while((myoptions[0] == j) 
				    || targetAvoidStr.Contains(mydic.engword[j]) );
			myoptions[1]=j;

			do{
				j = UnityEngine.Random.Range( 1 ,myint);
			}while((myoptions[0] == j) 
				    || (myoptions[1] == j) 
				    || targetAvoidStr.Contains(mydic.engword[j]) );
			myoptions[2]=j;

			do{
				j = UnityEngine.Random.Range( 1 ,myint);
			}while((myoptions[0] == j) 
				    || (myoptions[1] == j) 
				    || (myoptions[2] == j) 
				    || targetAvoidStr.Contains(mydic.engword[j]) );
			myoptions[3]=j;

			// Range(1,5) yields 1 to 4. The distractor in slot i moves to slot 4, the target takes
			// slot i, and slot 5 records i. For example, with i = 2, the old myoptions[2] goes to
			// [4], [2] becomes the target and [5] = 2. With i = 4, the three distractors stay in 1
			// to 3 and the target ends in slot 4.
			i = UnityEngine.Random.Range( 1,5);
			myoptions[4] = myoptions[i];
			myoptions[i] = myoptions[0];
			myoptions[5] = i;
			return true;
		}
		else return false;
	}

	/// <summary>
	/// Acts only once xEnd is set, and stores the elapsed time truncated to whole seconds; a 600 s
	/// limit with 123.7 s left stores 476.
	/// </summary>
	public void EndofTestX(int tt)
	{
		if(xEnd){
			oxs[2,tt]=(int)(timeLimit[tt]-timeRemaining);
		}
	}
	/// <summary>
	/// While a test runs, it returns StrTable[89] plus the remaining time as formatted by
	/// xTimer.timeStr. After the end, it returns StrTable[90] plus the stored seconds as mm:ss, so
	/// 476 gives 07:56.
	/// </summary>
	public string CalTimeStr(HHFtimer xTimer, int ttnum){    // 給時間數字，回傳轉字串格式
		if(!xEnd) {return StrTable[89] + xTimer.timeStr(timeRemaining);}
		else {
			var xminute = oxs[2,ttnum] / 60;
			var xsecond = oxs[2,ttnum] % 60;
			var xstr1 = xminute.ToString("00") + ":" + xsecond.ToString("00");
			return StrTable[90] + xstr1;
		}
	}

	public string ChangeDateFormat(string inputDate,string xdef)
	{    // 要刪除時間那部分, sample_input : 2010-02-03 20:31:12
		// xdef: -, / , or NoSeparate
		string strtemp;
		// Reads fixed positions 0-3, 5-6 and 8-9, so the input needs at least 10 characters in a
		// yyyy?mm?dd layout or Substring throws; an unknown xdef returns an empty string.
		switch(xdef)
		{
			case "-":
				strtemp=inputDate.Substring(0,4) +"-"
					+ inputDate.Substring(5,2) +"-"
					+ inputDate.Substring(8,2);
			break;
			case "/":
				strtemp=inputDate.Substring(0,4) +"/"
					+ inputDate.Substring(5,2) +"/"
					+ inputDate.Substring(8,2);
			break;
			case "NoSeparate":
				strtemp=inputDate.Substring(0,4) 
					+ inputDate.Substring(5,2)
					+ inputDate.Substring(8,2);
			break;
			default:
			strtemp = "";         // type error
			break;
		}
		return strtemp;
	}
	public void AdjScale(){
		scale.y = Screen.height/ baseH;
		// A screen taller than the reference keeps x at 1 (height 1536 gives y = 2, x = 1); a
		// shorter one scales both equally (height 576 gives 0.75 for each).
		if(scale.y>1) { scale.x=1;}
		else
		{
			scale.x = scale.y;
		}
		// Integer division puts the pivot at the horizontal centre of myScreenW, at the top edge.
		pivotPoint = new Vector2(myScreenW/2,0);
	}

	// use to save and load file
	public void Save (string name, byte[] bytes)
	{
	    string path = pathForDocumentsFile(name);
		File.WriteAllBytes( path, bytes);
	}
	public byte[] Load(string name)
	{
	    string path = pathForDocumentsFile(name);
		return File.ReadAllBytes( path );
	}
	public bool chkfileExist(string name)
	{
	    string path = pathForDocumentsFile(name);
		if(File.Exists(path))
		{
			return true;
		}
		return false;
	}
	public void myDel(string name)
	{
	    string path = pathForDocumentsFile(name);
		File.Delete(path);
	}

	public string pathForDocumentsFile(string filename)
	{

		// On iOS it drops the last five characters of the data path and then its last segment, and
		// uses a Documents folder there. Android and macOS use the parent of persistentDataPath,
		// and every other platform uses the parent of dataPath.
		if ( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			string path = Application.dataPath;
			path = path.Substring(0, path.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/')); 
			return Path.Combine( Path.Combine( path, "Documents" ), filename);
		}
		else
		if ( Application.platform == RuntimePlatform.Android)
		{
			string path =  Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/')); 
			return Path.Combine( path, filename);
		}
		else
		if ( Application.platform == RuntimePlatform.OSXPlayer)
		{
			string path =  Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/')); 
			return Path.Combine( path, filename);
		}

		string path1 = Application.dataPath;
		path1 = path1.Substring(0, path1.LastIndexOf('/'));
		return Path.Combine( path1, filename);
	}

	/// <summary>
	/// myServerDate must start with eight yyyymmdd digits or Substring or Parse throws. The
	/// reference instant is one second past midnight and Days truncates, so the day after the
	/// reference gives 0 and two days after gives 1; the result is also stored in numToday.
	/// </summary>
	public int CalnumToday(){
		int xtoday;
		var xx = new DateTime(2017,1,1, 0,0,1);
		var xyear = int.Parse(myServerDate.Substring(0, 4));
		var xmonth = int.Parse(myServerDate.Substring(4, 2));
		var xday = int.Parse(myServerDate.Substring(6, 2));
		var yy = new DateTime(xyear, xmonth, xday);
		var xi = yy - xx;
		xtoday = xi.Days;

		numToday = xtoday;
		return xtoday;
	}

	/// <summary>
	/// Counts learned words (numO &gt;= 0) whose due day is on or before numToday, skipping deleted
	/// ones unless tmpTogg is set. With wh true it only counts, leaving pwid and numWdLearn alone.
	/// With wh false it fills pwid from slot 1 and stops once numWdLearn words are stored, so the
	/// count it returns is capped at numWdLearn.
	/// </summary>
	public int pickOldWords(bool wh){    // wh true for check only, false for realy pick
		int i0=1;
		int j,i;
		int numWhatWeHave=0;


		j=numToday;
		for (i = 1; i < myint; i++) {
			if(mydic.numO[i]>=0)
			{
				if(mydic.DontWant[i] && !tmpTogg) {continue;}
				if(mydic.numDays[i] <= j)
				{
					numWhatWeHave++;
					if(!wh){
						mypick.pwid[i0]=i;
						i0++;
						if(i0 > numWdLearn){break;}
					}
				}
			}
		}

		// Shrinks the batch to what is due: with numWdLearn 20 and 7 words due, pwid[1..7] is
		// filled and numWdLearn becomes 7. With none due, numWdLearn is left unchanged.
		if(!wh && numWhatWeHave > 0){
			if(numWhatWeHave < numWdLearn){// not enough for old words
				numWdLearn = numWhatWeHave;
			}
		}
		return numWhatWeHave; 
	}

	/// <summary>
	/// A deleted word counts only in numWdDel whatever its numO, so the two totals never overlap
	/// and their sum is the logout checksum.
	/// </summary>
	public void CalWords(){
		numWdLearned=0;
		numWdDel=0;
		for (int j=1; j<myint; j++) {
			if((mydic.numO[j] != -1) && !mydic.DontWant[j])
			{
				numWdLearned++;
			}
			if(mydic.DontWant[j])
			{
				numWdDel++;
			}
		}
	}

	/// <summary>
	/// A batch word passes only if its record is right in every test whose toggleTxt entry is on;
	/// tests that are switched off are ignored.
	/// </summary>
	public void FinalCalDays(){    // calculate due day for those learn accomplished items
		int i,j;
		for(i=1;i<=numWdLearn;i++){
			bool xRight=true;
			j=mypick.pwid[i];
			for(int rep=1;rep<=6;rep++){
				if(toggleTxt[rep]){
					if(!mypick.rightwrong[(rep-1)*300 + i])
					{    // not right at this boot for each items
						xRight=false;
					}
				}
			}
			if(xRight)    // 本次開機通過的話
			{
				// numO is incremented before CalReviewDays runs, so a new word (numO -1) that
				// passes becomes 0 and is due the next day.
				int daynum=CalReviewDays( ( mydic.numO[j] +=1 ) , 
				                      mydic.engword[j].Length );  // 再學的次數+1
				mydic.numDays[j] = numToday + daynum;
			}
			else{
				mydic.numO[j]=0;          // 恢復初始
				mydic.numDays[j]= numToday + 1;
			}
		}
	}

	/// <summary>
	/// The factor is 2 for words of 6 letters or fewer, 1 for 12 or more, and rises linearly in
	/// between (9 letters gives 1.3). numO &lt;= 0 gives 1 day and numO 1 gives round(4 * factor).
	/// Each further level is (two back + one back) * factor, rounded by Convert.ToInt32. For 5
	/// letters the series is 1, 8, 18, 52; for 12 letters it is 1, 4, 5, 9.
	/// </summary>
	public int CalReviewDays(int numO,int xlen)
	{
		float xcoef = 2;
		if(xlen>=12)  xcoef = 1;
		else if(xlen > 6) xcoef = 1.0f+(xlen-6)*.1f; 
		else if(xlen <= 6)  xcoef = 2;
		if(numO<=0) {return 1;}
		if(numO==1) {return (Convert.ToInt32(4*xcoef));}
		// fibonacci
		return Convert.ToInt32(( CalReviewDays(numO-2,xlen) 
		                        + CalReviewDays(numO-1,xlen) ) * xcoef);
	}

	/// <summary>
	/// The request starts when WWW is constructed, so the 5 s wait overlaps it. An error clears
	/// WantToLogut and sets the StrTable[88] message, which myLogout checks after yielding to this;
	/// on success nothing is changed.
	/// </summary>
	public  IEnumerator LoginOnline(string tmp){
	    var form = new WWWForm();
	    form.AddField( "email", stringOfEmail );
	    form.AddField( "online" , tmp);
	    form.AddField( "chknum" , checksum.ToString());
		form.AddField( "usedDate" , myServerDate);    // format yyyymmdd

		WWW www3 = new WWW( LogoutURL , form );
		yield return new WaitForSeconds(5);
		yield return www3;
		if(www3.error != null){
			WantToLogut = false;
			myMsg = StrTable[88];
		}
	}

	/// <summary>
	/// Must be called from OnGUI like any GUI.Window call; it draws a 600×550 window with id 1,
	/// centred horizontally at y 170.
	/// </summary>
	public void myDrawWinMsg()
	{
		GUI.Window(1, new Rect( (myScreenW -600)/2 ,170, 600, 550), DoWindow1, "");    // x y width heigth
	}

	public void myDrawWin()
	{
		if(MydoWindow[0] || MydoWindow[1] || MydoWindow[2] || 
		   MydoWindow[3] || MydoWindow[4])
		{
			GUI.Window(0, new Rect( (myScreenW -600)/2 ,170, 600, 550), DoWindow0, "");    // x y width heigth
		}
	}

	/// <summary>
	/// Passing 5, which matches no slot in ResetAllmyWin's 0-4 loop, clears every slot.
	/// </summary>
	public void myCloseWin(){
		ResetAllmyWin (5); 
	}

	public void DoWindow0 (int windowID) {
		string xstr=""; 
		GUIStyle guiStyle = new GUIStyle();
		guiStyle.alignment = TextAnchor.UpperLeft;
		guiStyle.fontSize = 48;
		guiStyle.wordWrap = true;
		// Later checks override earlier ones, but ResetAllmyWin keeps at most one slot set.
		if(MydoWindow[0]){ xstr=xtarget; }
		if(MydoWindow[1]){ xstr=xoopt1; }
		if(MydoWindow[2]){ xstr=xoopt2; }
		if(MydoWindow[3]){ xstr=xoopt3; }
		if(MydoWindow[4]){ xstr=xoopt4; }
		GUI.Label( new Rect( 5, 10, 580, 700 ),xstr, guiStyle);    //  x y width heigth
	}

	/// <summary>
	/// Toggles slot x and clears the rest, so calling it with the slot already open closes every
	/// window.
	/// </summary>
	public void ResetAllmyWin(int x)
	{
		for(int i=0; i<=4; i++){ 
			if(i==x){MydoWindow[i]= ! MydoWindow[i];}
			else {MydoWindow[i]= false;}
		}
	}

	public void DoWindow1(int windowID){
		GUIStyle guiStyle = new GUIStyle();
		if( GUI.Button( new Rect( 10, 30, 200, 80 ), StrTable[0] ))
		{ MyMsgBox = false; }

		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 56;
		guiStyle.wordWrap = true;
		GUI.Label( new Rect( 5, 10, 580, 550 ),myMsg, guiStyle);    // x:, y:, width: , height:
	}

	/// <summary>
	/// Sets WantToLogut first so that LoginOnline can clear it on failure. It then recomputes
	/// today, the word counts, the number due for review (a count-only call) and the checksum
	/// before posting. If LoginSuccessFlag is not 1, only the existing WantToLogut value decides
	/// whether the app quits.
	/// </summary>
	public IEnumerator myLogout()
	{
		if(LoginSuccessFlag==1){
			WantToLogut=true;
			CalnumToday();
			CalWords();
			numWdNeedReview = pickOldWords(true);
			checksum=numWdLearned + numWdDel; 

			if(numOnLine >0)  numOnLine--;

			yield return StartCoroutine(LoginOnline(numOnLine.ToString()));

            // Replaces the StrTable[88] message that LoginOnline set with the logout failure text.
            if(!WantToLogut){myMsg=StrTable[138];}
		}
        if(WantToLogut){
			Application.Quit();
		}
	}

	/// <summary>
	/// Posts the permit id and grade with both amounts set to 0; a network error only sets the
	/// StrTable[88] message.
	/// </summary>
	public  IEnumerator postAmtDiff(){
		var form5 = new WWWForm();
		form5.AddField( "permit_ID", myPermit_ID );
		form5.AddField( "xgrade", myGrade );
		form5.AddField( "clientAmt", 0 );
		form5.AddField( "dbAmt", 0 );

		WWW www7 = new WWW( AmtDiffURL, form5 );
		yield return www7;
		if(www7.error != null){
		   myMsg = StrTable[88];
		}
	}

	/// <summary>
	/// Shorter text gets a larger font: 45 characters gives 48, 200 gives 28, and null or 240 and
	/// more gives 22.
	/// </summary>
	public static int dynamicfontsize(string xStr)
	{
		if(xStr==null) { return 22;}
		int nn = xStr.Length;
		if(nn < 30) {return 56;}
		if(nn >= 30 && nn <60) {return 48;}
		if(nn >= 60 && nn <70) {return 46;}
		if(nn >= 70 && nn <80) {return 42;}
		if(nn >= 80 && nn <110) {return 40;}
		if(nn >= 110 && nn <180) { return 30;}
		if(nn >= 180 && nn <240) {return 28;}
		return 22;
	}
	/// <summary>
	/// Changes fontSize and alignment on the caller's style object; the color tags render only if
	/// that style has richText on, which this method does not set.
	/// </summary>
	public static void TheXitem(int x, int y, GUIStyle guiStyle)
	{
		guiStyle.fontSize = 36;
		guiStyle.alignment = TextAnchor.UpperLeft;
		GUI.Label(new Rect( x, y, 200, 36 ), StrTable[45] + "<color=blue>" + xitem + "</color>" + StrTable[87],guiStyle);
	}
	/// <summary>
	/// Draws the verdict for record tmp and draws nothing when no answer is stored. Test 1 takes
	/// three rows: verdict, correct answer and typed answer. Other tests take one line.
	/// </summary>
	public static void rightAndwrong(int x,int y,int testnum,int tmp,GUIStyle guiStyle){
		string myOut3;
		string str1, str2;
		int fontsz=36;   // uniformly

		if(mypick.youranswer[tmp]!=null)
		{
			guiStyle.fontSize=fontsz;
			guiStyle.wordWrap=true;
			guiStyle.alignment = TextAnchor.UpperLeft;
			guiStyle.richText=true;

			myOut3 = StrTable[47];
			if(mypick.rightwrong[tmp]){
				myOut3 += "<color=blue>" + StrTable[48];
			}else{
				myOut3 += "<color=red>" + StrTable[49];
			}
			myOut3 +="</color>";

			if(testnum==1){
				GUI.Label( new Rect( x, y , fontsz*5, fontsz), myOut3, guiStyle);

				myOut3 = "";

				guiStyle.normal.textColor = Color.black;
				GUI.Label( new Rect( x + fontsz*2, y+ fontsz, 500, fontsz), StrTable[50]
				    +  "<color=blue>" + xoopt1  +  "</color>", guiStyle);

				myOut3 = StrTable[51];
				if(mypick.rightwrong[tmp]){
					myOut3 += "<color=blue>" + mypick.youranswer[tmp] + "</color>";
				}else{
					// Copies the typed answer up to its first character that differs from the
					// correct one, then opens a red tag at that character. With correct "apple"
					// and typed "apqle", the output is "ap", then red "q", then "le".
					int ii=0;
					int ll1 = 0;
					int ll2 = 0;
					guiStyle.richText=true;
					str2 = mypick.youranswer[tmp];
					str1 = xoopt1;
					ll1=str1.Length;
					ll2=str2.Length;
					if(ll1==ll2){
						for(ii=0; ii<ll1;ii++){
							if(str1[ii]==str2[ii]){
								myOut3 +=  str2[ii];
							}else{
								myOut3 += "<color=red>"  +  str2[ii]  ;
								break;
							}
						}
						if(ii<ll1){myOut3 +=  str2.Substring(ii+1,ll1-ii-1)  + "</color>"  ;} 
					}
					if(ll1>ll2){
						for(ii=0; ii<ll2;ii++){
							if(str1[ii]==str2[ii]){
								myOut3 +=  str2[ii] ;
							}else{
								myOut3 += "<color=red>"  +  str2[ii] ;
								break;
							}
						}
						if(ii<ll2){myOut3 +=  str2.Substring(ii+1,ll2-ii-1)  + "</color>"  ;} 
					}
					// When the typed answer is longer and its start matches fully, only the extra
					// tail is red; correct "cat" with typed "cats" shows a red "s".
					if(ll1<ll2){
						for(ii=0; ii<ll1;ii++){
							if(str1[ii]==str2[ii]){
								myOut3 +=  str2[ii] ;
							}else{
								myOut3 += "<color=red>"  +  str2[ii] ;
								break;
							}
						}
						if(ii<ll1){myOut3 +=  str2.Substring(ii+1,ll2-ii-1)  + "</color>"  ;}
						else{myOut3 +=  "<color=red>" + str2.Substring(ii,ll2-ii) +  "</color>";}
					}
				}
				GUI.Label( new Rect( x, y + fontsz*2, 500, fontsz), myOut3, guiStyle);
			}else{
				// myOut3 still starts with the verdict. StrTable[50] and mypick.tx[tmp] in blue
				// are added, then the answer in blue or red according to rightwrong.
				guiStyle.normal.textColor = Color.black;
				myOut3 = myOut3 + StrTable[50]  
					+  "<color=blue>" + mypick.tx[tmp] + "</color>";
				myOut3 = myOut3 + ", " + StrTable[51];
				if(mypick.rightwrong[tmp]){
					myOut3 += "<color=blue>";
				}else{
					myOut3 += "<color=red>";
				}
				GUI.Label( new Rect( x, y  , myScreenW, fontsz), myOut3 + mypick.youranswer[tmp]+ "</color>" , guiStyle);
			}
		}
	}

}
