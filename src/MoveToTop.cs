using UnityEngine;

public class MoveToTop : MonoBehaviour {
	public float speed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		move();
	}

	/// <summary>
	/// Lets spawn code set the upward speed at runtime.
	/// </summary>
	public void SetSpeed(float speed){
		this.speed = speed;
	}

	void move(){
		Vector3 pos = transform.position;
		// Frame-rate independent upward motion in units per second.
		pos.y += speed*Time.deltaTime;

		transform.position = pos;
	}

	void OnTriggerEnter2D(Collider2D target) {
		if (target.tag == "Destroyer") {
            Destroy(gameObject);
        }
    }
}
