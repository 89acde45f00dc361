/*
 * Holds a boss part's hit points. Damage is ignored until SetInvalidFlag(false) switches the part
 * on and reactivates its attack objects. At zero hit points the part adds score, spawns explosions
 * across its Enemy-layer hierarchy, plays a sound and destroys itself.
 */
using UnityEngine;

public class EnemyBossChildLifeController : EnemyParameter
{
	public GameObject deathExplosionPrefab;

	public GameObject[] attackObject;
	private bool isInvalid;
	private bool isDeath;

	protected override void EachAwake ()
	{
		// ここから攻撃フラグを取る。
		isInvalid = true;

		for ( int i = attackObject.Length, j = 0; j < i; j++ ) {
			// The component found under the name "MonoBehaviour" is disabled before its object is
			// deactivated. SetInvalidFlag(false) reverses both steps in the opposite order.
			MonoBehaviour refScript = ( MonoBehaviour )attackObject [j].GetComponent ( "MonoBehaviour" );
			refScript.enabled = false;
			attackObject [j].SetActiveRecursively ( false );
		}
	}

	/// <summary>
	/// Always returns null. Hits are dropped after death, while invalid, or while this component is
	/// disabled, so switching the part's script off also keeps it immune.
	/// </summary>
	public virtual GameObject AddDamage ( float damage )
	{
		if ( isDeath ) return null;

		// フラグが立っていたらダメージを加えない。
		if ( isInvalid ) return null;

		// エネミーがオフになっていたら何もしない。
		if ( enabled == false ) return null;

		hitPoint -= damage;

		// 点滅処理。
		setColor.r = targetColor;
		setColor.g = targetColor;
		setColor.b = targetColor;
		refMaterial.SetColor ( colorName, setColor );

		// Using <= catches overshoot: with 3 hit points left, a 5-damage hit leaves -2 and still
		// triggers death.
		if ( hitPoint <= 0 ) {
			DeathUpdate ();
		
			return null;
		}

		return null;
	}

	protected void DeathUpdate ()
	{
		if ( isDeath ) return;

		Score.AddScore ( 50 );

		// 子供の部分いる場合は親から子供を見つける。
		// そして子供に一から子供をみつける。
		Transform _transform = transform;
		DeathChildEffect ( _transform );
		MySound.Play ( MySound.SOUND_LIST.SE_EXPLOSION_BOSS_CHILD, MySound.SOUND_MENU.CREATE_ONCE );

		// Destroy only takes effect at the end of the frame. Setting isDeath first makes any
		// further call in that frame return at the guard, so the score of 50 is added once.
		isDeath = true;
		Destroy ( gameObject );
	}

	protected void DeathEffect ( Vector3 position )
	{
		GameObject tempExplosion = ( GameObject )Instantiate ( deathExplosionPrefab );
		tempExplosion.transform.position = position;
	}

	public void SetInvalidFlag ( bool flag )
	{
		isInvalid = flag;
		if ( isInvalid == false )
			for ( int i = attackObject.Length, j = 0; j < i; j++ ) {
				attackObject [j].SetActiveRecursively ( true );
				MonoBehaviour refScript = ( MonoBehaviour )attackObject [j].GetComponent ( "MonoBehaviour" );
				refScript.enabled = true;
			}
	}

	public void SetAttackFlag ( bool flag )
	{
	}

	/// <summary>
	/// Walks the hierarchy post-order, visiting children before their parent. Every node on the
	/// Enemy layer gets an explosion: an Enemy-layer root with two Enemy-layer leaf children yields
	/// three.
	/// </summary>
	protected void DeathChildEffect ( Transform parent )
	{
		// 子供の数を取得する。
		int _childCount = parent.childCount;

		// 子供がいないならレイヤーの確認。
		if ( _childCount == 0 ) {
			// 敵レイヤーなら爆発エフェクトを発動する。
			if ( parent.gameObject.layer == LayerMask.NameToLayer ( "Enemy" ) ) {
				DeathEffect ( parent.position );
			}

			return; // 関数を抜ける。
		}

		// 全ての子供オブジェクトを探す。
		for ( int i = 0; i < _childCount; i++ ) {
			DeathChildEffect ( parent.GetChild ( i ) );
		}

		// 子供を再帰的に読み終わったら自分を読む。
		if ( parent.gameObject.layer == LayerMask.NameToLayer ( "Enemy" ) ) {
			DeathEffect ( parent.position );
		}
	}

	/// <summary>
	/// 攻撃を停止するメッセージ。
	/// </summary>
	public void Stop ( float time )
	{
		for ( int i = 0, j = attackObject.Length; i < j; i++ ) {
			attackObject [i].SendMessage ( "Stop", time );
		}
	}

	protected override void SetParameter ()
	{
		SetBossParameter ();
	}
}
