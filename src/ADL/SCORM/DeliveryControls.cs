/*
 * Reads an activity's delivery controls once, in the constructor, and the properties only return
 * the stored flags.
 */
using System.Xml;
using ADL.Xml;

namespace ADL.SCORM
{
	/// <summary>
	/// The delivery controls of an activity, with their defaults where an attribute is absent.
	/// </summary>
	public class DeliveryControls
	{
		private bool pTracked;
		private bool pCompletionSetByContent;
		private bool pObjectiveSetByContent;

		internal DeliveryControls(XmlElement element)
		{
			// Tracked is on unless the attribute turns it off. Both set-by-content flags are off
			// unless they are turned on, so by default the content's own reports do not decide
			// completion or objective status.
			this.pTracked = ManifestXml.GetBoolean(element, "tracked", true);
			this.pCompletionSetByContent = ManifestXml.GetBoolean(element, "completionSetByContent", false);
			this.pObjectiveSetByContent = ManifestXml.GetBoolean(element, "objectiveSetByContent", false);
		}

		public bool Tracked
		{
			get
			{
				return this.pTracked;
			}
		}

		public bool CompletionSetByContent
		{
			get
			{
				return this.pCompletionSetByContent;
			}
		}

		public bool ObjectiveSetByContent
		{
			get
			{
				return this.pObjectiveSetByContent;
			}
		}
	}
}
