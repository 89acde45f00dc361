/*
 * Manager component that, on Awake, renames its object to the class name and keeps it alive across
 * scene loads.
 */
using UnityEngine;

public class GameCenterManager : MonoBehaviour {
	public GameCenterManager(){
	}

	void Awake () {
		gameObject.name = GetType().ToString ();
		DontDestroyOnLoad (this);
	}

    void Start()
    {
    }

    void ProcessAuthenticationCB( bool success ){
	}
	
	public void ShowLeaderBoard()
	{
	}
	
	public void SetScore( int rank, int score ){
	}
}
