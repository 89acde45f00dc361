/*
 * One object of T for the whole game: the first read of instance finds it in the scene or makes a
 * new object for it, keeps it across scene loads and calls Init once.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T sInstance;

	public static T instance
	{
		get
		{
			if( sInstance == null )
			{
				sInstance = (T)FindObjectOfType( typeof(T) );
				if( sInstance == null )
				{
					GameObject obj = new GameObject( typeof(T).Name );
					sInstance = obj.AddComponent<T>();
				}
				DontDestroyOnLoad( sInstance.gameObject );
				MonoSingleton<T> singleton = sInstance as MonoSingleton<T>;
				if( singleton != null )
				{
					singleton.Init();
				}
			}
			return sInstance;
		}
	}

	public virtual void Init()
	{
	}
}
