// The store manager prefab StoreManagerLoader loads: the object IABManager and the store's coroutine layer
// (AndroidStore) live on.
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Assets
	{
		static partial void AddStoreAssets()
		{
			Table["Prefab/Manager/IABAndroidManager_Prefab"] = () =>
			{
				GameObject go = Obj("IABAndroidManager");
				Add<AndroidStore>(go);
				Add<IABManager>(go);
				return go;
			};
		}
	}
}
