/*
 * Deletes any object tagged Step that enters this trigger.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){
		if(other.CompareTag("Step")){
			Destroy(other.gameObject);
		}
	}
}
