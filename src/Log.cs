using Newtonsoft.Json;

/// <summary>
/// Console log shortcuts.
/// </summary>
public static class Log
{
	/// <summary>
	/// Logs the values in one line, separated by spaces.
	/// </summary>
	public static void Debug(params object[] values)
	{
		UnityEngine.Debug.Log(string.Join(" ", values));
	}

	/// <summary>
	/// Logs the whole object as JSON.
	/// </summary>
	public static void DebugAdvanced(object value)
	{
		UnityEngine.Debug.Log(JsonConvert.SerializeObject(value));
	}
}
