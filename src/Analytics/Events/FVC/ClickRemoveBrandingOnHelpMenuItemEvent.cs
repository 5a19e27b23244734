/*
 * Event with no data; its type alone marks the occurrence.
 */
namespace Analytics.Events.FVC
{
    public class ClickRemoveBrandingOnHelpMenuItemEvent : IEvent
    {
        public ClickRemoveBrandingOnHelpMenuItemEvent()
        {
        }
    }
}
