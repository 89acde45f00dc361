/*
 * Moves a shot along a sine-like path. The static Init table of cos and sin for 0–360 degrees must
 * exist first. InitEachClass sets damage, wave radius and forward speed from the weapon level, and
 * SetData sets the start angle and x. Each update steps the angle by 10 degrees, sets x from the
 * cosine and advances z by the change in sine.
 */
using UnityEngine;

public class WaveLaser : AttackBase
{


	private int angle;
	private float deg2Rad;
	private int changeAngle;
	private float radius;
	private float defaltX;
	private float time;

	private int count;

	private float testx;

	protected override void InitEachClass(){
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;

		// 変数のセット
		deg2Rad = 3.141592f/180f;
		
		radius = 3f;

		regulate_speed = 1f;

		float power = 1f;

		//攻撃力をセット
		int level = GameManager.GetWeaponLevel();

		// Levels 0–1 keep attackPoint, 2–3 multiply it by 1.5 and 4–5 by 2; any other level leaves
		// it as is, along with the defaults of radius 3 and speed 1.
		switch( level )
		{
		case 0:
			attackPoint *= 1f;
			power = 0.5f;
			break;
		case 1:
			attackPoint *= 1f;
			power = 0.5f;
			break;
		case 2:
			attackPoint *= 1.5f;
			power = 0.75f;
			break;
		case 3:
			attackPoint *= 1.5f;
			power = 0.75f;
			break;
		case 4:
			attackPoint *= 2.0f;
			power = 1f;
			break;
		case 5:
			attackPoint *= 2.0f;
			power = 1f;
			break;
		};

		//波の大きさをセット
		switch( level )
		{
		case 0:
		case 1:
			radius = 3f;
			regulate_speed = 1f;
			break;
		case 2:
		case 3:
			radius = 4.5f;
			regulate_speed = 1.25f;
			break;
		case 4:
		case 5:
			radius = 6f;
			regulate_speed = 1.5f;
			break;
		}

		power = 1f;

		// 変数セットここら辺を変えて調整
		power *= 0.2f;
		// The scale ends at 0.2 for every level, which gives a trail start width of 1.
		refTransform.localScale = new Vector3( power, power, power );

		TrailRenderer _tr = (TrailRenderer)GetComponent( "TrailRenderer" );
		_tr.startWidth = power * 5f;

	}
	
	//サイン波
	float regulate_speed;

	void OnTriggerEnter( Collider other )
	{
		UpdateStayPlayer( other );
	}

	//サイン波の値
	static float[][] fixedPositon;

	protected override void UpdateEachClass(){

		//更新前の値を取っておく
		int _befor = angle;

		//波の位置計算
		angle += changeAngle;
		// A single wrap keeps the index within 0–359 while changeAngle is 10.
		if ( angle >= 360 )
		{
			angle -= 360;
		}
		float _x = fixedPositon[angle][0];
		// Taking the absolute change in sine keeps z moving forward; e.g. going from 80° to 90°
		// with radius 3 and speed 1 adds about 0.046.
		float _z = Mathf.Abs( fixedPositon[angle][1] - fixedPositon[_befor][1] );

		//最終的な地点更新
		Vector3 _pos = refTransform.position;
		Vector3 _pos_z = refTransform.position;

		_pos_z.x = _x * radius + defaltX;
		_pos_z.z += _z * radius / regulate_speed;

		refTransform.position = _pos_z;

		//向きの更新
		refTransform.forward = _pos_z - _pos;

		// 死亡処理
		time -= Time.deltaTime;
		if( time < 0f ){
			time = 0.2f;
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) ){
				Destroy( gameObject );
			}
		}
	}

	/// <summary>
	/// Uses the radius set by InitEachClass; the angle is truncated to an int table index and must
	/// be between 0 and 360.
	/// </summary>
	public void SetData( float angle, float changeAngle ){
		//開始位置の取得
		this.angle = (int)angle;

		// 改良版・・・角度ベース
		this.changeAngle = 10;
		float _windx = MyMath.t_Cos( angle * deg2Rad ) * radius;
		float _windz = MyMath.t_Sin( angle * deg2Rad ) * radius;
		if( _windz < 0f ){
			_windz *= -1f;
		}

		//開始x座標取得
		defaltX = refTransform.position.x;

		// 初期方向をセット
		Vector3 _forward = new Vector3( _windx, 0f, _windz );
		refTransform.forward = _forward;
	}

	public static void Init(){
		//角度変換時に使用する変数
		const float _DEG2RAD = 3.141592f/180f;

		fixedPositon = new float[361][];

		for( int i = 0; i <= 360; i++ ){
			fixedPositon[i] = new float[2];
			fixedPositon[i][0] = Mathf.Cos( i * _DEG2RAD );
			fixedPositon[i][1] = Mathf.Sin( i * _DEG2RAD );
		}

	}
}
