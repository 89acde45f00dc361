/*
 * Each frame this returns as soon as any partObject entry is still non-null. Once every entry is
 * destroyed, or the array is empty, it spawns explosionPrefab here and destroys itself.
 */
using UnityEngine;

public class EnemyBossChildAutoDestroy : MonoBehaviour
{
	public GameObject[] partObject;

	public GameObject explosionPrefab;

	void  Update ()
	{
		for ( int i = partObject.Length, j = 0; j < i; j++ ) {
			if ( partObject [j] != null )
				return;
		}

		DeathUpdate ();
	}

	protected void DeathUpdate ()
	{
		GameObject tempExplosion = ( GameObject )Instantiate ( explosionPrefab );
		tempExplosion.transform.position = transform.position;

		Destroy ( gameObject );
	}

	void SetInvalidFlag ()
	{
	}

	void SetAttackFlag ()
	{
	}
}
