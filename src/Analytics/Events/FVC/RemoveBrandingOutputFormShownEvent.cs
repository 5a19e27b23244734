/*
 * Data-less event marking that the remove-branding output form was shown.
 */
namespace Analytics.Events.FVC
{
    public class RemoveBrandingOutputFormShownEvent : IEvent
    {
        public RemoveBrandingOutputFormShownEvent()
        {
        }
    }
}
