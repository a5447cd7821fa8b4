using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ADL.SCORM.RTE;
namespace rtehost
{
  public class ApiLog : Form
  {
    public ApiLog()
    {
      InitializeComponent();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.eventLogViewer = new EventLogViewer();
      this.btnClose = new Button();
      this.SuspendLayout();
      // 
      // eventLogViewer
      // 
      this.eventLogViewer.Dock = DockStyle.Fill;
      this.eventLogViewer.Level = ADL.Diagnostics.EventLogLevel.Off;
      this.eventLogViewer.Location = new System.Drawing.Point(0, 0);
      this.eventLogViewer.Name = "eventLogViewer";
      this.eventLogViewer.Size = new System.Drawing.Size(437, 264);
      this.eventLogViewer.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(243, 0);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 36);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // ApiLog
      // 
			this.ClientSize = new System.Drawing.Size(437, 264);
			this.ControlBox = false;
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.eventLogViewer);
			this.Name = "ApiLog";
			this.ShowIcon = false;
			this.Text = "Api Log";
			this.ResumeLayout(false);
    }

    #endregion

    private EventLogViewer eventLogViewer;
    private Button btnClose;

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Hide();
		}
  }
}
