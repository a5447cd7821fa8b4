/*
 * Shows a property grid bound to the object LearnerPreferences.Default returns, so each edit is
 * written into that object as it is made. There is no Cancel button: closing keeps whatever was
 * changed.
 */
using System.Drawing;
using System.Windows.Forms;
using ADL.SCORM.RTE;

namespace rtehost
{
	/// <summary>
	/// Modal box that edits the learner preferences new attempts start from.
	/// </summary>
	public class PreferenceForm : Form
	{
		private PropertyGrid prtPreferences;
		private Button btnClose;

		public PreferenceForm()
		{
			this.prtPreferences = new PropertyGrid();
			this.btnClose = new Button();
			this.SuspendLayout();

			this.prtPreferences.Dock = DockStyle.Fill;
			this.prtPreferences.HelpVisible = false;
			this.prtPreferences.ToolbarVisible = false;
			this.prtPreferences.SelectedObject = LearnerPreferences.Default;

			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Dock = DockStyle.Bottom;
			this.btnClose.Text = "Close";

			this.AcceptButton = this.btnClose;
			this.ClientSize = new Size(300, 200);
			// The Fill grid is added before the Bottom button. WinForms docks from the last added
			// control back, so the button takes its strip first and the grid fills the rest.
			this.Controls.Add(this.prtPreferences);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Preferences";
			this.ResumeLayout(false);
		}
	}
}
