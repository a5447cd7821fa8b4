/*
 * LOG calls this once per event for each attached sink, in the order the sinks were attached, on
 * the thread that logged.
 */
namespace ADL.Diagnostics
{
	public interface IEventLogEventSink
	{
		void NotifyEventRaised(EventLogEventData data);
	}
}
