using UnityEngine;

public class EffectRolling : MonoBehaviour
{
	public float rollSpeed;
	
	private Transform refTransform;
	
	private float angle;
	private float deg2Rad;
	private float rollDirection;
	
	private void Awake()
	{
		refTransform = transform;
		
		deg2Rad = Mathf.PI / 180;
		
		rollDirection = 1.0f;
	}

	void Update()
	{
		// Only this frame's step is applied as a further rotation, so the spin stays at a steady
		// speed.
		float rad = rollSpeed * Time.deltaTime * rollDirection * deg2Rad;
		
		refTransform.RotateAround(Vector3.up, rad);
	}
	
	/// <summary>
	/// Pass -1 to reverse; the value multiplies the angle step.
	/// </summary>
	public void RollDirection(float direction)
	{
		rollDirection = direction;
	}
}
