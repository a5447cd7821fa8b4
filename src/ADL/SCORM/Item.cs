using System.Xml;

namespace ADL.SCORM
{
	/// <summary>
	/// An item of an organization. Leaves (items with no children) are the activities that are
	/// delivered, at their launch location.
	/// </summary>
	public class Item : Activity
	{
		private string pLaunchLocation;

		internal Item(XmlElement element, XmlNamespaceManager namespaces, Activity parent, string launchLocation)
			: base(element, namespaces, parent)
		{
			this.pLaunchLocation = launchLocation;
		}

		/// <summary>
		/// The resource's href resolved against xml:base and the manifest's folder, with the
		/// item's parameters; null when the item names no resource.
		/// </summary>
		public string LaunchLocation
		{
			get
			{
				return this.pLaunchLocation;
			}
		}
	}
}
