/*
 * Player hit and invincibility handling. While GameManager reports invincible time, the object is
 * on the Water layer and its renderer toggles every frame; when that time ends, it goes back to
 * the Player layer, fully visible. Enemy-tagged triggers call AddDamage with -1. Negative amounts
 * are skipped while invincible and otherwise subtracted from the life of playerType.
 */
using UnityEngine;

public class PlayerLifeController : MonoBehaviour
{
	public GameObject fadePrefab;
	private const float INVALID_TIME = 1; //無敵時間
	public int playerType;
	
	private PlayerController refPlayerController;
	private Renderer refRenderer;
	
	private bool isInvalid;
	private bool isDeath;
	
	/// <summary>
	/// Falls back to the renderer on a child named body; if there is no such child, the
	/// GetComponent call throws.
	/// </summary>
	private void Awake() 
	{
		//自身のレンダラーを取得
		refRenderer = GetComponent<Renderer>();

		//レンダラーがなかった場合
		if( refRenderer == null )
		{
			//子オブジェクトの名前がbodyのオブジェクトのレンダラーを引っ張る
			refRenderer = transform.FindChild( "body" ).GetComponent<Renderer>();
		}
	}
	
	/// <summary>
	/// Sets the layer and isInvalid from the current invincible time, so the first Update has
	/// nothing to switch.
	/// </summary>
	public void PlayerLifeControllerInit()
	{
		refRenderer.enabled = true;
		
		//味方は無視されるように設定
		bool invalidTime = GameManager.IsPlayerInvalidTime();
		
		if( invalidTime )
		{
			isInvalid = true;
			gameObject.layer = LayerMask.NameToLayer( "Water" );
		}
		else
		{
			isInvalid = false;
			gameObject.layer = LayerMask.NameToLayer( "Player" );
		}
	}
	
	void Update () 
	{
		// Checked every frame. During invincible time the renderer is toggled each frame, so it
		// blinks at half the frame rate: 30 on/off pairs per second at 60 fps.
		bool invalidTime = GameManager.IsPlayerInvalidTime();
		
		//無敵時間じゃない場合
		if( !invalidTime )
		{
			//ブリンク中の場合
			if( isInvalid )
			{
				isInvalid = false;
				refRenderer.enabled = true;
				gameObject.layer = LayerMask.NameToLayer( "Player" );
			}
		}
		//無敵時間の場合
		else
		{
			//ブリンク中じゃない場合
			if( !isInvalid )
			{
				isInvalid = true;
				gameObject.layer = LayerMask.NameToLayer( "Water" );
			}
			
			//フェードイン、フェードアウトを繰り返す
			refRenderer.enabled = !refRenderer.enabled;
		}
	}
	
	void AddDamage( int damage )
	{
		// Once life reaches 0, no damage or recovery is applied.
		if( GameManager.GetPlayerLife( playerType ) > 0 )
		{
			//敵弾に当たった場合
			if( damage < 0 )
			{
				//無敵中の場合
				if( isInvalid ) return;
				//ゲームの無敵時間の場合
				if( GameManager.IsPlayerInvalidTime() ) return;
				
				// damage is negative here, so AddPlayerLife lowers life by its size.
				GameManager.AddPlayerLife( playerType, damage );
				
				//残基がなくなった場合
				if( GameManager.GetPlayerLife( playerType ) == 0 )
				{
					// Both branches set isInvalid and the Water layer, which blocks further hits
					// until Update sees the invincible time end.
					isInvalid = true;
					gameObject.layer = LayerMask.NameToLayer( "Water" );
				}
				else	//残基が残っている場合
				{
					isInvalid = true;
					gameObject.layer = LayerMask.NameToLayer( "Water" );
				}
				
				//残基減少のサウンド再生
				MySound.Play( MySound.SOUND_LIST.SE_EXPLOSION_BOSS_JIKI, MySound.SOUND_MENU.ONCE );
			}
			else
			{
				//回復アイテムの場合
				GameManager.AddPlayerLife( playerType, damage );
			}
		}
	}
	
	private void OnTriggerStay( Collider other ) 
	{
		// Unity still sends trigger messages to a disabled component, so this check is what stops
		// damage while disabled.
		if( !enabled )
		{
			return;
		}
		
		//相手のタグを取得
		string tagName = other.gameObject.tag;
		if( tagName == "Enemy" )
		{
			// This is called on every physics step while the enemy overlaps; the isInvalid check
			// in AddDamage blocks repeats while it is set.
			AddDamage( -1 );
		}
	}
}
