/*
 * Scrolls and spins a background colony. After a start delay it turns about the z axis and moves
 * toward negative z each frame. Stop, SetScrollSpeed and SetScrollEffect change the speed, and the
 * base setup swaps the five section textures for the current stage.
 */
using UnityEngine;

public class BackGround : MonoBehaviour {

	[SerializeField]
	public float waitTime;				// コロニー待機時間
	[SerializeField]
	public float scrollSp;				// コロニースクロール速度
	[SerializeField]
	public float rotSp;					// コロニー回転速度

	float restTime;
	bool isActive;

	protected Transform refTransform;
	protected int state;

	//---------------------
	//初期化
	void Awake() {
		restTime = waitTime;
		refTransform = transform;

		InitEachAwake();
	}

	protected virtual void InitEachAwake(){
		int _num = 5;
		int _number = GameManager.GetStageNumber();

		// 8ならコロニー1残す
		if( _number == 8 ){
			_number = 1;
		}

		//ここテクスチャだけ読み直し
		for( int i = 1; i <= _num; i++ ){
			// The colony number is written as two digits, e.g. stage 3 with i = 1 loads
			// "True/Colony_tex/Stage3/Colony03_kukaku_1"; stage 8 loads stage 1's textures.
			refTransform.FindChild( "Colony_kyoju_0" + i ).GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load( 
				"True/Colony_tex/" +
				"Stage" +
				_number +
				"/" +
				"Colony" +
				_number / 10 +
				_number % 10 +
				"_kukaku_" +
				i
				);
		}
	}

	void Update () {
		if( state == 1 ){
			// Grows by 1% per frame up to 5000, so starting from 1000 the cap is reached after
			// about 162 frames.
			scrollSp *= 1.01f;
			if( scrollSp > 5000 )
				scrollSp = 5000;
		}

		if( !isActive ){
			restTime -= Time.deltaTime;
			if( restTime < 0 ){
				isActive = true;
			}
		}else{
			const float _DEG2RAD = 3.14159265f/180f;
			
			// rotSp is taken as degrees per second and converted to radians before the rotation
			// call.
			float _angle = rotSp * _DEG2RAD;;
			
			refTransform.RotateAround( Vector3.forward, _angle * Time.deltaTime );
			
			Vector3 _scrollPos = transform.position;
			_scrollPos.z -= scrollSp * Time.deltaTime;
			
			refTransform.position = _scrollPos;
		}
	}

	public virtual void Stop(){
		scrollSp = 0f;
	}

	public virtual void SetScrollSpeed( float speed ){
		scrollSp = speed;
	}

	public virtual void SetScrollEffect(){
		scrollSp = 1000f;
		state = 1;
	}
}
