/*
 * Records a discounted-pay click on a payment button during the split test, keeping pack name,
 * payment system and the SplitTestGroup the user was in.
 */
using SplitTesting;

namespace Analytics.Events.FVD.AdvancedCrossSaleSplitTest
{
    public class AdvancedCrossSaleSplitTestFvdClickDiscountPayOnPaymentButtonEvent : IEvent
    {
        public string PackName { get; }
        public string PaySystem { get; }
        public SplitTestGroup SplitTestGroup { get; }

        public AdvancedCrossSaleSplitTestFvdClickDiscountPayOnPaymentButtonEvent(string packName, string paySystem, SplitTestGroup splitTestGroup)
        {
            PackName = packName;
            PaySystem = paySystem;
            SplitTestGroup = splitTestGroup;
        }
    }
}
