/*
 * Shows a sequencing log as a details list of time and text. SetMessageCollection rebuilds the
 * list each time it is called, so messages added to the collection later appear only after another
 * call.
 */
using System.Windows.Forms;

namespace ADL.SCORM.RTE.UI
{
	/// <summary>
	/// Lists the messages of a sequencing log, oldest first.
	/// </summary>
	public class SequencingLogViewer : UserControl
	{
		private ListView lvwMessages;

		public SequencingLogViewer()
		{
			this.lvwMessages = new ListView();
			this.lvwMessages.Dock = DockStyle.Fill;
			this.lvwMessages.View = View.Details;
			this.lvwMessages.FullRowSelect = true;
			this.lvwMessages.Columns.Add("Time", 90);
			this.lvwMessages.Columns.Add("Message", 500);
			this.Controls.Add(this.lvwMessages);
			this.Size = new System.Drawing.Size(620, 300);
		}

		public void SetMessageCollection(SequencingMessageCollection collection)
		{
			this.lvwMessages.BeginUpdate();
			this.lvwMessages.Items.Clear();
			foreach (SequencingMessage message in collection)
			{
				// Milliseconds are shown, e.g. 14:03:07.125.
				ListViewItem item = new ListViewItem(message.Time.ToString("HH:mm:ss.fff"));
				item.SubItems.Add(message.Text);
				this.lvwMessages.Items.Add(item);
			}

			this.lvwMessages.EndUpdate();
		}
	}
}
