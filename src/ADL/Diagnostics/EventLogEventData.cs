/*
 * Holds one event that LOG builds per call, with the level, the local time of the call, the
 * source's display name, the message and its arguments. All values are set only in the
 * constructor.
 */
using System;

namespace ADL.Diagnostics
{
	/// <summary>
	/// One logged event, as handed to every attached sink.
	/// </summary>
	public class EventLogEventData
	{
		private EventLogLevel pLevel;
		private DateTime pTimeStamp;
		private string pCreatorName;
		private string pMessage;
		/// <summary>
		/// This array is stored and returned as given, and LOG passes one instance to every sink,
		/// so a change a sink makes to its elements is seen by the sinks after it.
		/// </summary>
		private string[] pArguments;

		public EventLogEventData(EventLogLevel level, DateTime timeStamp, string creatorName, string message, string[] arguments)
		{
			this.pLevel = level;
			this.pTimeStamp = timeStamp;
			this.pCreatorName = creatorName;
			this.pMessage = message;
			this.pArguments = arguments;
		}

		public EventLogLevel Level
		{
			get
			{
				return this.pLevel;
			}
		}

		public DateTime TimeStamp
		{
			get
			{
				return this.pTimeStamp;
			}
		}

		public string CreatorName
		{
			get
			{
				return this.pCreatorName;
			}
		}

		public string Message
		{
			get
			{
				return this.pMessage;
			}
		}

		public string[] Arguments
		{
			get
			{
				return this.pArguments;
			}
		}
	}
}
