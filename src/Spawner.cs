/*
 * Spawns creep prefabs at this object's position from a coroutine, after an initial delay, until
 * stop is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour {
	public GameObject[] creep;
	Vector2 spawnValues;
	public float spawnWait;
	public float spawnMostWait;
	public float spawnLeastWait;
	public int startWait;
	public bool stop;
	int randomCreep;
	// Use this for initialization
	void Start () {
		spawnValues.x = transform.position.x;
		spawnValues.y = transform.position.y;
		
		StartCoroutine(waitSpawner());
	}
	
	// Update is called once per frame
	void Update () {
		// Re-rolled every frame, so each wait uses whatever value is current when the coroutine
		// yields.
		spawnWait = Random.Range (spawnLeastWait, spawnMostWait);

	}

	IEnumerator waitSpawner(){
		yield return new WaitForSeconds (startWait);
		while(!stop){
			//for easy mode [], not had null
			if(creep.Length != 1 && PlayerAttack.pa.GetScore() > 50){
				randomCreep = Random.Range (0, creep.Length);
			}else{
				randomCreep = 0;
			}
			Instantiate(creep[randomCreep],spawnValues,Quaternion.identity);
			yield return new WaitForSeconds (spawnWait);
		}
	}
}
