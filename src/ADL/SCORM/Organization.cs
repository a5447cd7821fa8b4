using System.Xml;

namespace ADL.SCORM
{
	/// <summary>
	/// The root activity of one organization of the manifest.
	/// </summary>
	public class Organization : Activity
	{
		internal Organization(XmlElement element, XmlNamespaceManager namespaces)
			: base(element, namespaces, null)
		{
		}
	}
}
