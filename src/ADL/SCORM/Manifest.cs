using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ADL.Xml;

namespace ADL.SCORM
{
	/// <summary>
	/// A content package manifest (imsmanifest.xml) and the activity trees of its organizations.
	/// </summary>
	public class Manifest
	{
		private string pIdentifier;
		private List<Organization> pOrganizations = new List<Organization>();
		private Organization pDefaultOrganization;
		private XmlNamespaceManager pNamespaces;
		private XmlElement pResources;
		private Uri pResourcesBase;

		//********************************************************************************
		// Function: Manifest
		//
		// Purpose: 
		//	Loads the manifest at the given path. Throws with a readable reason when the file
		// is not XML, is not a content package manifest, holds no organization, or an item
		// names a resource that the manifest does not hold.
		//********************************************************************************
		public Manifest(string path)
		{
			XmlDocument document = new XmlDocument();
			try
			{
				document.Load(path);
			}
			catch (XmlException e)
			{
				throw new InvalidDataException("The file is not readable XML: " + e.Message, e);
			}

			XmlElement root = document.DocumentElement;
			if (root.LocalName != "manifest" || root.NamespaceURI != ManifestXml.ImscpNamespace)
			{
				throw new InvalidDataException("The file is not a content package manifest: its root element is <" + root.Name + ">, not the IMS Content Packaging <manifest>.");
			}

			this.pIdentifier = root.GetAttribute("identifier");
			this.pNamespaces = ManifestXml.CreateNamespaceManager(document.NameTable);
			this.pResources = root.SelectSingleNode("imscp:resources", this.pNamespaces) as XmlElement;
			this.pResourcesBase = ResolveBase(ResolveBase(new Uri(Path.GetFullPath(path)), root), this.pResources);

			XmlElement organizations = root.SelectSingleNode("imscp:organizations", this.pNamespaces) as XmlElement;
			if (organizations != null)
			{
				foreach (XmlElement element in organizations.SelectNodes("imscp:organization", this.pNamespaces))
				{
					Organization organization = new Organization(element, this.pNamespaces);
					this.LoadItems(organization, element);
					this.pOrganizations.Add(organization);

					if (organization.Identifier == organizations.GetAttribute("default"))
					{
						this.pDefaultOrganization = organization;
					}
				}
			}

			if (this.pOrganizations.Count == 0)
			{
				throw new InvalidDataException("The manifest holds no organization.");
			}

			if (this.pDefaultOrganization == null)
			{
				this.pDefaultOrganization = this.pOrganizations[0];
			}
		}

		public string Identifier
		{
			get
			{
				return this.pIdentifier;
			}
		}

		public List<Organization> Organizations
		{
			get
			{
				return this.pOrganizations;
			}
		}

		/// <summary>
		/// The organization named by organizations/@default, else the first.
		/// </summary>
		public Organization DefaultOrganization
		{
			get
			{
				return this.pDefaultOrganization;
			}
		}

		/// <summary>
		/// The activity with the given identifier in any organization, or null.
		/// </summary>
		public Activity GetDecendantActivityByID(string identifier)
		{
			foreach (Organization organization in this.pOrganizations)
			{
				Activity activity = FindActivity(organization, identifier);
				if (activity != null)
				{
					return activity;
				}
			}

			return null;
		}

		private static Activity FindActivity(Activity activity, string identifier)
		{
			if (activity.Identifier == identifier)
			{
				return activity;
			}

			foreach (Activity child in activity.Children)
			{
				Activity found = FindActivity(child, identifier);
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}

		private void LoadItems(Activity parent, XmlElement element)
		{
			foreach (XmlElement child in element.SelectNodes("imscp:item", this.pNamespaces))
			{
				Item item = new Item(child, this.pNamespaces, parent, this.GetLaunchLocation(child));
				parent.Children.Add(item);
				this.LoadItems(item, child);
			}
		}

		//********************************************************************************
		// Function: GetLaunchLocation
		//
		// Purpose: 
		//	Resolves the path of the item's resource's href against the xml:base of the
		// manifest, the resources and the resource, and the manifest's folder, keeping the
		// href's query and fragment, then adds the item's parameters: a leading "#" is used
		// only when the location has no fragment yet, and otherwise they are joined to the
		// query with "?" or "&".
		//********************************************************************************
		private string GetLaunchLocation(XmlElement item)
		{
			string reference = item.GetAttribute("identifierref");
			if (reference.Length == 0)
			{
				return null;
			}

			XmlElement resource = null;
			if (this.pResources != null)
			{
				foreach (XmlElement candidate in this.pResources.SelectNodes("imscp:resource", this.pNamespaces))
				{
					if (candidate.GetAttribute("identifier") == reference)
					{
						resource = candidate;
					}
				}
			}

			if (resource == null)
			{
				throw new InvalidDataException("The item '" + item.GetAttribute("identifier") + "' names the resource '" + reference + "', which the manifest does not hold.");
			}

			if (!resource.HasAttribute("href"))
			{
				return null;
			}

			string href = resource.GetAttribute("href");
			int split = href.IndexOfAny(new char[] { '?', '#' });
			if (split < 0)
			{
				split = href.Length;
			}

			string location = new Uri(ResolveBase(this.pResourcesBase, resource), href.Substring(0, split)).AbsoluteUri + href.Substring(split);
			string parameters = item.GetAttribute("parameters");
			int hash = location.IndexOf('#');
			string fragment = hash < 0 ? string.Empty : location.Substring(hash);
			location = location.Substring(0, location.Length - fragment.Length);

			if (parameters.Length == 0)
			{
				return location + fragment;
			}

			if (parameters[0] == '#')
			{
				return location + (fragment.Length > 0 ? fragment : parameters);
			}

			return location + (location.Contains("?") ? "&" : "?") + parameters.TrimStart('?', '&') + fragment;
		}

		private static Uri ResolveBase(Uri baseUri, XmlElement element)
		{
			if (element == null || !element.HasAttribute("xml:base"))
			{
				return baseUri;
			}

			return new Uri(baseUri, element.GetAttribute("xml:base"));
		}
	}
}
