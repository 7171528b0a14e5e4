namespace Cyotek.CopyTools
{
	/// <summary>
	/// Sets the kind of each log entry, which supports logging only errors and summaries.
	/// </summary>
	public enum LogType
	{
		Info,
		Summary,
		Error,
		Overview,
		// names used by the log viewer (029)
		Normal = Info,
		Heading = Summary,
		Warning = 4
	}
}
