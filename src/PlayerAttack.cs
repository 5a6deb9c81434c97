/*
 * Reads arrow or WASD keys each frame to enable one directional attack collider and its animation
 * flag, and Space to fire a skill once the power slider is full. When an enemy trigger touches the
 * player, any enabled collider makes it a hit that scores and fills the slider. With none enabled,
 * the player and spawner are destroyed and the game-over panel opens. A static instance exposes
 * the score to the other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAttack : MonoBehaviour {

	private Animator myAnim;
	int score = 0, tap = 0, skill = 0;
	bool isDead;
	public AudioSource au;
	public Collider2D Left,Right,Top,Bot,Skill;
	public ControlGameplay cg;
	public GameObject spawner;
	public Slider slider;
	public static PlayerAttack pa;
	
	public GameObject skillEffect,shaker,fullPower;
	public Animator[] thunder1;

	void Awake(){
		MakePA();
	}

	// Use this for initialization
	void MakePA () {
		if(pa == null)
			pa = this;
	}
	
	// Use this for initialization
	void Start () {
		myAnim = GetComponent<Animator>();
		// All hit colliders start disabled, so touching an enemy counts as a hit only after a key
		// press.
		Left.enabled = false;
		Right.enabled = false;
		Top.enabled = false;
		Bot.enabled = false;
		Skill.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Space)){
			PowerSkill();
			ControlGameplay.cg.SetSkill(skill);
		}

		// The else-if chain takes one direction per frame, in left, right, up, down priority. Any
		// frame without a new key press disables all four colliders, so each attack window lasts a
		// single frame.
		if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            Left.enabled = true;
            myAnim.SetBool("isAttackLeft", true);
			tap++;
			ControlGameplay.cg.SetTap(tap);

        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            Right.enabled = true;
            myAnim.SetBool("isAttackRight", true);
			tap++;
			ControlGameplay.cg.SetTap(tap);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            Top.enabled = true;
            myAnim.SetBool("isAttackTop", true);
			tap++;
			ControlGameplay.cg.SetTap(tap);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            Bot.enabled = true;
            myAnim.SetBool("isAttackBottom", true);
			tap++;
			ControlGameplay.cg.SetTap(tap);
        }
        else
        {
            Bot.enabled = false;
            myAnim.SetBool("isAttackBottom", false);
            Top.enabled = false;
            myAnim.SetBool("isAttackTop", false);
            Right.enabled = false;
            myAnim.SetBool("isAttackRight", false);
            Left.enabled = false;
            myAnim.SetBool("isAttackLeft", false);
        }
	}
	public int GetScore(){
		return score;
	}

	void ResetPower(){
		//for call back
		for (int i = 0; i < thunder1.Length; i++)
		{
			thunder1[i].SetBool("Active",false);
		}
		skillEffect.SetActive(false);
		shaker.SetActive(false);
		Skill.enabled = false;
	}

	void PowerSkill(){
		// Each kill adds 5, so from zero it takes twenty kills to reach 100.
		if(slider.value >= 100){
			skill++;
			Skill.enabled = true;
			slider.value = 0;
			skillEffect.SetActive(true);
			fullPower.SetActive(false);
			ShakeCamera();
			for (int i = 0; i < thunder1.Length; i++)
			{
				thunder1[i].SetBool("Active",true);
			}
			// ResetPower runs one second later in scaled time and turns off the effects, the
			// shaker and the skill collider, so the skill counts as a hit for that second.
			Invoke("ResetPower",1f);
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		// Only enemy colliders that are triggers count. The player's enabled colliders decide
		// between a hit and death.
		if(col.isTrigger && col.CompareTag("Enemy")){
            //only can enable Trigger 
            if(Left.enabled || Right.enabled || Top.enabled || Bot.enabled || Skill.enabled){
                score ++;
                slider.value +=5f;
                // Above 99 the full-power indicator shows, in step with the 100 that PowerSkill
                // checks.
                if(slider.value > 99){
                    fullPower.SetActive(true);
                }
                au.PlayOneShot(au.clip);
				Destroy(col.gameObject);
				if(ControlGameplay.cg != null)
					ControlGameplay.cg.SetScore(score);
            }else{
                //it will be die
                isDead = true;
                Destroy(gameObject);
                Destroy(spawner);
                ControlGameplay.cg.ShowGameOverPanel(score);
            }
        }
    }

	void ShakeCamera(){
		shaker.SetActive(true);
	}

	public bool GetStatus(){
		return isDead;
	}

	public void SetStatus(bool isDead){
		this.isDead = isDead;
	}
}
