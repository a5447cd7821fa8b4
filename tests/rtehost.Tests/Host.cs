using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ADL.SCORM.RTE;
using ADL.SCORM.RTE.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace rtehost.Tests
{
	/// <summary>
	/// Drives a shown HostForm through its own controls, found by name.
	/// </summary>
	internal sealed class Host : IDisposable
	{
		public static readonly string CoursePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "course", "imsmanifest.xml");
		public readonly HostForm Form = new HostForm();
		public readonly List<string> DialogTitles = new List<string>();

		public Host()
		{
			this.Form.Show();
			Application.DoEvents();
		}

		public RteHostControl Rte
		{
			get { return (RteHostControl)this.Find("rteHost"); }
		}

		public TreeView Outline
		{
			get { return (TreeView)this.Find("tvwOutline"); }
		}

		public ScormApi Api
		{
			get { return (ScormApi)((WebBrowser)this.Rte.Controls[0]).ObjectForScripting; }
		}

		public string ApiState
		{
			get { return this.Item("statusStrip", "lblApiComState").Text; }
		}

		public string Current
		{
			get { return this.Rte.CurrentActivity == null ? null : this.Rte.CurrentActivity.Identifier; }
		}

		public string LastMessage
		{
			get { return this.Rte.SequencingLog[this.Rte.SequencingLog.Count - 1].Text; }
		}

		public Control Find(string name)
		{
			return this.Form.Controls.Find(name, true)[0];
		}

		public ToolStripItem Item(string strip, string name)
		{
			return ((ToolStrip)this.Find(strip)).Items[name];
		}

		/// <summary>
		/// Clicks an item of the Tools menu.
		/// </summary>
		public void Tools(string name)
		{
			((ToolStripMenuItem)this.Item("mnsMain", "mnuTools")).DropDownItems[name].PerformClick();
		}

		/// <summary>
		/// The window of the given type that this form shows as its owner.
		/// </summary>
		public T Owned<T>() where T : Form
		{
			foreach (Form form in this.Form.OwnedForms)
			{
				if (form is T)
				{
					return (T)form;
				}
			}

			return null;
		}

		public ToolStripItem Button(string name)
		{
			return this.Item("tlsMain", name);
		}

		public void Choose(string identifier)
		{
			typeof(HostForm).GetMethod("InvokeChoiceNavigation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this.Form, new object[] { identifier });
		}

		/// <summary>
		/// Has the next modal box of this thread answered with the result, noting its title.
		/// </summary>
		public void AnswerNextDialog(DialogResult result)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						timer.Stop();
						this.DialogTitles.Add(form.Text);
						form.DialogResult = result;
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Writes the test course to a new folder with the organization's control mode
		/// replaced, and answers its manifest's path.
		/// </summary>
		public static string CourseWithControlMode(string controlMode)
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			string text = File.ReadAllText(CoursePath);
			int last = text.LastIndexOf("<imsss:controlMode");
			text = text.Substring(0, last) + controlMode + text.Substring(text.IndexOf("/>", last) + 2);
			string path = Path.Combine(folder, "imsmanifest.xml");
			File.WriteAllText(path, text);
			return path;
		}

		public void Dispose()
		{
			this.Form.Dispose();
		}
	}
}
