/*
 * Checks how the host window reflects the runtime control. At start it checks the title, learner
 * fields and API state. On opening it checks the order of course events, the outline and the
 * navigation buttons. It also checks how leaving, reopening or opening a bad file returns the
 * window to its start state. Message boxes are answered through Host.AnswerNextDialog, whose
 * recorded titles show which box appeared.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ADL.SCORM.RTE;
using Xunit;

namespace rtehost.Tests
{
	public class HostFormTests
	{
		[Fact]
		public void StartShowsTitleLearnerAndApiState()
		{
			using (Host host = new Host())
			{
				Assert.Equal("ADL-SCORM Runtime Environment Host", host.Form.Text);
				Assert.Equal(host.Rte.LearnerName.NonLocalizedString, host.Item("mnsMain", "tstLearnerName").Text);
				// The label starts with JADL and matches RteHostControl.LearnerId, so the label
				// and the control agree.
				Assert.StartsWith("JADL", host.Item("statusStrip", "lblLearnerId").Text);
				Assert.Equal(host.Rte.LearnerId.ToString(), host.Item("statusStrip", "lblLearnerId").Text);
				Assert.Equal("NotInitialized", host.ApiState);
			}
		}

		[Fact]
		public void OpeningRaisesEventsInOrderAndClosingResetsTheForm()
		{
			using (Host host = new Host())
			{
				List<string> events = new List<string>();
				// Handlers are attached before opening so the list records the whole sequence:
				// loading begins, the course loads, a session starts on SCO1, then content
				// finishes loading.
				host.Rte.CourseLoadingBegun += delegate { events.Add("begun"); };
				host.Rte.CourseLoadingComplete += delegate { events.Add("loaded"); };
				host.Rte.SequencingSessionBegun += delegate(object s, SequencingSessionBegunEventArgs e) { events.Add("session " + e.Activity.Identifier); };
				host.Rte.ContentLoadingComplete += delegate { events.Add("content"); };
				host.Rte.CourseClosingComplete += delegate { events.Add("closed"); };

				host.Rte.OpenImsManifest(Host.CoursePath);

				Assert.Equal(new[] { "begun", "loaded", "session SCO1", "content" }, events);
				Assert.Equal("ADL-SCORM Runtime Environment Host - SCO 1", host.Form.Text);
				// While a course is open, the learner name box is disabled. On the first activity
				// Previous is off, while Continue and Leave Course are on.
				Assert.False(host.Item("mnsMain", "tstLearnerName").Enabled);
				Assert.True(host.Button("tsbContinue").Enabled);
				Assert.False(host.Button("tsbPrevious").Enabled);
				Assert.True(host.Button("tsbLeaveCourse").Enabled);

				// The outline mirrors the organization. Lesson 1 holds SCO 1 and SCO 2 and is
				// expanded, and the delivered SCO 1 node is selected.
				TreeNode root = host.Outline.Nodes[0];
				Assert.Equal("Test Course", root.Text);
				Assert.Equal(new[] { "Lesson 1", "SCO 3" }, new[] { root.Nodes[0].Text, root.Nodes[1].Text });
				Assert.Equal(new[] { "SCO 1", "SCO 2" }, new[] { root.Nodes[0].Nodes[0].Text, root.Nodes[0].Nodes[1].Text });
				Assert.True(root.Nodes[0].IsExpanded);
				Assert.Same(root.Nodes[0].Nodes[0], host.Outline.SelectedNode);

				// Answering No to the Close Course box keeps the course loaded. Answering Yes
				// closes it, raises CourseClosingComplete last, and resets the title, outline,
				// buttons, name box and API state.
				host.AnswerNextDialog(DialogResult.No);
				host.Button("tsbLeaveCourse").PerformClick();
				Assert.True(host.Rte.IsDomLoaded);

				host.AnswerNextDialog(DialogResult.Yes);
				host.Button("tsbLeaveCourse").PerformClick();

				Assert.Equal(new[] { "Close Course", "Close Course" }, host.DialogTitles);
				Assert.Equal("closed", events[events.Count - 1]);
				Assert.Equal("ADL-SCORM Runtime Environment Host", host.Form.Text);
				Assert.Empty(host.Outline.Nodes);
				Assert.False(host.Button("tsbContinue").Enabled || host.Button("tsbPrevious").Enabled || host.Button("tsbLeaveCourse").Enabled);
				Assert.True(host.Item("mnsMain", "tstLearnerName").Enabled);
				Assert.Equal("NotInitialized", host.ApiState);
			}
		}

		[Fact]
		public void OpeningAnotherCourseClosesTheFirst()
		{
			using (Host host = new Host())
			{
				host.Rte.OpenImsManifest(Host.CoursePath);
				host.Rte.NextActivity();
				// The counter is hooked after the first open, so only the close caused by the
				// second open is counted.
				int closed = 0;
				host.Rte.CourseClosingComplete += delegate { closed++; };

				host.Rte.OpenImsManifest(Host.CoursePath);

				Assert.Equal(1, closed);
				Assert.Equal("SCO1", host.Current);
				Assert.Single(host.Outline.Nodes);
				// The exit from the first course is the second-last log entry because starting the
				// reopened course logs after it.
				Assert.Equal("Exit all: the course is closed.", host.Rte.SequencingLog[host.Rte.SequencingLog.Count - 2].Text);
			}
		}

		[Fact]
		public void AFileThatIsNoManifestOpensNoCourse()
		{
			// A temp file of plain text makes the open fail. The Open Course box is answered OK,
			// and the window stays in its no-course state.
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "not a manifest");

			using (Host host = new Host())
			{
				host.AnswerNextDialog(DialogResult.OK);
				host.Rte.OpenImsManifest(path);

				Assert.Equal(new[] { "Open Course" }, host.DialogTitles);
				Assert.False(host.Rte.IsDomLoaded);
				Assert.Empty(host.Outline.Nodes);
				Assert.True(host.Item("mnsMain", "tstLearnerName").Enabled);
				Assert.False(host.Button("tsbLeaveCourse").Enabled);
			}
		}

		[Fact]
		public void OutlineButtonHidesAndShowsTheOutline()
		{
			using (Host host = new Host())
			{
				SplitContainer split = (SplitContainer)host.Find("splMain");

				// Each click toggles Panel1Collapsed and switches the button text between Show and
				// Hide.
				host.Button("tsbCourseOutline").PerformClick();
				Assert.True(split.Panel1Collapsed);
				Assert.Equal("Show Course Outline", host.Button("tsbCourseOutline").Text);

				host.Button("tsbCourseOutline").PerformClick();
				Assert.False(split.Panel1Collapsed);
				Assert.Equal("Hide Course Outline", host.Button("tsbCourseOutline").Text);
			}
		}
	}
}
