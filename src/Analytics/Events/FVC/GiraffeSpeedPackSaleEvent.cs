/*
 * Analytics event that stores a payment-system code string, set once through its constructor.
 */
namespace Analytics.Events.FVC
{
    public class GiraffeSpeedPackSaleEvent : IEvent
    {
        public string CodePaymentSystem { get; private set; }

        public GiraffeSpeedPackSaleEvent(string codePaymentSystem)
        {
            CodePaymentSystem = codePaymentSystem;
        }
    }
}
