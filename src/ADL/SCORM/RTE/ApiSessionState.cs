namespace ADL.SCORM.RTE
{
	/// <summary>
	/// The state of the API session of one attempt.
	/// </summary>
	public enum ApiSessionState
	{
		NotInitialized,
		Running,
		Terminated
	}
}
