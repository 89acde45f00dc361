/*
 * Once per second checks whether this object has passed below z = 0, then stops the parent's
 * BackGround scroll and destroys only itself.
 */
using UnityEngine;
using System.Collections;

public class Stopper : MonoBehaviour {
	
	private BackGround backGroundScript;

	private Transform refTransform;
	
	void Start () {
		// デフォ値セット
		refTransform = transform;
		backGroundScript = (BackGround)refTransform.parent.gameObject.GetComponent("BackGround");
		
		//コルーチン起動
		StartCoroutine( "UpdateStop" );
	}
	
	IEnumerator UpdateStop(){
		while(true){
			//画面外に出たら自信を削除する
			if( refTransform.position.z < 0f ){
				backGroundScript.Stop();
				Destroy( gameObject );
				break;
			}
			
			//1秒毎に判定確変
			yield return new WaitForSeconds( 1f );
		}
	}
	
	
}
