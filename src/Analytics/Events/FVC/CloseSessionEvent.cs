/*
 * Event with no data; its type alone marks the occurrence.
 */
namespace Analytics.Events.FVC
{
    public class CloseSessionEvent : IEvent
    {
        public CloseSessionEvent()
        {
        }
    }
}
