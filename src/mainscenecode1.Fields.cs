/*
 * Holds this scene component's state: audio source and file name, Inspector-assignable skin and
 * textures, and three GUI styles created with each instance.
 */
using UnityEngine;

public partial class mainscenecode1 : MonoBehaviour {

	private AudioSource xaudio;
	private string soundFile;

	private myLogin xlogin = new myLogin();
	/// <summary>
	/// Public, so Unity serializes these and they can be assigned in the Inspector.
	/// </summary>
	public GUISkin testGUIskin;
	public Texture emailTexture;
	public Texture pwdTexture;
	private int tmpTogg;
	private pubvar xxx = new pubvar();
	GUIStyle guiStyle = new GUIStyle();
	GUIStyle guiStyle2 = new GUIStyle();
	GUIStyle guiStyle3 = new GUIStyle();
}
