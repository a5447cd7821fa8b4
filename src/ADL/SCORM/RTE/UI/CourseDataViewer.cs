/*
 * Shows, for one activity, its runtime data, its sequencing tracking data and its manifest
 * sequencing settings, each in a property grid. Whenever the form is built with a host or its
 * visibility changes, LoadActivities fills the combo box from the manifest's organization trees
 * and Update then shows the host's current activity. Picking an identifier in the combo box calls
 * Update for that activity. The pInUpdate flag keeps Update's own change to the combo selection
 * from calling Update again.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ADL;
using ADL.Xml;
using ADL.SCORM;
using ADL.SCORM.RTE;

namespace ADL.SCORM.RTE.UI
{
	public class CourseDataViewer : Form
	{
		private IContainer components;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.ComboBox cmbActivities;
		private System.Windows.Forms.Label lblActivities;
		private System.Windows.Forms.TabControl tabContainer;
		private System.Windows.Forms.TabPage tabCourseData;
		private System.Windows.Forms.GroupBox grpRuntime;
		private System.Windows.Forms.GroupBox grpSequencing;
		private System.Windows.Forms.PropertyGrid prtObjectiveProgress;
		private System.Windows.Forms.PropertyGrid prtAttemptProgress;
		private System.Windows.Forms.PropertyGrid prtActivityProgress;
		private System.Windows.Forms.PropertyGrid prtActivityState;
		private System.Windows.Forms.TabPage tabContentPackage;
		private System.Windows.Forms.GroupBox grpManifest;
		private System.Windows.Forms.PropertyGrid prtSequencing;
		private System.Windows.Forms.PropertyGrid prtDelivery;
		private System.Windows.Forms.PropertyGrid prtControlMode;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.TabControl runtimeDataTabs;
		private System.Windows.Forms.TabPage tabStored;
		private System.Windows.Forms.TabPage tabAttempt;
		private System.Windows.Forms.PropertyGrid prtData;
		private System.Windows.Forms.PropertyGrid prtAttemptData;
		private ISCORMEnvironmentHost					 pHost;
		/// <summary>
		/// True while Update runs. Update sets cmbActivities.SelectedItem, which raises
		/// SelectedIndexChanged, and the handler uses this flag to ignore that event.
		/// </summary>
		private bool													 pInUpdate = false;
		protected override void Dispose(bool disposing) 	{ if (disposing) { if (components != null) { components.Dispose(); } } base.Dispose(disposing); }
		private void InitializeComponent()
		{
			this.pnlTop = new System.Windows.Forms.Panel();
			this.btnClose = new System.Windows.Forms.Button();
			this.cmbActivities = new System.Windows.Forms.ComboBox();
			this.lblActivities = new System.Windows.Forms.Label();
			this.tabContainer = new System.Windows.Forms.TabControl();
			this.tabCourseData = new System.Windows.Forms.TabPage();
			this.grpRuntime = new System.Windows.Forms.GroupBox();
			this.grpSequencing = new System.Windows.Forms.GroupBox();
			this.prtObjectiveProgress = new System.Windows.Forms.PropertyGrid();
			this.prtAttemptProgress = new System.Windows.Forms.PropertyGrid();
			this.prtActivityProgress = new System.Windows.Forms.PropertyGrid();
			this.prtActivityState = new System.Windows.Forms.PropertyGrid();
			this.tabContentPackage = new System.Windows.Forms.TabPage();
			this.grpManifest = new System.Windows.Forms.GroupBox();
			this.prtSequencing = new System.Windows.Forms.PropertyGrid();
			this.prtDelivery = new System.Windows.Forms.PropertyGrid();
			this.prtControlMode = new System.Windows.Forms.PropertyGrid();
			this.runtimeDataTabs = new System.Windows.Forms.TabControl();
			this.tabStored = new System.Windows.Forms.TabPage();
			this.prtData = new System.Windows.Forms.PropertyGrid();
			this.tabAttempt = new System.Windows.Forms.TabPage();
			this.prtAttemptData = new System.Windows.Forms.PropertyGrid();
			this.pnlTop.SuspendLayout();
			this.tabContainer.SuspendLayout();
			this.tabCourseData.SuspendLayout();
			this.grpRuntime.SuspendLayout();
			this.grpSequencing.SuspendLayout();
			this.tabContentPackage.SuspendLayout();
			this.grpManifest.SuspendLayout();
			this.runtimeDataTabs.SuspendLayout();
			this.tabStored.SuspendLayout();
			this.tabAttempt.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.btnClose);
			this.pnlTop.Controls.Add(this.cmbActivities);
			this.pnlTop.Controls.Add(this.lblActivities);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(755, 35);
			this.pnlTop.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(659, 7);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 10;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// cmbActivities
			// 
			this.cmbActivities.FormattingEnabled = true;
			this.cmbActivities.Location = new System.Drawing.Point(63, 9);
			this.cmbActivities.Margin = new System.Windows.Forms.Padding(2);
			this.cmbActivities.Name = "cmbActivities";
			this.cmbActivities.Size = new System.Drawing.Size(196, 21);
			this.cmbActivities.TabIndex = 8;
			this.cmbActivities.SelectedIndexChanged += new System.EventHandler(this.cmbActivities_SelectedIndexChanged);
			// 
			// lblActivities
			// 
			this.lblActivities.AutoSize = true;
			this.lblActivities.Location = new System.Drawing.Point(11, 12);
			this.lblActivities.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblActivities.Name = "lblActivities";
			this.lblActivities.Size = new System.Drawing.Size(49, 13);
			this.lblActivities.TabIndex = 9;
			this.lblActivities.Text = "Activities";
			// 
			// tabContainer
			// 
			this.tabContainer.Controls.Add(this.tabCourseData);
			this.tabContainer.Controls.Add(this.tabContentPackage);
			this.tabContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabContainer.Location = new System.Drawing.Point(0, 35);
			this.tabContainer.Name = "tabContainer";
			this.tabContainer.SelectedIndex = 0;
			this.tabContainer.Size = new System.Drawing.Size(755, 491);
			this.tabContainer.TabIndex = 2;
			// 
			// tabCourseData
			// 
			this.tabCourseData.Controls.Add(this.grpRuntime);
			this.tabCourseData.Controls.Add(this.grpSequencing);
			this.tabCourseData.Location = new System.Drawing.Point(4, 22);
			this.tabCourseData.Name = "tabCourseData";
			this.tabCourseData.Padding = new System.Windows.Forms.Padding(3);
			this.tabCourseData.Size = new System.Drawing.Size(747, 465);
			this.tabCourseData.TabIndex = 0;
			this.tabCourseData.Text = "CourseData";
			this.tabCourseData.UseVisualStyleBackColor = true;
			// 
			// grpRuntime
			// 
			this.grpRuntime.Controls.Add(this.runtimeDataTabs);
			this.grpRuntime.Dock = System.Windows.Forms.DockStyle.Left;
			this.grpRuntime.Location = new System.Drawing.Point(3, 3);
			this.grpRuntime.Name = "grpRuntime";
			this.grpRuntime.Size = new System.Drawing.Size(372, 459);
			this.grpRuntime.TabIndex = 6;
			this.grpRuntime.TabStop = false;
			this.grpRuntime.Text = "Runtime Data Model";
			// 
			// grpSequencing
			// 
			this.grpSequencing.Controls.Add(this.prtObjectiveProgress);
			this.grpSequencing.Controls.Add(this.prtAttemptProgress);
			this.grpSequencing.Controls.Add(this.prtActivityProgress);
			this.grpSequencing.Controls.Add(this.prtActivityState);
			this.grpSequencing.Dock = System.Windows.Forms.DockStyle.Right;
			this.grpSequencing.Location = new System.Drawing.Point(378, 3);
			this.grpSequencing.Name = "grpSequencing";
			this.grpSequencing.Size = new System.Drawing.Size(366, 459);
			this.grpSequencing.TabIndex = 7;
			this.grpSequencing.TabStop = false;
			this.grpSequencing.Text = "Sequencing Data";
			// 
			// prtObjectiveProgress
			// 
			this.prtObjectiveProgress.Dock = System.Windows.Forms.DockStyle.Top;
			this.prtObjectiveProgress.HelpVisible = false;
			this.prtObjectiveProgress.Location = new System.Drawing.Point(3, 346);
			this.prtObjectiveProgress.Name = "prtObjectiveProgress";
			this.prtObjectiveProgress.Size = new System.Drawing.Size(360, 110);
			this.prtObjectiveProgress.TabIndex = 3;
			this.prtObjectiveProgress.ToolbarVisible = false;
			// 
			// prtAttemptProgress
			// 
			this.prtAttemptProgress.Dock = System.Windows.Forms.DockStyle.Top;
			this.prtAttemptProgress.HelpVisible = false;
			this.prtAttemptProgress.Location = new System.Drawing.Point(3, 236);
			this.prtAttemptProgress.Name = "prtAttemptProgress";
			this.prtAttemptProgress.Size = new System.Drawing.Size(360, 110);
			this.prtAttemptProgress.TabIndex = 2;
			this.prtAttemptProgress.ToolbarVisible = false;
			// 
			// prtActivityProgress
			// 
			this.prtActivityProgress.Dock = System.Windows.Forms.DockStyle.Top;
			this.prtActivityProgress.HelpVisible = false;
			this.prtActivityProgress.Location = new System.Drawing.Point(3, 126);
			this.prtActivityProgress.Name = "prtActivityProgress";
			this.prtActivityProgress.Size = new System.Drawing.Size(360, 110);
			this.prtActivityProgress.TabIndex = 1;
			this.prtActivityProgress.ToolbarVisible = false;
			// 
			// prtActivityState
			// 
			this.prtActivityState.Dock = System.Windows.Forms.DockStyle.Top;
			this.prtActivityState.HelpVisible = false;
			this.prtActivityState.Location = new System.Drawing.Point(3, 16);
			this.prtActivityState.Name = "prtActivityState";
			this.prtActivityState.Size = new System.Drawing.Size(360, 110);
			this.prtActivityState.TabIndex = 0;
			this.prtActivityState.ToolbarVisible = false;
			// 
			// tabContentPackage
			// 
			this.tabContentPackage.Controls.Add(this.grpManifest);
			this.tabContentPackage.Location = new System.Drawing.Point(4, 22);
			this.tabContentPackage.Name = "tabContentPackage";
			this.tabContentPackage.Padding = new System.Windows.Forms.Padding(3);
			this.tabContentPackage.Size = new System.Drawing.Size(747, 465);
			this.tabContentPackage.TabIndex = 1;
			this.tabContentPackage.Text = "Content Package Data";
			this.tabContentPackage.UseVisualStyleBackColor = true;
			// 
			// grpManifest
			// 
			this.grpManifest.Controls.Add(this.prtSequencing);
			this.grpManifest.Controls.Add(this.prtDelivery);
			this.grpManifest.Controls.Add(this.prtControlMode);
			this.grpManifest.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpManifest.Location = new System.Drawing.Point(3, 3);
			this.grpManifest.Margin = new System.Windows.Forms.Padding(2);
			this.grpManifest.Name = "grpManifest";
			this.grpManifest.Padding = new System.Windows.Forms.Padding(2);
			this.grpManifest.Size = new System.Drawing.Size(741, 459);
			this.grpManifest.TabIndex = 11;
			this.grpManifest.TabStop = false;
			this.grpManifest.Text = "Manifest Data";
			// 
			// prtSequencing
			// 
			this.prtSequencing.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.prtSequencing.HelpVisible = false;
			this.prtSequencing.Location = new System.Drawing.Point(449, 151);
			this.prtSequencing.Name = "prtSequencing";
			this.prtSequencing.Size = new System.Drawing.Size(151, 169);
			this.prtSequencing.TabIndex = 6;
			this.prtSequencing.ToolbarVisible = false;
			// 
			// prtDelivery
			// 
			this.prtDelivery.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.prtDelivery.HelpVisible = false;
			this.prtDelivery.Location = new System.Drawing.Point(295, 151);
			this.prtDelivery.Name = "prtDelivery";
			this.prtDelivery.Size = new System.Drawing.Size(151, 169);
			this.prtDelivery.TabIndex = 5;
			this.prtDelivery.ToolbarVisible = false;
			// 
			// prtControlMode
			// 
			this.prtControlMode.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.prtControlMode.HelpVisible = false;
			this.prtControlMode.Location = new System.Drawing.Point(142, 151);
			this.prtControlMode.Name = "prtControlMode";
			this.prtControlMode.Size = new System.Drawing.Size(151, 169);
			this.prtControlMode.TabIndex = 4;
			this.prtControlMode.ToolbarVisible = false;
			// 
			// runtimeDataTabs
			// 
			this.runtimeDataTabs.Controls.Add(this.tabStored);
			this.runtimeDataTabs.Controls.Add(this.tabAttempt);
			this.runtimeDataTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.runtimeDataTabs.Location = new System.Drawing.Point(3, 16);
			this.runtimeDataTabs.Name = "runtimeDataTabs";
			this.runtimeDataTabs.SelectedIndex = 0;
			this.runtimeDataTabs.Size = new System.Drawing.Size(366, 440);
			this.runtimeDataTabs.TabIndex = 0;
			// 
			// tabStored
			// 
			this.tabStored.Controls.Add(this.prtData);
			this.tabStored.Location = new System.Drawing.Point(4, 22);
			this.tabStored.Name = "tabStored";
			this.tabStored.Padding = new System.Windows.Forms.Padding(3);
			this.tabStored.Size = new System.Drawing.Size(358, 414);
			this.tabStored.TabIndex = 0;
			this.tabStored.Text = "Commited Data Set";
			this.tabStored.UseVisualStyleBackColor = true;
			// 
			// prtData
			// 
			this.prtData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.prtData.HelpVisible = false;
			this.prtData.Location = new System.Drawing.Point(3, 3);
			this.prtData.Name = "prtData";
			this.prtData.Size = new System.Drawing.Size(352, 408);
			this.prtData.TabIndex = 1;
			this.prtData.ToolbarVisible = false;
			// 
			// tabAttempt
			// 
			this.tabAttempt.Controls.Add(this.prtAttemptData);
			this.tabAttempt.Location = new System.Drawing.Point(4, 22);
			this.tabAttempt.Name = "tabAttempt";
			this.tabAttempt.Padding = new System.Windows.Forms.Padding(3);
			this.tabAttempt.Size = new System.Drawing.Size(358, 414);
			this.tabAttempt.TabIndex = 1;
			this.tabAttempt.Text = "Attempt Data Set";
			this.tabAttempt.UseVisualStyleBackColor = true;
			// 
			// prtAttemptData
			// 
			this.prtAttemptData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.prtAttemptData.HelpVisible = false;
			this.prtAttemptData.Location = new System.Drawing.Point(3, 3);
			this.prtAttemptData.Name = "prtAttemptData";
			this.prtAttemptData.Size = new System.Drawing.Size(352, 408);
			this.prtAttemptData.TabIndex = 2;
			this.prtAttemptData.ToolbarVisible = false;
			// 
			// CourseDataViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(755, 526);
			this.ControlBox = false;
			this.Controls.Add(this.tabContainer);
			this.Controls.Add(this.pnlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CourseDataViewer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "CourseDataViewer";
			this.pnlTop.ResumeLayout(false);
			this.pnlTop.PerformLayout();
			this.tabContainer.ResumeLayout(false);
			this.tabCourseData.ResumeLayout(false);
			this.grpRuntime.ResumeLayout(false);
			this.grpSequencing.ResumeLayout(false);
			this.tabContentPackage.ResumeLayout(false);
			this.grpManifest.ResumeLayout(false);
			this.runtimeDataTabs.ResumeLayout(false);
			this.tabStored.ResumeLayout(false);
			this.tabAttempt.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public CourseDataViewer() : base()	
			{ InitializeComponent(); }
		
		public CourseDataViewer(ISCORMEnvironmentHost host) : this()
		{
			Assert.ArgumentIsNotNull(host, "SCORM Environment Host");
			pHost = host;
			// The list is filled before Update, because Update selects the activity's identifier
			// in the combo box.
			LoadActivities();
			if (host.CurrentActivity != null)
				Update(pHost.CurrentActivity.Identifier);
		}

		public void					UpdateTitle(string title) { Text = title; }

		public ISCORMEnvironmentHost Host
		{
			get { return pHost;  }
			set { Assert.ArgumentIsNotNull(value, ""); pHost = value; }
		}

		public void LoadActivities()
		{
			if (pHost == null) throw new InvalidOperationException("");
			SuspendLayout();

			// Add all the activities to the combo box (for now)
			cmbActivities.BeginUpdate();
			cmbActivities.Items.Clear();
		
			// Only checked for null: with no current activity the combo box is left empty and no
			// organizations are walked.
			Activity root = pHost.CurrentActivity;					
			if (root == null)
			{
				cmbActivities.EndUpdate();
				ResumeLayout();
				return;
			}

			// Organizations are walked depth-first, each parent before its children. An
			// organization with children A (child A1) and B lists as organization, A, A1, B.
			foreach(Organization organization in pHost.Manifest.Organizations)
				LoadActivities(organization);

			cmbActivities.FlatStyle = FlatStyle.Popup;
			// DropDownList lets the user pick only listed identifiers, so the handler always gets
			// an identifier from the manifest.
			cmbActivities.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbActivities.EndUpdate();
			ResumeLayout();
		}

		private void LoadActivities(Activity activity)
		{
			cmbActivities.Items.Add(activity.Identifier);
			foreach(Activity child in activity.Children)
				LoadActivities(child);
		}
	
		/// <summary>
		/// Looks up the activity by identifier, sets the form title to its title and puts each data
		/// set in its grid, replacing what the previous activity showed.
		/// </summary>
		public void Update(string identifier) 
		{ 			
			pInUpdate = true;

			Activity activity = pHost.Manifest.GetDecendantActivityByID(identifier);
			UpdateTitle(activity.Title);

			IRuntimeDataModel storedData = CourseDataManager.GetRuntimeData(pHost.CourseDataManager, activity);
			// If the stored data is some other IRuntimeDataModel, the cast yields null and the
			// grid shows nothing.
			RuntimeDataModel runtimeData = storedData as RuntimeDataModel;

			RuntimeDataModel attemptData = null; 
			// Attempt data exists only for the activity being delivered, so for any other activity
			// the attempt grid is empty.
			if (activity == pHost.CurrentActivity)
				attemptData = pHost.AttemptRuntimeData as RuntimeDataModel;

			ActivityState activityState = CourseDataManager.GetActivityStateData(pHost.CourseDataManager, activity);
			ActivityProgress activityProgress = CourseDataManager.GetActivityProgressData(pHost.CourseDataManager, activity);
			AttemptProgress attemptProgress = CourseDataManager.GetAttemptProgressData(pHost.CourseDataManager, activity);
			ObjectiveProgress[] objectiveProgress = CourseDataManager.GetObjectivesForActivity(pHost.CourseDataManager, activity);
										
			prtData.SelectedObject = runtimeData;
			prtAttemptData.SelectedObject = attemptData;
			prtActivityState.SelectedObject = activityState;
			prtActivityProgress.SelectedObject = activityProgress;
			prtAttemptProgress.SelectedObject = attemptProgress;			
			prtObjectiveProgress.SelectedObjects = objectiveProgress;
							
			// Keeps the combo box in step when Update is called from code; the event this raises
			// is ignored because pInUpdate is set.
			cmbActivities.SelectedItem = activity.Identifier;			

			Sequencing sequencing = activity.Sequencing;

			// Grids for sequencing, control mode and delivery are cleared first, so an activity
			// without them shows empty grids, not the previous activity's values.
			prtSequencing.SelectedObject = null;
			prtControlMode.SelectedObject = null;
			prtDelivery.SelectedObject = null;
			if (sequencing != null) 
			{
				prtSequencing.SelectedObject = sequencing;
				
				ControlMode controlMode = sequencing.ControlMode;
				if (controlMode != null)
					prtControlMode.SelectedObject = controlMode;

				DeliveryControls delivery = sequencing.DeliveryControls;
				if (delivery != null) 
					prtDelivery.SelectedObject = delivery;
			}

			pInUpdate = false;
		}
		
		private void cmbActivities_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (pInUpdate) return;
			ComboBox cmb = (ComboBox) sender;
			string identifier = (string) cmb.SelectedItem;
			Update(identifier);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// The form is hidden rather than closed, so the same instance can be shown again.
			Hide();
		}

		/// <summary>
		/// Runs on both show and hide and reloads each time. Host must be set first, because
		/// LoadActivities throws InvalidOperationException when it is null.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			LoadActivities();
			Activity activity = pHost.CurrentActivity;			
			if (activity != null)
				Update(activity.Identifier);
		}
	}
}
