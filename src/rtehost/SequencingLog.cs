/*
 * Hosts a SequencingLogViewer that fills the window, bound to the message collection passed to the
 * constructor, with the window titled by the Title constant.
 */
using System.Drawing;
using System.Windows.Forms;
using ADL.SCORM.RTE;
using ADL.SCORM.RTE.UI;

namespace rtehost
{
	public class SequencingLog : Form
	{
		public const string Title = "Sequencing Log";
		public SequencingLog(SequencingMessageCollection messages)
		{
			InitializeComponent();
			ADL.SCORM.RTE.UI.SequencingLogViewer log = new SequencingLogViewer();
			log.SetMessageCollection(messages);
			log.Dock = DockStyle.Fill;
			Text = Title;
			Controls.Add(log);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(284, 264);
			this.Name = "SequencingLog";
			this.ResumeLayout(false);

		}
	}
}
