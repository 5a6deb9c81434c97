using UnityEngine;

public class MoveToRight : MonoBehaviour {
	public float speed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		move();
	}

	void move(){
		Vector3 pos = transform.position;
		// Frame-rate independent rightward motion in units per second.
		pos.x += speed*Time.deltaTime;

		transform.position = pos;
	}

	void OnTriggerEnter2D(Collider2D target) {
		if (target.tag == "Destroyer") {
            Destroy(gameObject);
        }
    }
}
