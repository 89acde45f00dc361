/*
 * Plays the child explosion sound four times about 0.3 seconds apart, starting on the first frame,
 * then destroys its object once no children remain.
 */
using UnityEngine;

public class EffectBossRushExplosion : MonoBehaviour
{
	protected float time;
	protected int state;

	private void Awake()
	{
		time = 0.0f;
	}

	private void Update ()
	{
		time -= Time.deltaTime;

		if(state < 4){
			if(time < 0 ){
				state++;
				time = 0.3f;
				MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS_CHILD ,MySound.SOUND_MENU.CREATE_ONCE);
			}
		}else{
			if(transform.childCount == 0){
				Destroy(gameObject);
			}
		}
	}
}
