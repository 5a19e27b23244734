/*
 * Analytics event storing a price as a double, fixed at construction.
 */
namespace Analytics.Events.FVC
{
    public class RemoveBrandingPayPalUnlimitedClickEvent : IEvent
    {
        public double Price { get; private set; }

        public RemoveBrandingPayPalUnlimitedClickEvent(double price)
        {
            Price = price;
        }
    }
}
