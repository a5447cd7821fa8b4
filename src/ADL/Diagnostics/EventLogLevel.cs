namespace ADL.Diagnostics
{
	/// <summary>
	/// Event severities in ascending order. Viewers compare them with &lt;, and a viewer at Off
	/// shows nothing.
	/// </summary>
	public enum EventLogLevel
	{
		Debug,
		Info,
		Warn,
		Error,
		Fatal,
		Off
	}
}
