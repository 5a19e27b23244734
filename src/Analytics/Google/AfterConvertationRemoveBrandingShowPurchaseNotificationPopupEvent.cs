/*
 * Analytics event with no data, identified only by its type.
 */
namespace Analytics.Google
{
    public class AfterConvertationRemoveBrandingShowPurchaseNotificationPopupEvent : IEvent
    {
        public AfterConvertationRemoveBrandingShowPurchaseNotificationPopupEvent()
        {
        }
    }
}
