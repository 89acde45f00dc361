/*
 * Shot that faces along its rigidbody velocity, hits on trigger entry, and is destroyed once a
 * screen check finds it outside.
 */
using UnityEngine;
public class Valcan:AttackBase { 
	private float time;

	protected override void InitEachClass(){
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}

	protected override void StartEachClass()
	{
		base.StartEachClass ();
		refTransform.forward = GetComponent<Rigidbody>().velocity;
	}

	protected override void UpdateEachClass(){
		time -= Time.deltaTime;
		// time starts at 0, so the first screen check runs on the first update and then every 0.2
		// seconds.
		if( time < 0f ){
			time = 0.2f;
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) ){
				Destroy( gameObject );
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		UpdateEnterPlayer( other );

	}

}
