/*
 * Analytics event recording a price as a double from its constructor.
 */
namespace Analytics.Events.FVC
{
    public class RemoveBrandingPayPalOneYearClickEvent : IEvent
    {
        public double Price { get; private set; }

        public RemoveBrandingPayPalOneYearClickEvent(double price)
        {
            Price = price;
        }
    }
}
