/*
 * Checks the API log window opened from the Tools menu. Its level box and show-events box decide
 * which logged events reach the list, and its button clears the list. The test class itself is the
 * event source, so its DisplayName appears in the source column.
 */
using System.Windows.Forms;
using ADL.Diagnostics;
using Xunit;

namespace rtehost.Tests
{
	public class ApiLogTests : IEventLogEventSource
	{
		public string DisplayName
		{
			get { return "Test Source"; }
		}

		[Fact]
		public void TheChosenLevelAndShowEventsFilterTheLog()
		{
			using (Host host = new Host())
			{
				host.Tools("mnuApiLog");
				Form log = host.Owned<ApiLog>();

				Control viewer = log.Controls.Find("eventLogViewer", false)[0];
				ComboBox level = Find<ComboBox>(viewer);
				ListView list = Find<ListView>(viewer);
				CheckBox show = Find<CheckBox>(viewer);
				Assert.Equal(EventLogLevel.Off, level.SelectedItem);
				// LOG is called statically, so the level is put back to Off in finally to keep
				// this setting from reaching later tests.
				try
				{
					level.SelectedItem = EventLogLevel.Warn;
					Log(delegate { LOG.Info(this, "below", "a"); });
					Assert.Empty(list.Items);

					Log(delegate { LOG.Warn(this, "at", "a", "b"); });
					Assert.Single(list.Items);
					ListViewItem item = list.Items[0];
					Assert.Equal(new[] { "Warn", "Test Source", "at", "[+]", "a" },
						new[] { item.SubItems[2].Text, item.SubItems[3].Text, item.SubItems[4].Text, item.SubItems[5].Text, item.SubItems[6].Text });

					show.Checked = false;
					Log(delegate { LOG.Warn(this, "hidden"); });
					Assert.Single(list.Items);

					Find<Button>(viewer).PerformClick();
					Assert.Empty(list.Items);
				}
				finally
				{
					level.SelectedItem = EventLogLevel.Off;
				}

				((Button)log.Controls.Find("btnClose", false)[0]).PerformClick();
				Assert.False(log.Visible);
			}
		}

		/// <summary>
		/// Raises the event, then pumps the message queue so the viewer can add its row before the
		/// asserts run.
		/// </summary>
		private static void Log(MethodInvoker raise)
		{
			raise();
			Application.DoEvents();
		}

		/// <summary>
		/// Searches depth-first in Controls order and returns the first control of type T, or null
		/// if none matches.
		/// </summary>
		private static T Find<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				T found = child as T ?? Find<T>(child);
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}
	}
}
