/*
 * Lets a part pass the AddDamage and Stop messages it receives to the EnemyBossChildLifeController
 * on partParentObject. Both forwards are skipped once that parent object has been destroyed.
 */
using UnityEngine;

public class EnemyBossChildMessenger : MonoBehaviour
{
	public GameObject partParentObject;
	private EnemyBossChildLifeController parentScript;

	void Awake ()
	{
		parentScript = ( EnemyBossChildLifeController )partParentObject.GetComponent ( "EnemyBossChildLifeController" );
	}

	protected virtual GameObject AddDamage ( float damage )
	{
		if ( partParentObject != null ) {
			parentScript.AddDamage ( damage );
		}

		return null;
	}
	/// <summary>
	/// 攻撃を停止するメッセージ。
	/// </summary>
	protected void Stop ( float time )
	{
		if ( partParentObject != null ) {
			parentScript.Stop ( time );
		}
	}

	void SetInvalidFlag ()
	{
	}

	void SetAttackFlag ()
	{
	}
}
