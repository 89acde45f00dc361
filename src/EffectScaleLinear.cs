/*
 * Shrinks linearly from the starting scale to zero over scaleTime seconds. At zero it destroys the
 * object if isDeath is set, otherwise it hides the renderer. Init restarts the shrink and shows
 * the renderer. E.g. with scaleTime 2, the scale is 75% after 0.5 s.
 */
using UnityEngine;

public class EffectScaleLinear : MonoBehaviour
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
		
		if(time < 0.0f){
			time = 0;
			if(isDeath) Destroy(gameObject);
			else GetComponent<Renderer>().enabled = false;
		}

		float rate = time / scaleTime;
		Vector3 temporaryScale = scale * rate;
		refTransform.localScale = temporaryScale;
	}
	
	public void Init()
	{
		time = scaleTime;
		GetComponent<Renderer>().enabled = true;
	}

	public void SetDeath()
	{
		isDeath = true;
	}
}
