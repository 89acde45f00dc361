/*
 * Sets a 5-frame wait and the laser hit sound, and passes trigger stays to UpdateStayPlayer.
 */
using UnityEngine;
public class ThunderLaser02:AttackBase { 

	protected override void InitEachClass(){
		waitAttackFrame = 5;
		hitSound = MySound.SOUND_LIST.SE_HIT_LASER;
	}
	
	void OnTriggerStay(Collider other)
	{
		UpdateStayPlayer( other );
	}


}
