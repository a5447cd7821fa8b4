/*
 * Reads an activity's imsss:sequencing element, building a ControlMode and a DeliveryControls only
 * from child elements that exist. The namespace manager must define the imsss prefix used in the
 * queries.
 */
using System.Xml;

namespace ADL.SCORM
{
	/// <summary>
	/// The imsss:sequencing of an activity. Each part is null when absent in the XML.
	/// </summary>
	public class Sequencing
	{
		private ControlMode pControlMode;
		private DeliveryControls pDeliveryControls;

		internal Sequencing(XmlElement element, XmlNamespaceManager namespaces)
		{
			// Only a direct child matches, and the "as XmlElement" cast turns a missing node into
			// null.
			XmlElement controlMode = element.SelectSingleNode("imsss:controlMode", namespaces) as XmlElement;
			if (controlMode != null)
			{
				this.pControlMode = new ControlMode(controlMode);
			}

			XmlElement deliveryControls = element.SelectSingleNode("imsss:deliveryControls", namespaces) as XmlElement;
			if (deliveryControls != null)
			{
				this.pDeliveryControls = new DeliveryControls(deliveryControls);
			}
		}

		public ControlMode ControlMode
		{
			get
			{
				return this.pControlMode;
			}
		}

		public DeliveryControls DeliveryControls
		{
			get
			{
				return this.pDeliveryControls;
			}
		}
	}
}
