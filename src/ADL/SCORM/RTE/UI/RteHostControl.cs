using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace ADL.SCORM.RTE.UI
{
	/// <summary>
	/// The run-time environment as a control: it opens and closes a course, has the sequencer
	/// answer navigation, and delivers each SCO in a browser whose ObjectForScripting is the
	/// attempt's API object.
	/// </summary>
	public class RteHostControl : UserControl, ISCORMEnvironmentHost
	{
		private const string FramePageHead =
			"<html><head><script type=\"text/javascript\">\n" +
			"var API_1484_11 = {\n" +
			"\tInitialize: function (p) { return window.external.Initialize(String(p)); },\n" +
			"\tTerminate: function (p) { return window.external.Terminate(String(p)); },\n" +
			"\tGetValue: function (e) { return window.external.GetValue(String(e)); },\n" +
			"\tSetValue: function (e, v) { return window.external.SetValue(String(e), String(v)); },\n" +
			"\tCommit: function (p) { return window.external.Commit(String(p)); },\n" +
			"\tGetLastError: function () { return window.external.GetLastError(); },\n" +
			"\tGetErrorString: function (c) { return window.external.GetErrorString(String(c)); },\n" +
			"\tGetDiagnostic: function (c) { return window.external.GetDiagnostic(String(c)); }\n" +
			"};\n" +
			"</script></head>\n" +
			"<body style=\"margin:0;overflow:hidden\">";

		private WebBrowser pBrowser;
		private LocalizedString pLearnerName;
		private LongIdentifier pLearnerId;
		private Manifest pManifest;
		private CourseDataManager pCourseDataManager;
		private Sequencer pSequencer;
		private SequencingMessageCollection pSequencingLog = new SequencingMessageCollection();
		private ScormApi pApi;
		private RuntimeDataModel pAttemptData;

		public event EventHandler<CourseLoadingEventArgs> CourseLoadingBegun;
		public event EventHandler<CourseLoadingEventArgs> CourseLoadingComplete;
		public event EventHandler<CourseClosingEventArgs> CourseClosingComplete;
		public event EventHandler<ContentLoadingEventArgs> ContentLoadingComplete;
		public event EventHandler<SequencingSessionBegunEventArgs> SequencingSessionBegun;
		public event EventHandler<EventArgs> StatusTextChanged;
		public event EventHandler<ApiStateChangeEventArgs> ApiComSessionStateChanged;

		public RteHostControl()
		{
			this.pLearnerName = new LocalizedString(Environment.UserName);
			this.pLearnerId = LongIdentifier.CreateRandomLongIdentifier("JADL");

			this.pBrowser = new WebBrowser();
			this.pBrowser.Dock = DockStyle.Fill;
			this.pBrowser.StatusTextChanged += new EventHandler(this.pBrowser_StatusTextChanged);
			this.Controls.Add(this.pBrowser);
		}

		public LocalizedString LearnerName
		{
			get
			{
				return this.pLearnerName;
			}
			set
			{
				Assert.ArgumentIsNotNull(value, "LearnerName");
				this.pLearnerName = value;
			}
		}

		public LongIdentifier LearnerId
		{
			get
			{
				return this.pLearnerId;
			}
			set
			{
				Assert.ArgumentIsNotNull(value, "LearnerId");
				this.pLearnerId = value;
			}
		}

		public bool IsDomLoaded
		{
			get
			{
				return this.pManifest != null;
			}
		}

		public Activity CurrentActivity
		{
			get
			{
				return this.pSequencer == null ? null : this.pSequencer.CurrentActivity;
			}
		}

		/// <summary>
		/// Whether the current activity is the last leaf of the course.
		/// </summary>
		public bool AtCourseEnd
		{
			get
			{
				return this.pSequencer != null && this.pSequencer.AtCourseEnd;
			}
		}

		public Manifest Manifest
		{
			get
			{
				return this.pManifest;
			}
		}

		public CourseDataManager CourseDataManager
		{
			get
			{
				return this.pCourseDataManager;
			}
		}

		public IRuntimeDataModel AttemptRuntimeData
		{
			get
			{
				return this.pAttemptData;
			}
		}

		public SequencingMessageCollection SequencingLog
		{
			get
			{
				return this.pSequencingLog;
			}
		}

		public void OpenImsManifest()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = "Open Course";
				dialog.Filter = "Content package manifest (imsmanifest.xml)|imsmanifest.xml|All files (*.*)|*.*";
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					this.OpenImsManifest(dialog.FileName);
				}
			}
		}

		//********************************************************************************
		// Function: OpenImsManifest
		//
		// Purpose: 
		//	Closes any open course, loads the manifest at the path and starts sequencing,
		// raising CourseLoadingBegun, CourseLoadingComplete, SequencingSessionBegun and
		// ContentLoadingComplete in that order. A manifest that does not load is reported in
		// a message box, then CourseLoadingComplete (with IsDomLoaded false) and
		// CourseClosingComplete are raised.
		//********************************************************************************
		public void OpenImsManifest(string path)
		{
			if (this.IsDomLoaded)
			{
				this.CloseCourse();
			}

			this.Raise(this.CourseLoadingBegun, new CourseLoadingEventArgs());

			try
			{
				this.pManifest = new Manifest(path);
			}
			catch (Exception e)
			{
				MessageBox.Show(this, "The course could not be opened.\n\n" + e.Message, "Open Course", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Raise(this.CourseLoadingComplete, new CourseLoadingEventArgs());
				this.Raise(this.CourseClosingComplete, new CourseClosingEventArgs());
				return;
			}

			this.pCourseDataManager = new CourseDataManager();
			this.pSequencer = new Sequencer(this.pManifest.DefaultOrganization, this.pSequencingLog, new Action<Activity>(this.Deliver), new Action(this.EndAttempt));
			this.Raise(this.CourseLoadingComplete, new CourseLoadingEventArgs());

			this.pSequencer.Start();
			this.Raise(this.SequencingSessionBegun, new SequencingSessionBegunEventArgs(this.CurrentActivity));
			this.Raise(this.ContentLoadingComplete, new ContentLoadingEventArgs());
		}

		/// <summary>
		/// Asks whether to close the open course, and closes it on Yes.
		/// </summary>
		public void ShowCloseCourseDialog()
		{
			if (this.IsDomLoaded && MessageBox.Show(this, "Close the course?", "Close Course", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				this.CloseCourse();
			}
		}

		public void NextActivity()
		{
			this.Navigate(delegate { this.pSequencer.Continue(); });
		}

		public void PreviousActivity()
		{
			this.Navigate(delegate { this.pSequencer.Previous(); });
		}

		public void GoToActivity(string identifier)
		{
			this.Navigate(delegate { this.pSequencer.Choice(identifier); });
		}

		public bool CheckUIControlAvailability(RteUIControl control)
		{
			if (this.pSequencer == null)
			{
				return false;
			}

			switch (control)
			{
				case RteUIControl.ContinueSequencing:
					return this.pSequencer.IsContinueAllowed();
				case RteUIControl.PreviousActivity:
					return this.pSequencer.IsPreviousAllowed();
				default:
					return this.pSequencer.IsChoiceAllowed();
			}
		}

		/// <summary>
		/// Whether the control may be used for the activity with the identifier; only choice
		/// navigation has a target, the other controls are answered as without one.
		/// </summary>
		public bool CheckUIControlAvailability(RteUIControl control, string identifier)
		{
			if (control != RteUIControl.ChoiceActivityNavigation || this.pSequencer == null)
			{
				return this.CheckUIControlAvailability(control);
			}

			return this.pSequencer.IsChoiceAllowed(identifier);
		}

		private void Navigate(Action request)
		{
			if (this.pSequencer != null)
			{
				request();
				this.Raise(this.ContentLoadingComplete, new ContentLoadingEventArgs());
			}
		}

		private void CloseCourse()
		{
			this.pSequencer.ExitAll();
			this.pCourseDataManager.ExitAll();

			this.pManifest = null;
			this.pCourseDataManager = null;
			this.pSequencer = null;
			this.pApi = null;
			this.pAttemptData = null;
			this.pBrowser.ObjectForScripting = null;
			this.pBrowser.Navigate("about:blank");

			this.Raise(this.ApiComSessionStateChanged, new ApiStateChangeEventArgs(ApiSessionState.NotInitialized));
			this.Raise(this.CourseClosingComplete, new CourseClosingEventArgs());
		}

		/// <summary>
		/// Terminates the API session of the attempt under way if the SCO did not.
		/// </summary>
		private void EndAttempt()
		{
			if (this.pApi != null)
			{
				this.pApi.EndSession();
			}
		}

		//********************************************************************************
		// Function: Deliver
		//
		// Purpose: 
		//	Ends the attempt under way, starts a new attempt on the leaf with a new API
		// session, and navigates the browser to the frame page that defines API_1484_11
		// around the leaf's launch location.
		//********************************************************************************
		private void Deliver(Activity activity)
		{
			this.EndAttempt();

			this.pAttemptData = this.pCourseDataManager.BeginAttempt(activity, this.pLearnerId, this.pLearnerName);
			this.pApi = new ScormApi(this.pAttemptData, this.pCourseDataManager, activity);
			this.pApi.StateChanged += new EventHandler<ApiStateChangeEventArgs>(this.pApi_StateChanged);
			this.pBrowser.ObjectForScripting = this.pApi;
			this.Raise(this.ApiComSessionStateChanged, new ApiStateChangeEventArgs(ApiSessionState.NotInitialized));

			Item item = activity as Item;
			string location = item == null || item.LaunchLocation == null ? "about:blank" : item.LaunchLocation;
			string framePage = Path.Combine(Path.GetTempPath(), "rtehost-frame.html");
			File.WriteAllText(framePage, FramePageHead + "<iframe src=\"" + WebUtility.HtmlEncode(location) + "\" width=\"100%\" height=\"100%\" frameborder=\"0\"></iframe></body></html>");
			this.pBrowser.Navigate(new Uri(framePage));
		}

		private void pApi_StateChanged(object sender, ApiStateChangeEventArgs e)
		{
			this.Raise(this.ApiComSessionStateChanged, e);
		}

		private void pBrowser_StatusTextChanged(object sender, EventArgs e)
		{
			this.Raise(this.StatusTextChanged, e);
		}

		private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
		{
			if (handler != null)
			{
				handler(this, args);
			}
		}
	}
}
