/*
 * Records a discounted-pay click on a payment button, keeping pack name and payment system; the
 * split test variant also adds the test group.
 */
namespace Analytics.Events.FVD.PremiumPack
{
    public class FvdClickDiscountPayOnPaymentButtonEvent : IEvent
    {
        public string PackName { get; }
        public string PaySystem { get; }

        public FvdClickDiscountPayOnPaymentButtonEvent(string packName, string paySystem)
        {
            PackName = packName;
            PaySystem = paySystem;
        }
    }
}
