// Stand-in for the Prime31 demo helper that logs a plug-in result object.
using System.Collections;
using UnityEngine;

public static class ResultLogger
{
	public static void logObject(object result)
	{
		IDictionary d = result as IDictionary;
		if (d == null) { Debug.Log(result); return; }
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (DictionaryEntry e in d) sb.Append(e.Key).Append('=').Append(e.Value).Append(' ');
		Debug.Log(sb.ToString().Trim());
	}
}
