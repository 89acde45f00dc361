/*
 * Spawns each social manager prefab whose object is found under neither its plain nor its (Clone)
 * name, then removes this component.
 */
using UnityEngine;

public class SnsManagerLoader : MonoBehaviour {
	public SnsManagerLoader(){
	}
	
	void Awake () {
		// Parallel arrays: each object name pairs with the resource path at the same index.
		string[] objectName = {"FacebookManager", "TwitterAndroidManager"};
		string[] loadfile = { "Prefab/Manager/FacebookManager_Prefab", "Prefab/Manager/TwitterAndroidManager_Prefab" };
		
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
