namespace ADL.SCORM.RTE
{
	/// <summary>
	/// The activity state of an activity in the tracking data.
	/// </summary>
	public class ActivityState
	{
		private bool pIsActive;
		private bool pIsSuspended;

		public bool IsActive
		{
			get
			{
				return this.pIsActive;
			}
			internal set
			{
				this.pIsActive = value;
			}
		}

		public bool IsSuspended
		{
			get
			{
				return this.pIsSuspended;
			}
			internal set
			{
				this.pIsSuspended = value;
			}
		}
	}

	/// <summary>
	/// The progress of an activity over all its attempts.
	/// </summary>
	public class ActivityProgress
	{
		private bool pProgressStatus;
		private int pAttemptCount;

		public bool ProgressStatus
		{
			get
			{
				return this.pProgressStatus;
			}
			internal set
			{
				this.pProgressStatus = value;
			}
		}

		public int AttemptCount
		{
			get
			{
				return this.pAttemptCount;
			}
			internal set
			{
				this.pAttemptCount = value;
			}
		}
	}

	/// <summary>
	/// The progress of an activity's current or last attempt. CompletionStatus means something
	/// only while ProgressStatus is true.
	/// </summary>
	public class AttemptProgress
	{
		private bool pProgressStatus;
		private bool pCompletionStatus;

		public bool ProgressStatus
		{
			get
			{
				return this.pProgressStatus;
			}
			internal set
			{
				this.pProgressStatus = value;
			}
		}

		public bool CompletionStatus
		{
			get
			{
				return this.pCompletionStatus;
			}
			internal set
			{
				this.pCompletionStatus = value;
			}
		}
	}

	/// <summary>
	/// The progress of an activity's objective. SatisfiedStatus means something only while
	/// ProgressStatus is true, and NormalizedMeasure only while MeasureStatus is.
	/// </summary>
	public class ObjectiveProgress
	{
		private bool pProgressStatus;
		private bool pSatisfiedStatus;
		private bool pMeasureStatus;
		private double pNormalizedMeasure;

		public bool ProgressStatus
		{
			get
			{
				return this.pProgressStatus;
			}
			internal set
			{
				this.pProgressStatus = value;
			}
		}

		public bool SatisfiedStatus
		{
			get
			{
				return this.pSatisfiedStatus;
			}
			internal set
			{
				this.pSatisfiedStatus = value;
			}
		}

		public bool MeasureStatus
		{
			get
			{
				return this.pMeasureStatus;
			}
			internal set
			{
				this.pMeasureStatus = value;
			}
		}

		public double NormalizedMeasure
		{
			get
			{
				return this.pNormalizedMeasure;
			}
			internal set
			{
				this.pNormalizedMeasure = value;
			}
		}
	}
}
