using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlSound : MonoBehaviour {
	public AudioSource au;
	public Sprite on, off;
	//false default equal off
	private bool muted = false;

	// Use this for initialization
	void Start () {
		muted = false;
		au.Play();
	}
	
	// Update is called once per frame
	void Update () {
		// Volume is reapplied every frame, so volume set elsewhere is overwritten.
		if(muted){
			au.volume = 0;
		}else{
			au.volume= 1;
		}
	}

	/// <summary>
	/// Toggles both the icon and the mute flag together.
	/// </summary>
	public void OnClick(){
		if(!muted){
			GetComponent<Image>().sprite = off;
			muted = true;
		}else{
			GetComponent<Image>().sprite = on;
			muted = false;
		}
	}
}
