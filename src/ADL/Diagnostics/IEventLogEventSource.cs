/*
 * LOG stamps its display name as the CreatorName of each event it raises.
 */
namespace ADL.Diagnostics
{
	public interface IEventLogEventSource
	{
		string DisplayName { get; }
	}
}
