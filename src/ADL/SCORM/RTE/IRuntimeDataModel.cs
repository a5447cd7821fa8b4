namespace ADL.SCORM.RTE
{
	/// <summary>
	/// The cmi data of one attempt, by element name. Both calls answer a SCORM error code,
	/// 0 when the call succeeded.
	/// </summary>
	public interface IRuntimeDataModel
	{
		string GetValue(string element, out int errorCode);

		int SetValue(string element, string value);
	}
}
