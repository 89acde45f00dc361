/*
 * Turns this object about its local z axis toward the player in LateUpdate. On the first frame it
 * rotates straight to the goal angle. Afterwards the tracked angle oldAngle steps 1 degree per
 * frame toward the goal, choosing direction by the sign of a cross product, and is applied with
 * Rotate.
 */
using UnityEngine;

public class EnemyBoss_st8_head : MonoBehaviour
{
	private Transform refPlayerTransform;
	private Transform refTransform;

	private float playerRadian;
	private float playerAngle;

	private Quaternion oldQuaternion;
	private float oldAngle;

	private bool first;

	void Awake ()
	{
		refPlayerTransform = GameManager.GetPlayerTransform ();
		refTransform = transform;
		first = true;
	}

	void Start ()
	{
		oldAngle = refTransform.eulerAngles.z;
	}

	void LateUpdate ()
	{
		playerRadian = Mathf.Atan2 ( refPlayerTransform.position.z - refTransform.position.z, refPlayerTransform.position.x - refTransform.position.x );
		playerAngle = Mathf.Rad2Deg * playerRadian;

		// 回転の方向。
		float goal = -playerAngle + 270;
		float goalCos = MyMath.t_Cos ( goal * Mathf.Deg2Rad );
		float oldCos = MyMath.t_Cos ( oldAngle * Mathf.Deg2Rad );
		float goalSin = MyMath.t_Sin ( goal * Mathf.Deg2Rad );
		float oldSin = MyMath.t_Sin ( oldAngle * Mathf.Deg2Rad );
		// This equals sin(old - goal). Negative means the goal lies ahead within 180 degrees, so
		// oldAngle grows: with old 260 and goal 270 it becomes 261. Zero leaves it unchanged.
		float crossVal = goalCos * oldSin - oldCos * goalSin;

		float speed = 1;

		if ( first ) {
			refTransform.Rotate ( Vector3.forward, goal );
			oldAngle = goal;
			first = false;
		} else {
			// ここから。マイナスなら時計、プラスなら逆時計回り。
			if ( crossVal < 0 ) {
				oldAngle += speed;
			} else if ( crossVal > 0 ) {
				oldAngle -= speed;
			}

			refTransform.Rotate ( Vector3.forward, oldAngle );
		}
	}
}
