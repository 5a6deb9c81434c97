using UnityEngine;

public class MoveToBottom : MonoBehaviour {
	public float speed;
	private Rigidbody2D rb;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D>();
		
	}
	
	// Update is called once per frame
	void Update () {
		move();
	}

	void move(){
		Vector3 pos = transform.position;
		// Frame-rate independent: speed is in world units per second.
		pos.y -= speed*Time.deltaTime;

		transform.position = pos;
	}

	void OnTriggerEnter2D(Collider2D target) {
		// The Destroyer tag, not this script, decides where movers vanish.
		if (target.tag == "Destroyer") {
            Destroy(gameObject);
        }
    }
}
