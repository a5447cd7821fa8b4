/*
 * ListView with optimized double buffering that hands view rotation to ListViewUtil.
 */
using System.Windows.Forms;

namespace rtehost
{
	public class ListViewEx : ListView 
	{
		public ListViewEx()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		public void RotateView()
		{
			ListViewUtil.RotateView(this);
		}
	}
}
