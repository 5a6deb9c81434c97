/*
 * Shakes the camera around the position saved on enable, then puts it back; each enable resets the
 * settings, so re-activating the object restarts a full shake.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour {
	public Transform camTransform;

	public float shakeDuration;

	public float shakeAmount;
	public float decreaseFactor;
	
	Vector3 originalPos;
	
	void Awake()	{
		if(camTransform == null)
		{
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
	}
	
	void OnEnable ()	{
		shakeDuration = 0.5f;
		shakeAmount = 0.2f;
		decreaseFactor = 0.5f;
		originalPos = camTransform.position;
	}
	
	void Update () {
		if (shakeDuration > 0)		{
			camTransform.position = originalPos + Random.insideUnitSphere * shakeAmount;
			
			// With decreaseFactor at 0.5, the starting 0.5 of shake time runs out after about one
			// second.
			shakeDuration -= Time.deltaTime * decreaseFactor;
		}		else		{
			shakeDuration = 0f;
			camTransform.position = originalPos;
		}
	}
}
