/*
 * Awake turns emission off. Emission turns on once elapsed time reaches start and off once it
 * reaches end, each a single time. If end is not after start, emission stops one frame later.
 */
using UnityEngine;

public class EffectStartEnd : MonoBehaviour
{
	public float start;
	public float end;
	
	private float time;
	private ParticleEmitter refParticleEimmter;
	private int state;

	private void Awake ()
	{
		refParticleEimmter = GetComponent<ParticleEmitter>();
		refParticleEimmter.emit = false;
	}

	void Update ()
	{
		time += Time.deltaTime;
		
		if(state == 0){
			if(time >= start){
				refParticleEimmter.emit = true;
				state ++;
			}
		}else if(state == 1){
			if(time >= end){
				refParticleEimmter.emit = false;
				state ++;
			}
		}
	}
}
