// Stand-in for the Prime31 shared helpers: Utils.logObject and P31Error.
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(System.Text.Json.JsonSerializer.Serialize(obj));
		}
	}

	public class P31Error {}
}
