/*
 * Immutable event holding the pack name, pay system, payment type and a SplitTestGroup from the
 * SplitTesting namespace, all set in the constructor.
 */
using SplitTesting;

namespace Analytics.Events.FVD.AdvancedCrossSaleSplitTest
{
    public class AdvancedCrossSaleSplitTestFvdClickPayOnPaymentButtonEvent : IEvent
    {
        public string PackName { get; }
        public string PaySystem { get; }
        public string PaymentType { get; }
        public SplitTestGroup SplitTestGroup { get; }

        /// <summary>
        /// The arguments are stored without checks, and the group travels with each event so that
        /// it records its split test group.
        /// </summary>
        public AdvancedCrossSaleSplitTestFvdClickPayOnPaymentButtonEvent(string packName, string paySystem, string paymentType, SplitTestGroup splitTestGroup)
        {
            PackName = packName;
            PaySystem = paySystem;
            PaymentType = paymentType;
            SplitTestGroup = splitTestGroup;
        }
    }
}
