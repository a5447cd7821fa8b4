using System.Collections.Generic;
using System.Xml;

namespace ADL.SCORM
{
	/// <summary>
	/// A node of a content package's activity tree: an organization or one of its items.
	/// </summary>
	public abstract class Activity
	{
		private string pIdentifier;
		private string pTitle;
		private Activity pParent;
		private List<Activity> pChildren = new List<Activity>();
		private Sequencing pSequencing;

		internal Activity(XmlElement element, XmlNamespaceManager namespaces, Activity parent)
		{
			this.pIdentifier = element.GetAttribute("identifier");
			this.pParent = parent;

			XmlNode title = element.SelectSingleNode("imscp:title", namespaces);
			this.pTitle = title == null ? string.Empty : title.InnerText.Trim();

			XmlElement sequencing = element.SelectSingleNode("imsss:sequencing", namespaces) as XmlElement;
			if (sequencing != null)
			{
				this.pSequencing = new Sequencing(sequencing, namespaces);
			}
		}

		public string Identifier
		{
			get
			{
				return this.pIdentifier;
			}
		}

		public string Title
		{
			get
			{
				return this.pTitle;
			}
		}

		public Activity Parent
		{
			get
			{
				return this.pParent;
			}
		}

		public List<Activity> Children
		{
			get
			{
				return this.pChildren;
			}
		}

		/// <summary>
		/// Null when the element has no imsss:sequencing.
		/// </summary>
		public Sequencing Sequencing
		{
			get
			{
				return this.pSequencing;
			}
		}
	}
}
