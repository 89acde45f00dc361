/*
 * Opens the GameKit peer picker from an on-screen button and, on any frame a peer is connected,
 * sets this device's session role and loads the "multiplay" scene.
 */
using UnityEngine;

// マルチプレイのメニュー

public class MultiPlayMenu : MonoBehaviour
{
	private GlobalScriptMan m_GlobalScriptMan;
	
	private void Start()
	{			
		// GlobalScriptを探す
		GameObject obj  = GameObject.Find("GlobalScript");
		m_GlobalScriptMan = obj.GetComponent<GlobalScriptMan>();
	}
	
	private void Update()
	{
		// ユーザー情報取得が完了したら遷移
		if( GameKitManager.isConnected() )
		{
			// 自分のID
			int	myID = int.Parse( GameKitBinding.getPeerId() );
			
			// 接続相手ID
			string[] arrayConnectedPeersID = GameKitBinding.getConnectedPeers();
			// Only the first connected peer is compared; the larger numeric ID becomes SERVER
			// (P1), so with distinct IDs the two devices get opposite roles.
			int	connectedPeerID = int.Parse( arrayConnectedPeersID[0] );
			
			// IDの大きさで決める これは各端末共通
			if( myID > connectedPeerID )
			{
				// P1
				m_GlobalScriptMan.GetMpUserData().SetSeesionMode(MpUserData.eSeesionMode.SERVER);
			}else
			{
				m_GlobalScriptMan.GetMpUserData().SetSeesionMode(MpUserData.eSeesionMode.CLIENT);
			}
			
			// シーン遷移 デフォルトのシーンに
			Application.LoadLevel( "multiplay" );
		}
	}
	
	private void OnGUI()
	{
		if( GUI.Button (new Rect(100,100,150,100), "MultiPlay START") )
		{		
			GameKitBinding.showPeerPicker(true);
		}
	}
}
