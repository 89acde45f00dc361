/*
 * At random gaps of 0 to rollWaitTime seconds, turns about world up by a random 0–360 degree
 * angle, passed to RotateAround in radians.
 */
using UnityEngine;

public class EffectRandomRolling : MonoBehaviour
{
	public float rollWaitTime;
	
	private Transform refTransform;
	
	private float angle;
	private float deg2Rad;
	private float rollRestTime;
	
	private void Awake()
	{
		refTransform = transform;
		
		deg2Rad = Mathf.PI / 180;
	}

	void Update()
	{
		rollRestTime -= Time.deltaTime;
		
		if(rollRestTime < 0){
			angle = Random.Range(0.0f, 360.0f);
			float rad = angle * deg2Rad;
			refTransform.RotateAround(Vector3.up, rad);
			rollRestTime = Random.Range(0, rollWaitTime);
		}
	}
}
