/*
 * Sets the world height to offset once at start, keeping x and z.
 */
using UnityEngine;

public class EffectHit : MonoBehaviour
{
	public float offset;
	
	// Use this for initialization
	void Start ()
	{
		Vector3 position = transform.position;
		position.y = offset;
		transform.position = position;
	}
}
