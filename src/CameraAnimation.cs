/*
 * Drives the camera's animation clips. Awake resets the time scale, registers the camera with
 * GameManager and records its pose and its first child's pose. Play moves every child to a fixed
 * pose and plays the clip named after the ANIM value, and Stop halts it and restores the recorded
 * poses. Pause and PauseOff freeze and resume the current clip through its speed.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour {

	//アニメーションリスト
	public enum ANIM
	{
		game_start_camera = 0,
		Boss_camera = 1,
		MAX = 2
	};
	
	//アニメーションコンポーネント
	private Animation refAnimation;
	
	//Transform
	private Transform refTransform;
	
	//位置変更用
	private Vector3 initPosition;
	private Vector3 initRotation;
	
	private Transform[] refChildTransform;
	private Vector3 initChildPosition;
	private Vector3 initChildRotation;
	
	private Vector3 animChildPosition;
	private Vector3 animChildRotation;
	
	//プレイするアニメーションネーム
	string playName;
	
	//再生速度
	float speed;
	
	string anim_name;
	
	void Awake(){

		Time.timeScale = 1f;	//ここは今後も必要

		// GameManager
		GameManager.SetCameraObject(gameObject);
		
		refAnimation = GetComponent<Animation>();
		
		//Transform
		refTransform = transform;
		
		//初回確保座標取得
		initPosition = refTransform.position;
		initRotation = refTransform.eulerAngles;
		
		
		int _childNum = refTransform.GetChildCount();
		refChildTransform = new Transform[_childNum];
		for( int i = 0; i < _childNum; i++ ){
			refChildTransform[i] = refTransform.GetChild( i );
		}
		
		// Needs at least one child, and Stop later resets every child to this first child's pose.
		initChildPosition = refChildTransform[0].position;
		initChildRotation = refChildTransform[0].eulerAngles;
		
		animChildPosition = new Vector3( 0, 0, 0 );
		animChildRotation = new Vector3( 0, 270, 0 );
		
	}
	
	//引数で再生したいアニメーションを呼ぶ
	public void Play( ANIM animName ){
		
		//ポジションのセット
		for( int i = 0; i < refChildTransform.Length; i++ ){
			refChildTransform[i].position = animChildPosition;
			refChildTransform[i].eulerAngles = animChildRotation;
		}
		
		// The clip name is the enum name, e.g. ANIM.Boss_camera plays "Boss_camera".
		playName = animName.ToString();
		anim_name = playName;
		refAnimation.Play( anim_name );
		
	}
	
	//再生中かを確認する
	public bool IsPlay(){
		
		return refAnimation.isPlaying;
		
	}
	
	
	//再生を止めて、座標を元に戻す
	public void Stop(){
		
		refAnimation.Stop();
		
		//座標を戻す
		refTransform.position = initPosition;
		refTransform.eulerAngles = initRotation;
		
		for( int i = 0; i < refChildTransform.Length; i++ ){
			refChildTransform[i].position = initChildPosition;
			refChildTransform[i].eulerAngles = initChildRotation;
		}
		
	}
	
	//アニメーションを停止する
	public void Pause(){
		
		if( playName != null ){
			// Saves the clip speed so PauseOff can restore it; both methods do nothing before the
			// first Play.
			speed = refAnimation[ playName ].speed;
			refAnimation[ playName ].speed = 0;
		}
		
	}
	
	public void PauseOff(){
		
		if( playName != null ){
			refAnimation[ playName ].speed = speed;
		}
		
	}
	
}
