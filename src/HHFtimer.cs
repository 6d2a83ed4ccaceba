/*
 * Counts the shared timeRemaining down by frame time, reports when it has run out, and formats
 * seconds as mm:ss, e.g. 125.7 gives 02:05.
 */
using UnityEngine;

public class HHFtimer : MonoBehaviour {

	void Start () {
	
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		if (pubvar.timeRemaining > 0)
			pubvar.timeRemaining -= Time.deltaTime;
	}
	
	public bool TestXOver()
	{
		if (pubvar.timeRemaining <= 0f)
			return true;
		else	
			return false;
	}
	public string timeStr(float timenum){
		int mmm= (int)(timenum/60);
		int sss= (int)(timenum%60);
		string myTimeStr=mmm.ToString ("00")+":"+sss.ToString("00");
		return myTimeStr;
	}
}
