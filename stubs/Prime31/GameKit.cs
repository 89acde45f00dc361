// Stand-in for the Prime31 GameKit plug-in: the peer picker connects one loop-back peer, and sendData
// reaches the named object by SendMessage on the next frame, as a message from the peer would.
using System;
using UnityEngine;

public static class GameKitManager
{
	public static event Action<string> peerConnected;
	public static event Action<string> peerDisconnected;
	public static event Action peerPickerCancelled;

	internal static bool connected;
	public static bool isConnected() { return connected; }

	internal static void Connected(string peer) { if (peerConnected != null) peerConnected(peer); }
	internal static void Disconnected(string peer) { if (peerDisconnected != null) peerDisconnected(peer); }
	internal static void Cancelled() { if (peerPickerCancelled != null) peerPickerCancelled(); }
}

public static class GameKitBinding
{
	const string LocalPeer = "1";
	const string LoopbackPeer = "2";

	public static string getPeerId() { return LocalPeer; }

	public static string[] getConnectedPeers() { return GameKitManager.connected ? new[] { LoopbackPeer } : new string[0]; }

	public static void showPeerPicker(bool x)
	{
		Host.Post(() =>
		{
			GameKitManager.connected = true;
			GameKitManager.Connected(LoopbackPeer);
		});
	}

	public static void sendData(string gameObject, string method, string data, bool reliable)
	{
		if (!GameKitManager.connected) return;
		Host.Post(() =>
		{
			GameObject target = GameObject.Find(gameObject);
			if (target != null) target.SendMessage(method, data);
		});
	}
}
