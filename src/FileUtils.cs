/*
 * Resolves Android storage directories through Unity's Java bridge. Each private helper goes from
 * UnityPlayer's current activity to a files or cache directory and returns its canonical path, and
 * each public method just calls one helper. The external variants fall back to Unity's own
 * persistent data path or temporary cache path when no external location is available.
 */
using UnityEngine;

public class FileUtils {

	public static string GetSaveInternalPath()
	{
		return GetInternalStorage();
	}

	public static string GetSaveExternalPath()
	{
		return GetExternalStorage();
	}

	public static string GetCachePath()
	{
		return GetInternalStorageCache();
	}

	public static string GetCacheExternalPath()
	{
		return GetExternalStorageCache();
	}

	/// <summary>
	/// （1）内部ストレージ
	/// </summary>
	/// <returns>The internal storage.</returns>
	private static string GetInternalStorage()
	{
		// The nested using blocks release each Java reference once the path string has been read.
		using (AndroidJavaClass cUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = cUnity.GetStatic<AndroidJavaObject>("currentActivity"))
				using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getFilesDir"))
					return context.Call<string>("getCanonicalPath");
	}

	/// <summary>
	/// （2）内部キャッシュ
	/// </summary>
	/// <returns>The internal storage cache.</returns>
	private static string GetInternalStorageCache()
	{
		using (AndroidJavaClass cUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = cUnity.GetStatic<AndroidJavaObject>("currentActivity"))
				using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getCacheDir"))
					return context.Call<string>("getCanonicalPath");
	}

	/// <summary>
	/// （3）外部ストレージ
	/// </summary>
	/// <returns>The external storage.</returns>
	private static string GetExternalStorage()
	{
		using (AndroidJavaClass cUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = cUnity.GetStatic<AndroidJavaObject>("currentActivity"))
				using (AndroidJavaClass cls = new AndroidJavaClass("android.os.Environment"))
			{
				// External files are used only when the storage state is exactly "mounted"; any
				// other state, read-only included, falls through to persistentDataPath.
				string state = cls.CallStatic<string>("getExternalStorageState");
				if (string.Compare(state, "mounted") == 0)
				{
					using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getExternalFilesDir", null))
						return context.Call<string>("getCanonicalPath");
				}
			}
		return Application.persistentDataPath;
	}

	/// <summary>
	/// （4）外部キャッシュ
	/// </summary>
	/// <returns>The external storage cache.</returns>
	private static string GetExternalStorageCache()
	{
		// A null directory from getExternalCacheDir falls back to temporaryCachePath instead of
		// calling into Java.
		using (AndroidJavaClass cUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = cUnity.GetStatic<AndroidJavaObject>("currentActivity"))
				using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getExternalCacheDir"))
					return context != null ? context.Call<string>("getCanonicalPath") : Application.temporaryCachePath;
	}


}
