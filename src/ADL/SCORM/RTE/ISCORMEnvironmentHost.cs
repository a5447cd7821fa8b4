namespace ADL.SCORM.RTE
{
	/// <summary>
	/// What the course data windows read from the run-time environment.
	/// </summary>
	public interface ISCORMEnvironmentHost
	{
		Activity CurrentActivity { get; }

		Manifest Manifest { get; }

		CourseDataManager CourseDataManager { get; }

		/// <summary>
		/// The run-time data of the attempt under way, else null.
		/// </summary>
		IRuntimeDataModel AttemptRuntimeData { get; }
	}
}
