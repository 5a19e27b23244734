/*
 * PayPal unlimited click event whose only data is the constant action name
 * "pay_selected_unlimited".
 */
namespace Analytics.Events.FAC
{
    public class InfinitePackPayPalUnlimitedClickEvent : IEvent
    {
        public string Action
        {
            get { return "pay_selected_unlimited"; }
        }
    }
}
