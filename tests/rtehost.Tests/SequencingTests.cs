/*
 * Drives navigation on the test course through the toolbar buttons, outline choices and direct
 * calls on the runtime control. It checks the current activity, the button states and the last
 * line of the sequencing log. Course copies written by Host.CourseWithControlMode replace the
 * organization's control mode to test the flow, forward-only and choice rules. The last test
 * follows tracking data through two completed SCO attempts and their rollup into the cluster.
 */
using ADL.SCORM;
using ADL.SCORM.RTE;
using Xunit;

namespace rtehost.Tests
{
	public class SequencingTests
	{
		[Fact]
		public void ContinuePreviousChoiceAndCourseEnd()
		{
			using (Host host = new Host())
			{
				host.Rte.OpenImsManifest(Host.CoursePath);

				host.Button("tsbContinue").PerformClick();
				Assert.Equal("SCO2", host.Current);
				Assert.True(host.Button("tsbPrevious").Enabled);
				host.Button("tsbContinue").PerformClick();
				Assert.Equal("SCO3", host.Current);
				host.Button("tsbPrevious").PerformClick();
				Assert.Equal("SCO2", host.Current);

				// Choosing SCO3 from SCO2 delivers it. Choosing CLUSTER, which has children,
				// leaves SCO3 current.
				host.Choose("SCO3");
				Assert.Equal("ADL-SCORM Runtime Environment Host - SCO 3", host.Form.Text);
				host.Choose("CLUSTER");
				Assert.Equal("SCO3", host.Current);

				// At the last activity, sequencing reports Continue as unavailable and AtCourseEnd
				// is true, yet the button stays enabled. Clicking it logs the end of the course,
				// terminates the open API session, and leaves SCO3 current but inactive.
				Assert.False(host.Rte.CheckUIControlAvailability(RteUIControl.ContinueSequencing));
				Assert.True(host.Rte.AtCourseEnd);
				Assert.True(host.Button("tsbContinue").Enabled);
				host.Button("tsbContinue").PerformClick();

				Assert.Equal("Continue: end of course.", host.LastMessage);
				Assert.Equal("SCO3", host.Current);
				Assert.Equal("Terminated", host.ApiState);
				Assert.False(CourseDataManager.GetActivityStateData(host.Rte.CourseDataManager, host.Rte.CurrentActivity).IsActive);
				// Log lines name the request and then what was delivered, by title and identifier.
				Assert.Equal(new[] { "Start: delivered 'SCO 1' (SCO1).", "Continue: delivered 'SCO 2' (SCO2)." },
					new[] { host.Rte.SequencingLog[0].Text, host.Rte.SequencingLog[1].Text });
			}
		}

		[Fact]
		public void FlowDisabledDeliversNothingUntilTheLearnerChooses()
		{
			using (Host host = new Host())
			{
				// With flow off, no activity is delivered on start, so Current is null while the
				// data viewer is already open.
				host.Tools("mnuData");
				host.Rte.OpenImsManifest(Host.CourseWithControlMode("<imsss:controlMode flow=\"false\"/>"));

				Assert.Null(host.Current);
				Assert.Equal("Start: nothing delivered, flow is disabled in 'Test Course'; the learner chooses.", host.LastMessage);
				Assert.False(host.Button("tsbContinue").Enabled || host.Button("tsbPrevious").Enabled);
				Assert.True(host.Button("tsbLeaveCourse").Enabled);

				// A choice still works with flow off. Previous stays disabled, and a Previous
				// request is refused with a log line naming the organization.
				host.Choose("SCO3");
				Assert.Equal("SCO3", host.Current);
				Assert.False(host.Button("tsbPrevious").Enabled);

				host.Rte.PreviousActivity();
				Assert.Equal("SCO3", host.Current);
				Assert.Equal("Previous: not allowed, flow is disabled in 'Test Course'.", host.LastMessage);
			}
		}

		[Fact]
		public void ForwardOnlyRefusesPrevious()
		{
			using (Host host = new Host())
			{
				// flow="true" is given again because the whole controlMode tag is replaced, and
				// flow comes out false when absent.
				host.Rte.OpenImsManifest(Host.CourseWithControlMode("<imsss:controlMode flow=\"true\" forwardOnly=\"true\"/>"));
				host.Rte.NextActivity();
				host.Rte.NextActivity();
				Assert.Equal("SCO3", host.Current);
				Assert.False(host.Button("tsbPrevious").Enabled);

				host.Rte.PreviousActivity();
				Assert.Equal("SCO3", host.Current);
				Assert.Equal("Previous: not allowed, 'Test Course' is forward only.", host.LastMessage);
			}
		}

		[Fact]
		public void ChoiceDisabledRefusesTheOutline()
		{
			using (Host host = new Host())
			{
				host.Rte.OpenImsManifest(Host.CourseWithControlMode("<imsss:controlMode choice=\"false\" flow=\"true\"/>"));

				// With choice off, an outline choice changes nothing and GoToActivity is refused
				// with a logged reason. Unlike the default course, Continue is disabled after two
				// Continues.
				host.Choose("SCO3");
				Assert.Equal("SCO1", host.Current);

				host.Rte.GoToActivity("SCO3");
				Assert.Equal("SCO1", host.Current);
				Assert.Equal("Choice 'SCO3': not allowed, choice is disabled in 'Test Course'.", host.LastMessage);

				host.Rte.NextActivity();
				host.Rte.NextActivity();
				Assert.False(host.Button("tsbContinue").Enabled);
			}
		}

		[Fact]
		public void EndedAttemptsFillTheTrackingDataAndRollUp()
		{
			using (Host host = new Host())
			{
				host.Rte.OpenImsManifest(Host.CoursePath);
				// SCO1's ended attempt with score 0.8 fills its completion and objective data and
				// counts one attempt. The cluster stays active and incomplete while SCO2 is still
				// ahead.
				CompleteAndPass(host, "0.8");
				host.Rte.NextActivity();

				CourseDataManager data = host.Rte.CourseDataManager;
				Activity sco1 = host.Rte.Manifest.GetDecendantActivityByID("SCO1");
				Activity cluster = sco1.Parent;
				Assert.True(CourseDataManager.GetAttemptProgressData(data, sco1).CompletionStatus);
				ObjectiveProgress objective = CourseDataManager.GetObjectivesForActivity(data, sco1)[0];
				Assert.True(objective.ProgressStatus && objective.SatisfiedStatus && objective.MeasureStatus);
				Assert.Equal(0.8, objective.NormalizedMeasure);
				Assert.Equal(1, CourseDataManager.GetActivityProgressData(data, sco1).AttemptCount);
				Assert.False(CourseDataManager.GetAttemptProgressData(data, cluster).CompletionStatus);
				Assert.True(CourseDataManager.GetActivityStateData(data, cluster).IsActive);

				// Completing SCO2 rolls up into the cluster: it becomes complete, its objective is
				// satisfied and it is no longer active. The organization stays incomplete with
				// SCO3 not yet completed.
				CompleteAndPass(host, "0.5");
				host.Rte.NextActivity();

				Assert.True(CourseDataManager.GetAttemptProgressData(data, cluster).CompletionStatus);
				Assert.True(CourseDataManager.GetObjectivesForActivity(data, cluster)[0].SatisfiedStatus);
				Assert.False(CourseDataManager.GetActivityStateData(data, cluster).IsActive);
				Assert.False(CourseDataManager.GetAttemptProgressData(data, cluster.Parent).CompletionStatus);

				// Going back to SCO1 starts a second attempt on both SCO1 and its cluster.
				host.Rte.GoToActivity("SCO1");
				Assert.Equal(2, CourseDataManager.GetActivityProgressData(data, sco1).AttemptCount);
				Assert.Equal(2, CourseDataManager.GetActivityProgressData(data, cluster).AttemptCount);
			}
		}

		private static void CompleteAndPass(Host host, string score)
		{
			host.Api.Initialize("");
			host.Api.SetValue("cmi.completion_status", "completed");
			host.Api.SetValue("cmi.success_status", "passed");
			host.Api.SetValue("cmi.score.scaled", score);
			host.Api.Terminate("");
		}
	}
}
