namespace ADL.SCORM.RTE
{
	/// <summary>
	/// The navigation controls whose availability the host asks the sequencer about.
	/// </summary>
	public enum RteUIControl
	{
		ContinueSequencing,
		PreviousActivity,
		ChoiceActivityNavigation
	}
}
