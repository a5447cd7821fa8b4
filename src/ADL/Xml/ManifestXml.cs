using System.Xml;

namespace ADL.Xml
{
	/// <summary>
	/// XML helpers for reading a content package manifest: the namespace table behind the imscp
	/// and imsss prefixes, and boolean attributes with their defaults.
	/// </summary>
	public static class ManifestXml
	{
		public const string ImscpNamespace = "http://www.imsglobal.org/xsd/imscp_v1p1";
		public const string ImsssNamespace = "http://www.imsglobal.org/xsd/imsss";

		public static XmlNamespaceManager CreateNamespaceManager(XmlNameTable nameTable)
		{
			XmlNamespaceManager manager = new XmlNamespaceManager(nameTable);
			manager.AddNamespace("imscp", ImscpNamespace);
			manager.AddNamespace("imsss", ImsssNamespace);
			return manager;
		}

		//********************************************************************************
		// Function: GetBoolean
		//
		// Purpose: 
		//	Reads an xs:boolean attribute ("true", "false", "1", "0"). A missing element or
		// attribute gives the default.
		//********************************************************************************
		public static bool GetBoolean(XmlElement element, string name, bool defaultValue)
		{
			if (element == null || !element.HasAttribute(name))
			{
				return defaultValue;
			}

			return XmlConvert.ToBoolean(element.GetAttribute(name).Trim());
		}
	}
}
