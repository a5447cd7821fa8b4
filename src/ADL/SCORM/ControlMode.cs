/*
 * Reads the four control-mode flags of one sequencing element once, in the constructor, and the
 * properties only return the stored values.
 */
using System.Xml;
using ADL.Xml;

namespace ADL.SCORM
{
	/// <summary>
	/// The sequencing control modes of an activity. A null element gives the defaults.
	/// </summary>
	public class ControlMode
	{
		private bool pChoice;
		private bool pChoiceExit;
		private bool pFlow;
		private bool pForwardOnly;

		internal ControlMode(XmlElement element)
		{
			// Choice and choiceExit are on unless the attribute turns them off. Flow and
			// forwardOnly are off unless it turns them on, so content with no control mode can be
			// chosen but not flowed through.
			this.pChoice = ManifestXml.GetBoolean(element, "choice", true);
			this.pChoiceExit = ManifestXml.GetBoolean(element, "choiceExit", true);
			this.pFlow = ManifestXml.GetBoolean(element, "flow", false);
			this.pForwardOnly = ManifestXml.GetBoolean(element, "forwardOnly", false);
		}

		public bool Choice
		{
			get
			{
				return this.pChoice;
			}
		}

		public bool ChoiceExit
		{
			get
			{
				return this.pChoiceExit;
			}
		}

		public bool Flow
		{
			get
			{
				return this.pFlow;
			}
		}

		public bool ForwardOnly
		{
			get
			{
				return this.pForwardOnly;
			}
		}
	}
}
