/*
 * Analytics event storing a price as a double, assigned only by the constructor.
 */
namespace Analytics.Events.FVC
{
    public class RemoveBrandingFastSpringUnlimitedClickEvent : IEvent
    {
        public double Price { get; private set; }

        public RemoveBrandingFastSpringUnlimitedClickEvent(double price)
        {
            Price = price;
        }
    }
}
