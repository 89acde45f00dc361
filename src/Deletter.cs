/*
 * Once per second checks whether this object has passed below z = 0, then destroys its parent
 * colony and stops checking.
 */
using UnityEngine;
using System.Collections;

public class Deletter : MonoBehaviour {

	private Transform refTransform;
	private GameObject colonyObject;

	void Start () {
		// デフォ値セット
		refTransform = transform;
		colonyObject = refTransform.parent.gameObject;

		//コルーチン起動
		StartCoroutine( "UpdateDelete" );
	}

	IEnumerator UpdateDelete(){
		while(true){
			//画面外に出たら自信を削除する
			if( refTransform.position.z < 0f ){
				Destroy( colonyObject );
				break;
			}

			//1秒毎に判定確変
			yield return new WaitForSeconds( 1f );
		}
	}


}
