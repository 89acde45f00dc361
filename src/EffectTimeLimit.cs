using UnityEngine;

public class EffectTimeLimit : MonoBehaviour
{
	public float timeLimit;
	
	private float time;
	
	// Update is called once per frame
	void Update ()
	{
		time += Time.deltaTime;

		// Removes the object after timeLimit seconds have passed since its first frame.
		if(time > timeLimit) Destroy(gameObject);
	}
}
