using System.Drawing;
using System.Windows.Forms;

namespace ADL.SCORM.RTE.UI
{
	/// <summary>
	/// The course outline: one node per activity of the manifest's organizations, with the
	/// activity in its Tag.
	/// </summary>
	public class ActivityTreeView : TreeView
	{
		private ISCORMEnvironmentHost pHost;

		public ActivityTreeView(ISCORMEnvironmentHost host)
		{
			Assert.ArgumentIsNotNull(host, "host");
			this.pHost = host;
			this.HideSelection = false;
		}

		public void Populate()
		{
			this.BeginUpdate();
			this.Nodes.Clear();
			foreach (Organization organization in this.pHost.Manifest.Organizations)
			{
				this.Nodes.Add(CreateNode(organization));
			}

			this.ExpandAll();
			this.EndUpdate();
		}

		/// <summary>
		/// Marks and selects the node of the activity; null marks none.
		/// </summary>
		public void SetActiveActivity(Activity activity)
		{
			this.SelectedNode = null;
			this.Mark(this.Nodes, activity);
		}

		private void Mark(TreeNodeCollection nodes, Activity activity)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == activity)
				{
					node.ForeColor = Color.Blue;
					this.SelectedNode = node;
				}
				else
				{
					node.ForeColor = this.ForeColor;
				}

				this.Mark(node.Nodes, activity);
			}
		}

		private static TreeNode CreateNode(Activity activity)
		{
			TreeNode node = new TreeNode(activity.Title);
			node.Tag = activity;
			foreach (Activity child in activity.Children)
			{
				node.Nodes.Add(CreateNode(child));
			}

			return node;
		}
	}
}
