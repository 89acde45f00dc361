/*
 * Each unpaused frame multiplies the scale by scaleSpeed. When x falls below 0.5 the scale resets
 * to 2, so a speed below 1 repeats the shrink.
 */
using UnityEngine;

public class EffectCharge : MonoBehaviour
{
	private const float SCALE_MAX = 2.0f;
	private const float SCALE_MIN = 0.5f;
	
	public float scaleSpeed;
	private Transform refTransform;
	
	private void Awake()
	{
		refTransform = transform;
	}

	void Update()
	{
		if(Time.timeScale == 0.0f) return;
		
		Vector3 scale = refTransform.localScale;
		
		scale *= this.scaleSpeed;
		
		if(scale.x < SCALE_MIN){
			scale.x = scale.y = scale.z = SCALE_MAX;
		}
		
		refTransform.localScale = scale;
	}
}
