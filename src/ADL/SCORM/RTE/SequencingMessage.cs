using System;
using System.Collections.ObjectModel;

namespace ADL.SCORM.RTE
{
	/// <summary>
	/// One line of the sequencing log: a request the sequencer processed and its outcome.
	/// </summary>
	public class SequencingMessage
	{
		private DateTime pTime;
		private string pText;

		public SequencingMessage(string text)
		{
			this.pTime = DateTime.Now;
			this.pText = text;
		}

		public DateTime Time
		{
			get
			{
				return this.pTime;
			}
		}

		public string Text
		{
			get
			{
				return this.pText;
			}
		}
	}

	public class SequencingMessageCollection : Collection<SequencingMessage>
	{
	}
}
