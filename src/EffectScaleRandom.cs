/*
 * Shrinks over scaleTime seconds, with each frame's scale drawn at random between half and all of
 * the remaining fraction, so it flickers. Below zero, time clamps and isDeath destroys the object.
 */
using UnityEngine;

public class EffectScaleRandom : MonoBehaviour
{
	public bool isDeath;
	public float scaleTime;
	
	private float time;
	private Vector3 scale;
	private Transform refTransform;

	void Start()
	{
		time = scaleTime;
		refTransform = transform;
		scale = refTransform.localScale;
	}

	void Update()
	{
		time -= Time.deltaTime;

		float rate = time / scaleTime;
		Vector3 temporaryScale = scale * Random.Range(rate * 0.5f, rate);
		refTransform.localScale = temporaryScale;
		
		if(time < 0.0f){
			time = 0;
			if(isDeath) Destroy(gameObject);
		}
	}

	public void Init()
	{
		time = scaleTime;
	}

	public void SetDeath()
	{
		isDeath = true;
	}
}
