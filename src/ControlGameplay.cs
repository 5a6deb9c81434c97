/*
 * Drives the gameplay screen. A static instance lets other scripts push score, tap and skill
 * counts into text fields. Each frame it swaps the background by score tier, and it handles game
 * over, pause and scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlGameplay : MonoBehaviour {

	public static ControlGameplay cg;
	public Text scoreText, countingText, endScoreText, HighScoreText,skillText;
	public GameObject deadPanel,pausePanel;
	public AudioSource au;
	public GameObject player, destroyer;
	public SpriteRenderer bg;
	public Sprite[] level;

	void Awake(){
		MakeCG();
	}

	// Use this for initialization
	void MakeCG () {
		if(cg == null)
			cg = this;
	}
	
	void Update () {
		ChangeBG();
	}
	
	void ChangeBG(){
		int playerScore = PlayerAttack.pa.GetScore();
		// The checks run in rising order without else, so the highest tier passed wins: a score of
		// 250 sets level[0], then level[1]. Below 100 the sprite is left unchanged.
		if(playerScore > 99)
			bg.sprite = level[0];

		if(playerScore > 199)
			bg.sprite = level[1];

		if(playerScore > 299)
			bg.sprite = level[2];

		if(playerScore > 499)
			bg.sprite = level[3];

	}

	public void SetScore(int score){
		scoreText.text = "" + score;
	}

	public void SetTap(int count){
		countingText.text = "" + count;
	}

	public void SetSkill(int skill){
		skillText.text = "" + skill;
	}

	public void ShowGameOverPanel(int score){
		au.Stop();
		deadPanel.SetActive(true);
		destroyer.SetActive(true);
		endScoreText.text = "" + score;
		// Only a strictly higher score is saved, so a tie keeps the stored value.
		if(score > Score.s.GetHighScore()){
			Score.s.SetHighScore(score);
		}
		HighScoreText.text = "" + Score.s.GetHighScore();
	}
	//for Main Menu Scene
	public void Menu(){
		SceneManager.LoadScene("Menu");
	}
	//for Game Over Scene
	public void RestartGame(){
		SceneManager.LoadScene("Gameplay");
	}
	//for Pause
	public void Pause(){
		Time.timeScale = 0f;
		pausePanel.SetActive(true);
		au.Pause();
	}
	//for resume
	public void Resume(){
		Time.timeScale = 1f;
		pausePanel.SetActive(false);
		au.UnPause();
	}
}
