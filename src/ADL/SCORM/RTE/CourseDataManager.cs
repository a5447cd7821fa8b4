using System.Collections.Generic;
using System.Globalization;

namespace ADL.SCORM.RTE
{
	/// <summary>
	/// The tracking data of one open course: for each activity the stored run-time data, the
	/// activity state, the activity and attempt progress and the primary objective.
	/// </summary>
	public class CourseDataManager
	{
		private class Record
		{
			public RuntimeDataModel Data;
			public ActivityState State = new ActivityState();
			public ActivityProgress ActivityProgress = new ActivityProgress();
			public AttemptProgress AttemptProgress = new AttemptProgress();
			public ObjectiveProgress Objective = new ObjectiveProgress();
		}

		private Dictionary<Activity, Record> pRecords = new Dictionary<Activity, Record>();

		/// <summary>
		/// The data last committed for the activity, or null.
		/// </summary>
		public static IRuntimeDataModel GetRuntimeData(CourseDataManager manager, Activity activity)
		{
			return manager.Get(activity).Data;
		}

		public static ActivityState GetActivityStateData(CourseDataManager manager, Activity activity)
		{
			return manager.Get(activity).State;
		}

		public static ActivityProgress GetActivityProgressData(CourseDataManager manager, Activity activity)
		{
			return manager.Get(activity).ActivityProgress;
		}

		public static AttemptProgress GetAttemptProgressData(CourseDataManager manager, Activity activity)
		{
			return manager.Get(activity).AttemptProgress;
		}

		public static ObjectiveProgress[] GetObjectivesForActivity(CourseDataManager manager, Activity activity)
		{
			return new ObjectiveProgress[] { manager.Get(activity).Objective };
		}

		//********************************************************************************
		// Function: BeginAttempt
		//
		// Purpose: 
		//	Ends the attempts on the active activities that are not the leaf or its
		// ancestors, starts a new attempt on the leaf and on each ancestor that is not active
		// yet, and answers the run-time data of the leaf's new attempt.
		//********************************************************************************
		internal RuntimeDataModel BeginAttempt(Activity leaf, LongIdentifier learnerId, LocalizedString learnerName)
		{
			List<Activity> path = new List<Activity>();
			for (Activity activity = leaf; activity != null; activity = activity.Parent)
			{
				path.Add(activity);
			}

			foreach (KeyValuePair<Activity, Record> pair in this.pRecords)
			{
				if (!path.Contains(pair.Key))
				{
					pair.Value.State.IsActive = false;
				}
			}

			foreach (Activity activity in path)
			{
				Record record = this.Get(activity);
				if (!record.State.IsActive)
				{
					record.State.IsActive = true;
					record.ActivityProgress.ProgressStatus = true;
					record.ActivityProgress.AttemptCount++;
					record.AttemptProgress.ProgressStatus = false;
					record.AttemptProgress.CompletionStatus = false;
				}
			}

			Record leafRecord = this.Get(leaf);
			bool resume = leafRecord.State.IsSuspended;
			leafRecord.State.IsSuspended = false;

			string entry = leafRecord.ActivityProgress.AttemptCount == 1 ? "ab-initio" : resume ? "resume" : string.Empty;
			return new RuntimeDataModel(learnerId, learnerName, entry, resume ? leafRecord.Data : null);
		}

		internal void Store(Activity activity, RuntimeDataModel data)
		{
			this.Get(activity).Data = data.Copy();
		}

		//********************************************************************************
		// Function: EndAttempt
		//
		// Purpose: 
		//	Stores the attempt's data and copies its completion status into the attempt
		// progress, its success status and scaled score into the objective, then rolls up:
		// a cluster is completed, or satisfied, when all its children are.
		//********************************************************************************
		internal void EndAttempt(Activity activity, RuntimeDataModel data)
		{
			this.Store(activity, data);

			Record record = this.Get(activity);
			record.State.IsActive = false;
			record.State.IsSuspended = data.Exit == "suspend";

			string completion = data.CompletionStatus;
			record.AttemptProgress.ProgressStatus = completion == "completed" || completion == "incomplete";
			record.AttemptProgress.CompletionStatus = completion == "completed";

			string success = data.SuccessStatus;
			record.Objective.ProgressStatus = success == "passed" || success == "failed";
			record.Objective.SatisfiedStatus = success == "passed";

			record.Objective.MeasureStatus = data.ScoreScaled != null;
			if (record.Objective.MeasureStatus)
			{
				record.Objective.NormalizedMeasure = double.Parse(data.ScoreScaled, CultureInfo.InvariantCulture);
			}

			for (Activity cluster = activity.Parent; cluster != null; cluster = cluster.Parent)
			{
				this.RollUp(cluster);
			}
		}

		internal void ExitAll()
		{
			foreach (Record record in this.pRecords.Values)
			{
				record.State.IsActive = false;
			}
		}

		private void RollUp(Activity cluster)
		{
			Record record = this.Get(cluster);
			bool attempted = false;
			bool completed = true;
			bool assessed = false;
			bool satisfied = true;

			foreach (Activity child in cluster.Children)
			{
				Record childRecord = this.Get(child);
				attempted |= childRecord.AttemptProgress.ProgressStatus;
				completed &= childRecord.AttemptProgress.ProgressStatus && childRecord.AttemptProgress.CompletionStatus;
				assessed |= childRecord.Objective.ProgressStatus;
				satisfied &= childRecord.Objective.ProgressStatus && childRecord.Objective.SatisfiedStatus;
			}

			record.AttemptProgress.ProgressStatus = attempted;
			record.AttemptProgress.CompletionStatus = completed;
			record.Objective.ProgressStatus = assessed;
			record.Objective.SatisfiedStatus = satisfied;
		}

		private Record Get(Activity activity)
		{
			Record record;
			if (!this.pRecords.TryGetValue(activity, out record))
			{
				record = new Record();
				this.pRecords.Add(activity, record);
			}

			return record;
		}
	}
}
