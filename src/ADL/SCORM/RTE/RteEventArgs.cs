/*
 * Event argument types for the run-time environment's events. The course, content and preference
 * ones carry no data. The session-begun one carries the delivered activity, and the API one
 * carries an ApiSessionState.
 */
using System;

namespace ADL.SCORM.RTE
{
	public class CourseLoadingEventArgs : EventArgs
	{
	}

	public class CourseClosingEventArgs : EventArgs
	{
	}

	public class ContentLoadingEventArgs : EventArgs
	{
	}

	public class LearnerPreferencesChangedEventArgs : EventArgs
	{
	}

	public class SequencingSessionBegunEventArgs : EventArgs
	{
		/// <summary>
		/// Null when the start of the session delivered nothing, so handlers must check it.
		/// </summary>
		private Activity pActivity;

		public SequencingSessionBegunEventArgs(Activity activity)
		{
			this.pActivity = activity;
		}

		/// <summary>
		/// The activity delivered by the start of the session, or null when none was.
		/// </summary>
		public Activity Activity
		{
			get
			{
				return this.pActivity;
			}
		}
	}

	public class ApiStateChangeEventArgs : EventArgs
	{
		private ApiSessionState pComSessionState;

		public ApiStateChangeEventArgs(ApiSessionState comSessionState)
		{
			this.pComSessionState = comSessionState;
		}

		public ApiSessionState ComSessionState
		{
			get
			{
				return this.pComSessionState;
			}
		}
	}
}
