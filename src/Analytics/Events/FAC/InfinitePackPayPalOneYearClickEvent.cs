/*
 * PayPal one-year click event whose only data is the constant action name "pay_selected_one_year".
 */
namespace Analytics.Events.FAC
{
    public class InfinitePackPayPalOneYearClickEvent : IEvent
    {
        public string Action
        {
            get { return "pay_selected_one_year"; }
        }
    }
}
