/*
 * Analytics event recording a price as a double, set once through the constructor.
 */
namespace Analytics.Events.FVC
{
    public class RemoveBrandingFastSpringOneYearClickEvent : IEvent
    {
        public double Price { get; private set; }

        public RemoveBrandingFastSpringOneYearClickEvent(double price)
        {
            Price = price;
        }
    }
}
