using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ADL.SCORM;
using ADL.SCORM.RTE;
using ADL.SCORM.RTE.UI;

namespace rtehost
{
	/// <summary>
	/// Main window of the host. It places the RTE host control and its activity outline side by
	/// side and keeps the title, navigation buttons, learner fields and API state label in step
	/// with events raised by the RTE.
	/// </summary>
	public sealed class HostForm : System.Windows.Forms.Form
	{
		private const string FormTitle = "ADL-SCORM Runtime Environment Host";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer splMain;
		private ADL.SCORM.RTE.UI.RteHostControl rteHost;
		private System.Windows.Forms.ToolStrip tlsMain;
		private System.Windows.Forms.ToolStripButton tsbCourseOutline;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbLeaveCourse;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton tsbContinue;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton tsbPrevious;
		private System.Windows.Forms.MenuStrip mnsMain;
		private System.Windows.Forms.ToolStripMenuItem mnuFile;
		private System.Windows.Forms.ToolStripMenuItem mnuTools;
		private System.Windows.Forms.ToolStripMenuItem mnuAbout;
		private System.Windows.Forms.ToolStripMenuItem mnuOpenCourse;
		private System.Windows.Forms.ToolStripMenuItem mnuApiLog;
		private System.Windows.Forms.ToolStripMenuItem mnuSequencerLog;
		private System.Windows.Forms.ToolStripMenuItem mnuPreferences;
		private System.Windows.Forms.ToolStripSeparator toolStripSeperator5;
		private System.Windows.Forms.ToolStripMenuItem mnuExit;
		private System.Windows.Forms.ToolStripMenuItem mnuClose;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem mnuData;
		private System.Windows.Forms.ToolStripTextBox tstLearnerName;
		private ADL.SCORM.RTE.UI.ActivityTreeView tvwOutline;
		private System.Windows.Forms.ToolStripStatusLabel lblId;
		private System.Windows.Forms.ToolStripStatusLabel lblLearnerId;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripContainer tscMain;
		private bool pProcessingChoice = false;
		private ApiLog pApiLog;
		private CourseDataViewer pCourseDataViewer;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripStatusLabel lblApiComStateText;
		private System.Windows.Forms.ToolStripStatusLabel lblApiComState;

		protected override void Dispose(bool disposing)
		{
			// Only designer-created components are disposed here. Child controls are disposed
			// through the base form.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.lblId = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblLearnerId = new System.Windows.Forms.ToolStripStatusLabel();
			this.tscMain = new System.Windows.Forms.ToolStripContainer();
			this.splMain = new System.Windows.Forms.SplitContainer();
			this.tlsMain = new System.Windows.Forms.ToolStrip();
			this.tsbCourseOutline = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbLeaveCourse = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbContinue = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbPrevious = new System.Windows.Forms.ToolStripButton();
			this.mnsMain = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOpenCourse = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuApiLog = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSequencerLog = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuData = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeperator5 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuPreferences = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.tstLearnerName = new System.Windows.Forms.ToolStripTextBox();
			this.lblApiComStateText = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblApiComState = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusStrip.SuspendLayout();
			this.tscMain.ContentPanel.SuspendLayout();
			this.tscMain.TopToolStripPanel.SuspendLayout();
			this.tscMain.SuspendLayout();
			this.splMain.SuspendLayout();
			this.tlsMain.SuspendLayout();
			this.mnsMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 23);
			// 
			// statusStrip
			// 
			this.statusStrip.AllowMerge = false;
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblId,
            this.lblLearnerId,
            this.toolStripSeparator6,
            this.lblApiComStateText,
            this.lblApiComState});
			this.statusStrip.Location = new System.Drawing.Point(0, 666);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 18, 0);
			this.statusStrip.ShowItemToolTips = true;
			this.statusStrip.Size = new System.Drawing.Size(1095, 23);
			this.statusStrip.TabIndex = 1;
			// 
			// lblId
			// 
			this.lblId.Name = "lblId";
			this.lblId.Size = new System.Drawing.Size(67, 18);
			this.lblId.Text = "Learner Id:";
			// 
			// lblLearnerId
			// 
			this.lblLearnerId.AutoSize = false;
			this.lblLearnerId.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.lblLearnerId.Name = "lblLearnerId";
			this.lblLearnerId.Size = new System.Drawing.Size(200, 18);
			this.lblLearnerId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tscMain
			// 
			// 
			// tscMain.ContentPanel
			// 
			this.tscMain.BottomToolStripPanelVisible = false;
			this.tscMain.ContentPanel.Controls.Add(this.splMain);
			this.tscMain.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
			this.tscMain.ContentPanel.Size = new System.Drawing.Size(1095, 616);
			this.tscMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tscMain.LeftToolStripPanelVisible = false;
			this.tscMain.Location = new System.Drawing.Point(0, 0);
			this.tscMain.Margin = new System.Windows.Forms.Padding(4);
			this.tscMain.Name = "tscMain";
			this.tscMain.RightToolStripPanelVisible = false;
			this.tscMain.Size = new System.Drawing.Size(1095, 666);
			this.tscMain.TabIndex = 2;
			this.tscMain.TopToolStripPanel.Controls.Add(this.tlsMain);
			// 
			// splMain
			// 
			this.splMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splMain.Location = new System.Drawing.Point(0, 0);
			this.splMain.Margin = new System.Windows.Forms.Padding(4);
			this.splMain.Name = "splMain";
			this.splMain.Size = new System.Drawing.Size(1095, 616);
			this.splMain.SplitterDistance = 246;
			this.splMain.SplitterWidth = 5;
			this.splMain.TabIndex = 0;
			// 
			// tlsMain
			// 
			this.tlsMain.Dock = System.Windows.Forms.DockStyle.None;
			this.tlsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCourseOutline,
            this.toolStripSeparator1,
            this.tsbLeaveCourse,
            this.toolStripSeparator2,
            this.tsbContinue,
            this.toolStripSeparator3,
            this.tsbPrevious});
			this.tlsMain.Location = new System.Drawing.Point(0, 0);
			this.tlsMain.Name = "tlsMain";
			this.tlsMain.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this.tlsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tlsMain.Size = new System.Drawing.Size(1095, 25);
			this.tlsMain.Stretch = true;
			this.tlsMain.TabIndex = 4;
			// 
			// tsbCourseOutline
			// 
			this.tsbCourseOutline.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbCourseOutline.Name = "tsbCourseOutline";
			this.tsbCourseOutline.Size = new System.Drawing.Size(119, 22);
			this.tsbCourseOutline.Text = "Hide Course Outline";
			this.tsbCourseOutline.Click += new System.EventHandler(this.tsbCourseOutline_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator1.Visible = false;
			// 
			// tsbLeaveCourse
			// 
			this.tsbLeaveCourse.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsbLeaveCourse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbLeaveCourse.Enabled = false;
			this.tsbLeaveCourse.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbLeaveCourse.Name = "tsbLeaveCourse";
			this.tsbLeaveCourse.Size = new System.Drawing.Size(80, 22);
			this.tsbLeaveCourse.Text = "Close Course";
			this.tsbLeaveCourse.Click += new System.EventHandler(this.tsbLeaveCourse_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbContinue
			// 
			this.tsbContinue.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsbContinue.Enabled = false;
			this.tsbContinue.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbContinue.Name = "tsbContinue";
			this.tsbContinue.Size = new System.Drawing.Size(81, 22);
			this.tsbContinue.Text = "Next Activity";
			this.tsbContinue.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.tsbContinue.Click += new System.EventHandler(this.tsbContinue_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbPrevious
			// 
			this.tsbPrevious.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsbPrevious.Enabled = false;
			this.tsbPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbPrevious.Name = "tsbPrevious";
			this.tsbPrevious.Size = new System.Drawing.Size(100, 22);
			this.tsbPrevious.Text = "Previous Activity";
			this.tsbPrevious.Click += new System.EventHandler(this.tsbPrevious_Click);
			// 
			// mnsMain
			// 
			this.mnsMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.mnsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuTools,
            this.mnuAbout,
            this.tstLearnerName});
			this.mnsMain.Location = new System.Drawing.Point(0, 0);
			this.mnsMain.Name = "mnsMain";
			this.mnsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.mnsMain.Size = new System.Drawing.Size(1095, 25);
			this.mnsMain.TabIndex = 5;
			// 
			// mnuFile
			// 
			this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpenCourse,
            this.mnuClose,
            this.toolStripSeparator4,
            this.mnuExit});
			this.mnuFile.Name = "mnuFile";
			this.mnuFile.Size = new System.Drawing.Size(36, 21);
			this.mnuFile.Text = "File";
			// 
			// mnuOpenCourse
			// 
			this.mnuOpenCourse.Name = "mnuOpenCourse";
			this.mnuOpenCourse.Size = new System.Drawing.Size(157, 22);
			this.mnuOpenCourse.Text = "Open Course";
			this.mnuOpenCourse.Click += new System.EventHandler(this.mnuOpenCourse_Click);
			// 
			// mnuClose
			// 
			this.mnuClose.Name = "mnuClose";
			this.mnuClose.Size = new System.Drawing.Size(157, 22);
			this.mnuClose.Text = "Close Course";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(154, 6);
			// 
			// mnuExit
			// 
			this.mnuExit.Name = "mnuExit";
			this.mnuExit.Size = new System.Drawing.Size(157, 22);
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuTools
			// 
			this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuApiLog,
            this.mnuSequencerLog,
            this.mnuData,
            this.toolStripSeperator5,
            this.mnuPreferences});
			this.mnuTools.Name = "mnuTools";
			this.mnuTools.Size = new System.Drawing.Size(48, 21);
			this.mnuTools.Text = "Tools";
			// 
			// mnuApiLog
			// 
			this.mnuApiLog.Name = "mnuApiLog";
			this.mnuApiLog.Size = new System.Drawing.Size(194, 22);
			this.mnuApiLog.Text = "API Log";
			this.mnuApiLog.Click += new System.EventHandler(this.mnuApiLog_Click);
			// 
			// mnuSequencerLog
			// 
			this.mnuSequencerLog.Name = "mnuSequencerLog";
			this.mnuSequencerLog.Size = new System.Drawing.Size(194, 22);
			this.mnuSequencerLog.Text = "Sequencer Log";
			this.mnuSequencerLog.Click += new System.EventHandler(this.mnuSequencerLog_Click);
			// 
			// mnuData
			// 
			this.mnuData.Name = "mnuData";
			this.mnuData.Size = new System.Drawing.Size(194, 22);
			this.mnuData.Text = "Course Data Viewer";
			this.mnuData.Click += new System.EventHandler(this.mnuData_Click);
			// 
			// toolStripSeperator5
			// 
			this.toolStripSeperator5.Name = "toolStripSeperator5";
			this.toolStripSeperator5.Size = new System.Drawing.Size(191, 6);
			// 
			// mnuPreferences
			// 
			this.mnuPreferences.Name = "mnuPreferences";
			this.mnuPreferences.Size = new System.Drawing.Size(194, 22);
			this.mnuPreferences.Text = "Preferences";
			this.mnuPreferences.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuAbout
			// 
			this.mnuAbout.Name = "mnuAbout";
			this.mnuAbout.Size = new System.Drawing.Size(53, 21);
			this.mnuAbout.Text = "About";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// tstLearnerName
			// 
			this.tstLearnerName.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tstLearnerName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tstLearnerName.Name = "tstLearnerName";
			this.tstLearnerName.Size = new System.Drawing.Size(100, 21);
			this.tstLearnerName.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
			this.tstLearnerName.ToolTipText = "Learner Name";
			this.tstLearnerName.TextChanged += new System.EventHandler(this.tstLearnerName_TextChanged);
			// 
			// lblApiComStateText
			// 
			this.lblApiComStateText.Name = "lblApiComStateText";
			this.lblApiComStateText.Size = new System.Drawing.Size(62, 18);
			this.lblApiComStateText.Text = "Api State:";
			// 
			// lblApiComState
			// 
			this.lblApiComState.Name = "lblApiComState";
			this.lblApiComState.Size = new System.Drawing.Size(0, 18);
			this.lblApiComState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// HostForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(1095, 689);
			this.Controls.Add(this.tscMain);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.mnsMain);
			this.MainMenuStrip = this.mnsMain;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "HostForm";
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.tscMain.ContentPanel.ResumeLayout(false);
			this.tscMain.TopToolStripPanel.ResumeLayout(false);
			this.tscMain.TopToolStripPanel.PerformLayout();
			this.tscMain.ResumeLayout(false);
			this.tscMain.PerformLayout();
			this.splMain.ResumeLayout(false);
			this.tlsMain.ResumeLayout(false);
			this.tlsMain.PerformLayout();
			this.mnsMain.ResumeLayout(false);
			this.mnsMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		//********************************************************************************
		// Form Functions
		//********************************************************************************
		public HostForm()
		{
			this.InitializeComponent();
			this.Text = FormTitle;

			// Layout is suspended while the two runtime-created controls are added to the split
			// panels, then resumed once at the end.
			this.SuspendLayout();

			// Set up rteHost
			this.rteHost = new RteHostControl();
			this.rteHost.Name = "rteHost";
			this.rteHost.Dock = DockStyle.Fill;
			this.splMain.Panel2.Controls.Add(this.rteHost);

			// Set up tvwOutline
			this.tvwOutline = new ActivityTreeView(this.rteHost);
			this.tvwOutline.Name = "tvwOutline";
			this.tvwOutline.Dock = DockStyle.Fill;
			this.splMain.Panel1.Controls.Add(this.tvwOutline);

			this.ResumeLayout();

			// Event wiring and RTE reads happen only at run time, so the designer never calls into
			// the RTE.
			if (!this.DesignMode)
			{
				this.tstLearnerName.Text = this.rteHost.LearnerName.NonLocalizedString;
				this.lblLearnerId.Text = this.rteHost.LearnerId.ToString();
				this.lblApiComState.Text = ApiSessionState.NotInitialized.ToString();
				this.pApiLog = new ApiLog();
				this.pCourseDataViewer = new CourseDataViewer(this.rteHost);

				this.lblLearnerId.Click += new EventHandler(this.lblLearnerId_Click);
				// The form subscribes to its own learner events. Changes typed in the name box
				// therefore reach rteHost through HostForm_LearnerDetailsChanged.
				this.LearnerDetailsChanged += new EventHandler<LearnerDetailsChangedEventArgs>(this.HostForm_LearnerDetailsChanged);
				this.LearnerPreferencesChanged += new EventHandler<LearnerPreferencesChangedEventArgs>(this.HostForm_LearnerPreferencesChanged);

				this.tvwOutline.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.tvwOutline_NodeMouseClick);
				this.rteHost.CourseLoadingBegun += new EventHandler<CourseLoadingEventArgs>(this.rteHost_CourseLoadingBegun);
				this.rteHost.ContentLoadingComplete += new EventHandler<ContentLoadingEventArgs>(this.rteHost_ContentLoadingComplete);
				this.rteHost.CourseLoadingComplete += new EventHandler<CourseLoadingEventArgs>(this.rteHost_CourseLoadingComplete);
				this.rteHost.CourseClosingComplete += new EventHandler<CourseClosingEventArgs>(this.rteHost_CourseClosingComplete);
				this.rteHost.SequencingSessionBegun += new EventHandler<SequencingSessionBegunEventArgs>(this.rteHost_SequencingSessionBegun);
				this.rteHost.StatusTextChanged += new EventHandler<EventArgs>(this.rteHost_StatusTextChanged);
				this.rteHost.ApiComSessionStateChanged += new EventHandler<ApiStateChangeEventArgs>(this.rteHost_ApiComSessionStateChanged);
			}
		}

		private void ToggleOutlineDisplayed()
		{
			string OUTLINE_TOGGLE_MESSAGE_BASE = " Course Outline";
			string OUTLINE_TOGGLE_MESSAGE_HIDE = "Hide";
			string OUTLINE_TOGGLE_MESSAGE_SHOW = "Show";

			StringBuilder displayText = new StringBuilder();

			// The button text always names the action the next click will perform. When the panel
			// is collapsed, the text reads "Show Course Outline".
			if (this.splMain.Panel1Collapsed == true)
			{
				this.splMain.Panel1Collapsed = false;
				displayText.Append(OUTLINE_TOGGLE_MESSAGE_HIDE);
			}
			else
			{
				this.splMain.Panel1Collapsed = true;
				displayText.Append(OUTLINE_TOGGLE_MESSAGE_SHOW);
			}

			displayText.Append(OUTLINE_TOGGLE_MESSAGE_BASE);

			this.tsbCourseOutline.Text = displayText.ToString();
		}

		private void UpdateWindowTitle()
		{ 
			// If the user has not imported a course load the default text and return
			if(this.rteHost.IsDomLoaded == false)
			{
				this.Text = FormTitle;
				return;
			}

			// Pull the currect activity's identifier
			Activity currentActivity = this.rteHost.CurrentActivity;

			// If there is a current activity, pass it's identifier to the update title function
			if(currentActivity != null)
			this.UpdateWindowTitle(currentActivity.Title);

		}//end UpdateWindowTitle

		private void UpdateWindowTitle(string title)
		{
			CultureInfo currentCulture = CultureInfo.CurrentCulture;
			// With an activity titled "Lesson 1", this gives "ADL-SCORM Runtime Environment Host -
			// Lesson 1".
			string windowTitle = String.Format(currentCulture, "{0} - {1}", FormTitle, title);

			this.Text = windowTitle;
		}//end UpdateWindowTitle

		private void UpdateNavigationUi()
		{
			// Close Course is available whenever a manifest is loaded, even before any activity is
			// delivered.
			if(this.rteHost.IsDomLoaded)
			{
				this.tsbLeaveCourse.Enabled = true;
			}
			else
			{
				this.tsbLeaveCourse.Enabled = false;
			}

			// If the course has not been loaded, all buttons are disabled.
			if ( this.rteHost.CurrentActivity == null)
			{
				this.tsbContinue.Enabled = false;
				this.tsbPrevious.Enabled = false;
				return;
			}

			// Continue is enabled when sequencing allows it. Otherwise it falls back to the
			// course-end rule below.
			bool isForwardEnabled = this.rteHost.CheckUIControlAvailability(RteUIControl.ContinueSequencing);

			// This is not only the start but first SCO of the course.
			if (isForwardEnabled)
			{
				this.tsbContinue.Enabled = true;
			}
			// At the end of the course
			else if(this.rteHost.AtCourseEnd)
			{
				// Check if choice navigation is enabled, not the continue
				if(this.rteHost.CheckUIControlAvailability(RteUIControl.ChoiceActivityNavigation))
				{
					this.tsbContinue.Enabled = true;
				}
				else
				{
					this.tsbContinue.Enabled = false;
				}
			}
			else
			{
				this.tsbContinue.Enabled = false;
			}

			// Previous follows the sequencer's PreviousActivity availability alone.
			bool isBackwardEnabled = this.rteHost.CheckUIControlAvailability(RteUIControl.PreviousActivity);

			if (isBackwardEnabled)
			{
				this.tsbPrevious.Enabled = true;
			}
			else
			{
				this.tsbPrevious.Enabled = false;
			}
		}//end UpdateNavigationUi

		private void LoadChoiceUiComponent()
		{
			// If the the course has not been loaded don't try to load TreeView
			if(this.rteHost.IsDomLoaded)
				this.tvwOutline.Populate();

		}//end LoadChoiceUiComponent

		//********************************************************************************
		// Function: InvokeChoiceNavigation
		//
		// Purpose: 
		//	The purposes of this function is provide other classes (such as test drivers) 
		// the ability to navigate to SCOs using the UI of the host.  when invoked, 
		// the identifier is checked against navigation rules to ensure the choice is 
		// not disallowed. If the choice is available, it is delivered to the RTE.
		//
		// Inputs: 
		// identifier, string (required | not null | not empty)
		//  - an identifier string indicating the activity to be selected.
		//
		// Outputs: none 
		//********************************************************************************
		internal void InvokeChoiceNavigation(string identifier)
		{
			// The choice is checked per identifier before delivery. An unavailable choice is
			// ignored without any message to the learner.
			if(this.rteHost.CheckUIControlAvailability(RteUIControl.ChoiceActivityNavigation, identifier))
				this.rteHost.GoToActivity(identifier);

			//Allow another selection
			this.pProcessingChoice = false;
		}

		//********************************************************************************
		// Function: HostForm_LearnerDetailsChanged
		//
		// Purpose: 
		//	When the LearnerDetailsChanged event happens on the hostForm class, this 
		// event handler extracts information from the event args and updates the 
		// RTE Host Control with the new learner information
		//
		// Inputs: None
		// Outputs: None
		//********************************************************************************
		private void HostForm_LearnerDetailsChanged(object sender, LearnerDetailsChangedEventArgs args)
		{
			string learnerId = args.LearnerId;
			// The id string is parsed back into a LongIdentifier. When raised from
			// tstLearnerName_TextChanged, it comes from LongIdentifier.ToString, so it
			// round-trips.
			this.rteHost.LearnerId = ADL.SCORM.RTE.LongIdentifier.Parse(learnerId);

			CultureInfo currentCultureInfo = CultureInfo.CurrentCulture;
			// Builds a language-tagged string for LocalizedString. With an English culture,
			// ThreeLetterISOLanguageName is "eng", so the name "Pat" becomes "{lang=eng}Pat". The
			// braces are passed as arguments so they are not read as format placeholders.
			string localizedLearnerName = string.Format(currentCultureInfo, "{0}lang={1}{2}{3}", "{", currentCultureInfo.ThreeLetterISOLanguageName, "}", args.LearnerName);

			ADL.SCORM.RTE.LocalizedString learnerName = new ADL.SCORM.RTE.LocalizedString(localizedLearnerName);
			this.rteHost.LearnerName = learnerName;

			// The label shows the raw id string from the event args, not the parsed identifier.
			this.lblLearnerId.Text = args.LearnerId;
		}

		//********************************************************************************
		// Function: HostForm_LearnerPreferencesChanged
		//
		// Purpose: 
		//	Handles the LearnerPreferencesChanged event of the HostForm class.
		//
		// Inputs: 
		//	sender, the object calling the handler
		//  e, the data structure containing the session state of the RTE 
		//	   after the change, as well as, the altered data.
		//
		// Outputs: None
		//********************************************************************************
		private void HostForm_LearnerPreferencesChanged(object sender, LearnerPreferencesChangedEventArgs e)
		{
		}

		//********************************************************************************
		// Function: tvwOutline_NodeMouseClick
		//
		// Purpose: 
		//	When the user clicks on the treeview item determines what type of item was 
		// clicked on and extracts its identifier if it is a leaf node then
		// calls the navigation function to navigate to that item if is available.
		//
		// Inputs: 
		//	sender, System.object (optional | not used)
		//	 - contains a reference to the control/object that raised the event.
		//  e, System.Windows.Forms.TreeNodeMouseClickEventArgs (required | not null)
		//	 - Contains the event data.
		//
		// Outputs: none 
		//********************************************************************************
		private void tvwOutline_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{

			// Re-entrancy guard. A click that arrives while a choice is still being processed is
			// dropped. The flag is cleared both here and in InvokeChoiceNavigation.
			if(!this.pProcessingChoice)
			{
				this.pProcessingChoice = true;
				TreeNode node = e.Node;
				object data = node.Tag;

				Activity activity = data as Activity;

				// Bail if it's not an Activity
				if(activity != null)
				{

					// Bail if it isn't an item
					if( (activity is Item) && (activity.Children.Count == 0))
					{
						this.InvokeChoiceNavigation(activity.Identifier);
					}
				}

				this.pProcessingChoice = false;
			}
		}//end tvwOutline_NodeMouseClick

		//***** RTE EVENT HANDLERS *****
		//********************************************************************************
		// Function: rteHost_CourseLoadingComplete
		//
		// Purpose: 
		// handles CourseLoadingEventArgs.  When a course has been is loaded, populates
		// the choice controls from the host control's structure.
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	args, CourseLoadingEventArgs - required, contains event information
		//********************************************************************************
		private void rteHost_CourseLoadingComplete(object sender, CourseLoadingEventArgs args)
		{
			// The tree is populated only once the manifest DOM is present, so a failed load leaves
			// the outline empty.
			if(this.rteHost.IsDomLoaded)
				this.LoadChoiceUiComponent();

			// Redraw the Course Outline Tree View for Auto Cleared rollup 
			this.Invalidate(true);
		}//end rteHost_CourseLoadingComplete

		//********************************************************************************
		// Function: rteHost_CourseClosingComplete
		//
		// Purpose: 
		// Handles CourseClosingEventArgs.  Clears the choice UI components
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	args, CourseClosingEventArgs - required, contains event information
		//********************************************************************************
		private void rteHost_CourseClosingComplete(object sender, CourseClosingEventArgs args)
		{
			// After closing, these refresh against the unloaded state: the title resets and all
			// navigation buttons are disabled.
			this.UpdateWindowTitle();
			this.UpdateNavigationUi();

            // Clear the populated nodes
            this.tvwOutline.Nodes.Clear();
			// Name editing is locked in rteHost_CourseLoadingBegun and unlocked only here. The
			// learner identity therefore cannot change while a course is open.
			this.tstLearnerName.Enabled = true;
		}//end rteHost_CourseClosingComplete

		//********************************************************************************
		// Function: rteHost_ContentLoadingComplete
		//
		// Purpose: 
		// Handles ContentLoadingEventArgs.  When new content is loaded, updates the 
		// window title and navigation buttons and sets the active activity.
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	args, ContentLoadinEventArgs - required, contains event information
		//********************************************************************************
		private void rteHost_ContentLoadingComplete(object sender, ContentLoadingEventArgs args)
		{
			this.UpdateWindowTitle();
			this.UpdateNavigationUi();
			// The active node is set only while a DOM is loaded, because the tree is empty
			// otherwise.
			if(this.rteHost.IsDomLoaded)
				this.tvwOutline.SetActiveActivity(this.rteHost.CurrentActivity);

			// The data viewer is refreshed only while it is visible and an activity is current. A
			// hidden viewer keeps its old contents until it is shown again.
			if (this.pCourseDataViewer.Visible && this.rteHost.CurrentActivity != null)
				this.pCourseDataViewer.Update(this.rteHost.CurrentActivity.Identifier);
		}//end rteHost_ContentLoadingComplete

		//********************************************************************************
		// Function: rteHost_SequencingSessionBegun
		//
		// Purpose: 
		// Handles the SequencingSessionBegunEventArgs.  when the SequencingSessionBegun  
		// event has been detected on the RTE, updates the window title.
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	args, SequencingSessionBegunEventArgs - required, contains event information
		//********************************************************************************
		private void rteHost_SequencingSessionBegun(object sender, SequencingSessionBegunEventArgs args)
		{
			
			Activity activity = args.Activity;

			// A sequencing session can begin without an activity. In that case the title and
			// outline are left as they are.
			if(activity != null)
			{
				this.UpdateWindowTitle(activity.Title);
				this.tvwOutline.SetActiveActivity(activity);
			}

		}//end rteHost_SequencingSessionBegun
		
		private void rteHost_StatusTextChanged(object sender, EventArgs e)
		{
		}

		//********************************************************************************
		// Function: rteHost_CourseLoadingBegun
		//
		// Purpose: 
		// Handles the CourseLoadigBegun. disables editing of learner name.
		// 	
		//********************************************************************************
		private void rteHost_CourseLoadingBegun(object sender, CourseLoadingEventArgs e)
		{
			// Locks the learner name from the start of loading until the course is closed.
			this.tstLearnerName.Enabled = false;

			// Redraw the Course Outline Tree View for Auto Cleared rollup 
			this.Invalidate(true);
		}

		//********************************************************************************
		// Function: rteHost_ApiComSessionStateChanged
		//
		// Purpose: 
		// Handles ApiStateChangeEventArgs.  Updates the api state label.
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	args, ApiStateChageEventArgs - required, contains event information
		//********************************************************************************
		private void rteHost_ApiComSessionStateChanged(object sender, ApiStateChangeEventArgs e)
		{
			// Shows the session state enum by name, such as "NotInitialized".
			lblApiComState.Text = e.ComSessionState.ToString();
		}

		//********************************************************************************
		// Function: mnuOpenCourse_Click
		//
		// Purpose: 
		// Handles click event of the menu item. when clicked invokes OpenImsManifest 
		// method of rteHost.
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	e, EventArgs - required, contains event information
		//********************************************************************************
		private void mnuOpenCourse_Click(object sender, EventArgs e)
		{
			this.rteHost.OpenImsManifest();
		}

		//********************************************************************************
		// Function: mnuClose_Click
		//
		// Purpose: 
		//  Handles click for mnuClose, shows the close course dialog of rteHost
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	e, EventArgs - required, contains event information
		//********************************************************************************
		private void mnuClose_Click(object sender, EventArgs e)
		{
			this.rteHost.ShowCloseCourseDialog();
		}

		//********************************************************************************
		// Function: mnuExit_Click
		//
		// Purpose: 
		// Handles click event of the menu item, invokes Application.Exit()
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	e, EventArgs - required, contains event information
		//********************************************************************************
		private void mnuExit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		//********************************************************************************
		// Function: mnuApiLog_Click
		//
		// Purpose: 
		// Handles click event of the menu item, displays ApiLog to user
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	e, EventArgs - required, contains event information
		//********************************************************************************
		private void mnuApiLog_Click(object sender, EventArgs e)
		{
			new ApiLog();
			// The ApiLog created in the constructor is reused for every display, so the log is
			// shown modeless and owned by this form.
			this.pApiLog.Show(this);
		} 

		private void mnuSequencerLog_Click(object sender, EventArgs e)
		{
			// A new sequencing log window is built from the current log each time and shown
			// modally.
			SequencingLog log = new SequencingLog(this.rteHost.SequencingLog);
			log.ShowDialog(this);
		} 

		private void mnuData_Click(object sender, EventArgs args)
		{
			// One viewer instance, created in the constructor, is shown modeless.
			// rteHost_ContentLoadingComplete keeps it current while it is visible.
			this.pCourseDataViewer.Show(this);
		}
	
		//********************************************************************************
		// Function: mnuPreferences_Click
		//
		// Purpose: 
		// Handles click event of the menu item, displays preference form to user
		// 	
		// Inputs: 
		//	sender, object - optional, not used
		//	e, EventArgs - required, contains event information
		//********************************************************************************
		private void mnuPreferences_Click(object sender, EventArgs e)
		{
			PreferenceForm pref = new PreferenceForm();
	
			// The preference form is modal, and a new one is created on each click.
			pref.ShowDialog(this);
			pref.Dispose();
		}

		//********************************************************************************
		// Function: tsbCourseOutline_Click
		//
		// Purpose: 
		// 	When the Course Outline button has been clicked, handles whether the outline
		// 	tree view is visible or not
		//
		// Inputs: 
		//	sender, object - optional, not used
		//	e, EventArgs - required, contains event information
		//********************************************************************************
		private void tsbCourseOutline_Click(object sender, EventArgs e)
		{
			this.ToggleOutlineDisplayed();
		}//end tsbCourseOutline_Click

		//********************************************************************************
		// Function: tsbLeaveCourse_Click
		//
		// Purpose: 
		// 	Handles the button's click event that shows the close course dialog
		//  of rteHost component
		//
		// Inputs:
		//  none
		// Outputs:
		//  none
		//********************************************************************************
		private void tsbLeaveCourse_Click(object sender, EventArgs e)
		{
			this.rteHost.ShowCloseCourseDialog();
		}//end tsbLeaveCourse_Click

		//********************************************************************************
		// Function: tsbContinue_Click
		//
		// Purpose: 
		// 	Handles the forward navigation button's click event. Invokes the NextActivity
		//  method from the the rteHost component.
		//
		// Inputs: 
		//  sender, object - optional, not used
		//  e, EventArgs - required, Contains event information
		//********************************************************************************
		private void tsbContinue_Click(object sender, EventArgs e)
		{
			this.rteHost.NextActivity();
		}//end tsbContinue_Click

		//********************************************************************************
		// Function: tsbPrevious_Click
		//
		// Purpose: 
		// 	Handles the prevoius navigation button's click event. Invokes the PreviousActivity
		//  method from the the rteHost component.
		//
		// Inputs: 
		//  sender, object - optional, not used
		//  e, EventArgs - required, Contains event information
		//********************************************************************************
		private void tsbPrevious_Click(object sender, EventArgs e)
		{
			this.rteHost.PreviousActivity();
		}//end tsbPrevious_Click


		private void mnuAbout_Click(object sender, EventArgs e)
		{
			AboutForm aboutForm = new AboutForm();
			aboutForm.ShowDialog();
			aboutForm.Dispose();
		}

		public event EventHandler<LearnerDetailsChangedEventArgs> LearnerDetailsChanged;

		protected void OnLearnerDetailsChanged(LearnerDetailsChangedEventArgs args)
		{
			// The event is raised only when it has subscribers. The constructor always subscribes
			// the form itself.
			if (LearnerDetailsChanged != null)
			{
				LearnerDetailsChanged(this, args);
			}
		}
		public event EventHandler<LearnerPreferencesChangedEventArgs> LearnerPreferencesChanged;

		protected void OnLearnerPreferencesChanged(LearnerPreferencesChangedEventArgs args)
		{
			if (LearnerPreferencesChanged != null)
			{
				LearnerPreferencesChanged(this, args);
			}
		}

		private void tstLearnerName_TextChanged(object sender, EventArgs args)
		{
			string name = this.tstLearnerName.Text;
			// A new random identifier with the "JADL" prefix is created on every text change. Each
			// keystroke in the name box therefore also gives the learner a new id.
			LearnerDetailsChangedEventArgs eventArgs = new LearnerDetailsChangedEventArgs(ADL.SCORM.RTE.LongIdentifier.CreateRandomLongIdentifier("JADL").ToString(), name);

			this.OnLearnerDetailsChanged(eventArgs);
		}

		private void lblLearnerId_Click(object sender, EventArgs args)
		{
			// Clicking the id label copies the learner id to the clipboard.
			Clipboard.SetText(this.lblLearnerId.Text);
		}
	}

	/// <summary>
	/// Immutable carrier for a learner id string and a display name. Both are set once in the
	/// constructor.
	/// </summary>
	public class LearnerDetailsChangedEventArgs : EventArgs
	{
		private string pLearnerId;
		private string pLearnerName;

		public LearnerDetailsChangedEventArgs(string learnerId, string learnerName)
		{
			this.pLearnerId = learnerId;
			this.pLearnerName = learnerName;
		}

		public string LearnerId
		{
			get
			{
				return this.pLearnerId;
			}
		}
		public string LearnerName
		{
			get
			{
				return this.pLearnerName;
			}
		}
	}

}
