/*
 * Keeps one instance alive across scene loads and destroys any later copies. It stores the high
 * score in PlayerPrefs and sets it to 0 on the first run.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	const string HScore = "High Score";
	public static Score s;
	// Use this for initialization
	void Awake () {
		MakeScore();
		FirstTime();
	}

	void FirstTime(){
		if(!PlayerPrefs.HasKey("FirstTime")){
			PlayerPrefs.SetInt(HScore, 0);
			PlayerPrefs.SetInt("FirstTime", 0);
		}
	}
	
	void MakeScore () {
		if(s != null){
			Destroy(gameObject);
		}else{
			s = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void SetHighScore(int score){
		PlayerPrefs.SetInt(HScore, score);
	}

	public int GetHighScore(){
        return PlayerPrefs.GetInt(HScore);
    }
}
