/*
 * Builds a fixed-size modal About box in code. A label shows the program title and the version of
 * the executing assembly, and an OK button closes the box. Layout is suspended while the controls
 * are sized and added, then resumed once at the end.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace rtehost
{
	/// <summary>
	/// Modal box with the program's title and assembly version.
	/// </summary>
	public class AboutForm : Form
	{
		private Label lblAbout;
		private Button btnOk;

		public AboutForm()
		{
			this.lblAbout = new Label();
			this.btnOk = new Button();
			this.SuspendLayout();

			this.lblAbout.Location = new Point(12, 12);
			this.lblAbout.Size = new Size(300, 40);
			// The version comes from the running assembly's name, so the box follows the build
			// rather than a typed-in string.
			this.lblAbout.Text = "ADL-SCORM Runtime Environment Host\nVersion " + Assembly.GetExecutingAssembly().GetName().Version;

			// Giving the button a DialogResult lets a click close the box when it is shown with
			// ShowDialog, with no click handler.
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(237, 60);
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.Text = "OK";

			this.AcceptButton = this.btnOk;
			this.ClientSize = new Size(324, 95);
			this.Controls.Add(this.lblAbout);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
	}
}
