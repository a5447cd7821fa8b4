/*
 * Drives the API object that the browser exposes to content through whole sessions on the test
 * course. It checks the API state shown in the status bar, values committed to the course data,
 * and the error codes for calls made out of session or with bad elements. It also checks entry on
 * resumed attempts and that preferences and learner details carry into a new attempt. The last
 * test covers the parsing rules of LongIdentifier and LocalizedString. Each session test builds
 * its own Host, and opening the course delivers SCO1.
 */
using System;
using System.Windows.Forms;
using ADL.SCORM;
using ADL.SCORM.RTE;
using Xunit;

namespace rtehost.Tests
{
	public class ApiTests
	{
		[Fact]
		public void ANormalSessionStoresItsDataAndFollowsTheApiState()
		{
			using (Host host = new Host())
			{
				// The name is set before the course opens. The learner id label changes with it,
				// so the id is read only after the name is set.
				host.Item("mnsMain", "tstLearnerName").Text = "Pat";
				string learnerId = host.Item("statusStrip", "lblLearnerId").Text;
				host.Rte.OpenImsManifest(Host.CoursePath);
				ScormApi api = host.Api;
				Activity sco1 = host.Rte.CurrentActivity;

				Assert.Equal("true", api.Initialize(""));
				Assert.Equal("Running", host.ApiState);
				Assert.Equal("Pat", new LocalizedString(api.GetValue("cmi.learner_name")).NonLocalizedString);
				Assert.Equal(learnerId, api.GetValue("cmi.learner_id"));
				Assert.Equal("true", api.SetValue("cmi.completion_status", "completed"));
				Assert.Equal("true", api.SetValue("cmi.score.scaled", "0.8"));
				// Before Commit the course data manager holds no runtime data for SCO1, so
				// SetValue alone stores nothing there.
				Assert.Null(CourseDataManager.GetRuntimeData(host.Rte.CourseDataManager, sco1));

				Assert.Equal("true", api.Commit(""));
				// After Commit, the course data viewer opened from the Tools menu shows the
				// committed values in its grid.
				host.Tools("mnuData");
				Form viewer = host.Owned<ADL.SCORM.RTE.UI.CourseDataViewer>();
				RuntimeDataModel committed = (RuntimeDataModel)Shown(viewer, "prtData");
				Assert.Equal("completed", committed.CompletionStatus);
				Assert.Equal("0.8", committed.ScoreScaled);

				ComboBox activities = (ComboBox)viewer.Controls.Find("cmbActivities", true)[0];
				// The cluster shows a control mode grid but no delivery grid. SCO1 has no
				// sequencing element, so its sequencing and control mode grids show nothing.
				activities.SelectedItem = "ORG";
				activities.SelectedItem = "CLUSTER";
				Assert.NotNull(Shown(viewer, "prtControlMode"));
				Assert.Null(Shown(viewer, "prtDelivery"));
				activities.SelectedItem = "SCO1";
				Assert.Null(Shown(viewer, "prtSequencing"));
				Assert.Null(Shown(viewer, "prtControlMode"));

				Assert.Equal("true", api.Terminate(""));
				Assert.Equal("Terminated", host.ApiState);
				// After Terminate, SCO1's activity state is no longer active and the last error is
				// back to 0.
				Assert.False(CourseDataManager.GetActivityStateData(host.Rte.CourseDataManager, sco1).IsActive);
				Assert.Equal("0", api.GetLastError());
			}
		}

		[Fact]
		public void CallsOutOfTheSessionAndBadElementsSetTheirErrorCodes()
		{
			using (Host host = new Host())
			{
				host.Rte.OpenImsManifest(Host.CoursePath);
				ScormApi api = host.Api;

				// Out of session, GetValue answers an empty string and records an error instead of
				// failing. Each kind of call has its own code before Initialize and another after
				// Terminate.
				Assert.Equal("", api.GetValue("cmi.location"));
				Assert.Equal("122", api.GetLastError());
				Expect(api, "132", api.SetValue("cmi.location", "a"));
				Expect(api, "142", api.Commit(""));
				Expect(api, "112", api.Terminate(""));
				// Initialize with a non-empty argument is refused with its own code.
				Expect(api, "201", api.Initialize("x"));

				Assert.Equal("true", api.Initialize(""));
				Expect(api, "103", api.Initialize(""));
				// Inside the session, each bad call answers false and leaves the session running.
				// The cases are "done", which is outside the completion vocabulary; "1 hour",
				// which is not a duration; 2, which is outside the scaled score range; learner_id,
				// which the host sets; and an unknown element.
				Expect(api, "406", api.SetValue("cmi.completion_status", "done"));
				Expect(api, "406", api.SetValue("cmi.session_time", "1 hour"));
				Expect(api, "407", api.SetValue("cmi.score.scaled", "2"));
				Expect(api, "404", api.SetValue("cmi.learner_id", "x"));
				Expect(api, "401", api.SetValue("cmi.nothing", "x"));
				// cmi.exit can be written but not read, while cmi.location can be read but has no
				// value yet. Each gives a different code, and GetDiagnostic names the element.
				Assert.Equal("", api.GetValue("cmi.exit"));
				Assert.Equal("405", api.GetLastError());
				Assert.Equal("", api.GetValue("cmi.nothing"));
				Assert.Equal("401", api.GetLastError());
				Assert.Equal("", api.GetValue("cmi.location"));
				Assert.Equal("403", api.GetLastError());
				Assert.Contains("cmi.location", api.GetDiagnostic(""));
				// A duration such as PT1H2M3.5S is accepted where "1 hour" was not.
				Assert.Equal("true", api.SetValue("cmi.session_time", "PT1H2M3.5S"));

				Assert.Equal("true", api.Terminate(""));
				Expect(api, "104", api.Initialize(""));
				Assert.Equal("", api.GetValue("cmi.mode"));
				Assert.Equal("123", api.GetLastError());
				Expect(api, "133", api.SetValue("cmi.location", "a"));
				Expect(api, "143", api.Commit(""));
				Expect(api, "113", api.Terminate(""));

				// Every code produced above, plus 0 and 101, must have a non-empty error string
				// and diagnostic. An unknown code such as 999 gets an empty string.
				foreach (string code in new[] { "0", "101", "103", "104", "112", "113", "122", "123", "132", "133", "142", "143", "201", "401", "403", "404", "405", "406", "407" })
				{
					Assert.NotEqual("", api.GetErrorString(code));
					Assert.NotEqual("", api.GetDiagnostic(code));
				}

				Assert.Equal("", api.GetErrorString("999"));
			}
		}

		[Fact]
		public void EntryIsAbInitioFirstAndResumeAfterSuspend()
		{
			using (Host host = new Host())
			{
				host.Rte.OpenImsManifest(Host.CoursePath);
				host.Api.Initialize("");
				// The first attempt starts ab-initio. Exiting with suspend makes the next attempt
				// on SCO1 resume with cmi.location kept, and the attempt after a normal exit
				// reports an empty entry.
				Assert.Equal("ab-initio", host.Api.GetValue("cmi.entry"));
				host.Api.SetValue("cmi.location", "page 3");
				host.Api.SetValue("cmi.exit", "suspend");
				host.Api.Terminate("");

				host.Rte.GoToActivity("SCO1");
				host.Api.Initialize("");
				Assert.Equal("resume", host.Api.GetValue("cmi.entry"));
				Assert.Equal("page 3", host.Api.GetValue("cmi.location"));
				host.Api.Terminate("");

				host.Rte.GoToActivity("SCO1");
				host.Api.Initialize("");
				Assert.Equal("", host.Api.GetValue("cmi.entry"));
			}
		}

		[Fact]
		public void PreferencesAndNewLearnerDetailsReachTheNextAttempt()
		{
			using (Host host = new Host())
			{
				ToolStripItem label = host.Item("statusStrip", "lblLearnerId");
				string firstId = label.Text;
				host.Item("mnsMain", "tstLearnerName").Text = "Kim";
				Assert.NotEqual(firstId, label.Text);
				Assert.StartsWith("JADL", label.Text);
				Assert.Equal(label.Text, host.Rte.LearnerId.ToString());

				// The preference is set before the course opens so the new attempt starts from it.
				// It is put back in finally so other tests keep the empty language.
				LearnerPreferences.Default.Language = "fr-CA";
				try
				{
					host.Rte.OpenImsManifest(Host.CoursePath);
					host.Api.Initialize("");
					Assert.Equal("fr-CA", host.Api.GetValue("cmi.learner_preference.language"));
					Assert.Equal("Kim", host.Rte.LearnerName.NonLocalizedString);
				}
				finally
				{
					LearnerPreferences.Default.Language = "";
				}
			}
		}

		[Fact]
		public void LongIdentifierAndLocalizedStringRules()
		{
			Assert.Equal("urn:a:b", LongIdentifier.Parse("urn:a:b").ToString());
			Assert.Throws<FormatException>(() => LongIdentifier.Parse(null));
			Assert.Throws<FormatException>(() => LongIdentifier.Parse(""));
			Assert.Throws<FormatException>(() => LongIdentifier.Parse("a b"));
			Assert.Throws<FormatException>(() => LongIdentifier.Parse(new string('a', 4001)));
			// 4000 characters is the longest accepted identifier. One more character, an empty or
			// null value, or a space each throws FormatException.
			LongIdentifier.Parse(new string('a', 4000));

			// A {lang=...} prefix is stripped from NonLocalizedString, even when the language is
			// empty, but is kept by ToString.
			LocalizedString tagged = new LocalizedString("{lang=en}Pat Smith");
			Assert.Equal("Pat Smith", tagged.NonLocalizedString);
			Assert.Equal("{lang=en}Pat Smith", tagged.ToString());
			Assert.Equal("{lang=}x", new LocalizedString("{lang=}x").NonLocalizedString);
			Assert.Equal("Pat", new LocalizedString("Pat").NonLocalizedString);
		}

		private static object Shown(Form viewer, string grid)
		{
			return ((PropertyGrid)viewer.Controls.Find(grid, true)[0]).SelectedObject;
		}

		private static void Expect(ScormApi api, string errorCode, string result)
		{
			Assert.Equal("false", result);
			Assert.Equal(errorCode, api.GetLastError());
		}
	}
}
