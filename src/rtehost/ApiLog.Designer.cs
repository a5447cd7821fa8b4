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
      this.eventLogViewer1 = new EventLogViewer();
      this.button1 = new Button();
      this.SuspendLayout();
      // 
      // eventLogViewer1
      // 
      this.eventLogViewer1.Dock = DockStyle.Fill;
      this.eventLogViewer1.Level = ADL.Diagnostics.EventLogLevel.Off;
      this.eventLogViewer1.Location = new System.Drawing.Point(0, 0);
      this.eventLogViewer1.Name = "eventLogViewer1";
      this.eventLogViewer1.Size = new System.Drawing.Size(437, 264);
      this.eventLogViewer1.TabIndex = 0;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(243, 0);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 36);
			this.button1.TabIndex = 1;
			this.button1.Text = "Close";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
      // 
      // ApiLog
      // 
			this.ClientSize = new System.Drawing.Size(437, 264);
			this.ControlBox = false;
			this.Controls.Add(this.button1);
			this.Controls.Add(this.eventLogViewer1);
			this.Name = "ApiLog";
			this.ShowIcon = false;
			this.Text = "Api Log";
			this.ResumeLayout(false);
    }

    #endregion

    private EventLogViewer eventLogViewer1;
    private Button button1;

		private void button1_Click(object sender, System.EventArgs e)
		{
			Hide();
		}
  }
}
