/*
 * Spawns the store manager prefab only if no object with that name or its (Clone) name exists,
 * then removes this component after the single check.
 */
using UnityEngine;

public class StoreManagerLoader : MonoBehaviour {
	public StoreManagerLoader(){
	}
	
	void Awake () {
		string[] objectName = {"IABAndroidManager" };
		string[] loadfile = { "Prefab/Manager/IABAndroidManager_Prefab" };
		
		int i;
		for( i=0; i<objectName.Length; i++ ){
			GameObject objectFind = null;
            GameObject objectFindClone = null;
			objectFind = GameObject.Find( objectName[i] );
            objectFindClone = GameObject.Find(objectName[i] + "(Clone)");

			if( objectFind == null && objectFindClone == null ){
				GameObject sound = (GameObject)Resources.Load(loadfile[i], typeof(GameObject) );
				Instantiate(sound );
			}
		}
		
		Destroy( this );
	}
}
