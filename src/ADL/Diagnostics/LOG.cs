using System;
using System.Collections.Generic;

namespace ADL.Diagnostics
{
	/// <summary>
	/// The process-wide event log. Each call stamps an event with the current time and hands it
	/// to every attached sink; sinks do their own filtering by level.
	/// </summary>
	public static class LOG
	{
		private static List<IEventLogEventSink> pSinks = new List<IEventLogEventSink>();

		public static EventLogLevel DefaultLogLevel
		{
			get
			{
				return EventLogLevel.Info;
			}
		}

		public static void AttachSink(IEventLogEventSink sink)
		{
			Assert.ArgumentIsNotNull(sink, "sink");
			lock (pSinks)
			{
				pSinks.Add(sink);
			}
		}

		public static void Info(IEventLogEventSource source, string message, params string[] arguments)
		{
			Raise(EventLogLevel.Info, source, message, arguments);
		}

		public static void Warn(IEventLogEventSource source, string message, params string[] arguments)
		{
			Raise(EventLogLevel.Warn, source, message, arguments);
		}

		private static void Raise(EventLogLevel level, IEventLogEventSource source, string message, string[] arguments)
		{
			EventLogEventData data = new EventLogEventData(level, DateTime.Now, source.DisplayName, message, arguments);
			IEventLogEventSink[] sinks;

			lock (pSinks)
			{
				sinks = pSinks.ToArray();
			}

			foreach (IEventLogEventSink sink in sinks)
			{
				sink.NotifyEventRaised(data);
			}
		}
	}
}
