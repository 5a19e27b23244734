/*
 * Analytics events for a split test, nested in a container class with no members of its own. Every
 * event records two SplitTestGroup values side by side, one for the timer test and one for the
 * advanced-subscription test, so a single event captures the user's position in both tests. The
 * discount events add a pack name, and the payment event also the payment system.
 */
using SplitTesting;

namespace Analytics.Events.FVC.SplitTests
{
    public class GiraffeTimer
    {
        /// <summary>
        /// Holds just the two groups, with no pack or payment details.
        /// </summary>
        public class FirstStartEvent : IEvent
        {
            public FirstStartEvent(SplitTestGroup giraffeTimerSplitTestGroup, SplitTestGroup advancedSubscriptionSplitTestGroup)
            {
                GiraffeTimerSplitTestGroup = giraffeTimerSplitTestGroup;
                AdvancedSubscriptionSplitTestGroup = advancedSubscriptionSplitTestGroup;
            }

            public SplitTestGroup GiraffeTimerSplitTestGroup { get; private set; }

            public SplitTestGroup AdvancedSubscriptionSplitTestGroup { get; private set; }
        }

        /// <summary>
        /// Adds a pack name in front of the same two groups.
        /// </summary>
        public class ShowDiscountOfferEvent : IEvent
        {
            public ShowDiscountOfferEvent(string packName, SplitTestGroup giraffeTimerSplitTestGroup, SplitTestGroup advancedSubscriptionSplitTestGroup)
            {
                PackName = packName;
                GiraffeTimerSplitTestGroup = giraffeTimerSplitTestGroup;
                AdvancedSubscriptionSplitTestGroup = advancedSubscriptionSplitTestGroup;
            }

            public string PackName { get; private set; }
            public SplitTestGroup GiraffeTimerSplitTestGroup { get; private set; }
            public SplitTestGroup AdvancedSubscriptionSplitTestGroup { get; private set; }
        }

        /// <summary>
        /// Repeats ShowDiscountOfferEvent's fields plus a payment-system string; the classes share
        /// no base type, so each declares them separately.
        /// </summary>
        public class PaySelectedDiscountEvent : IEvent
        {
            public PaySelectedDiscountEvent(string packName, string paymentSystem, SplitTestGroup giraffeTimerSplitTestGroup, SplitTestGroup advancedSubscriptionSplitTestGroup)
            {
                PackName = packName;
                PaymentSystem = paymentSystem;
                GiraffeTimerSplitTestGroup = giraffeTimerSplitTestGroup;
                AdvancedSubscriptionSplitTestGroup = advancedSubscriptionSplitTestGroup;
            }

            public string PackName { get; private set; }
            public string PaymentSystem { get; private set; }
            public SplitTestGroup GiraffeTimerSplitTestGroup { get; private set; }
            public SplitTestGroup AdvancedSubscriptionSplitTestGroup { get; private set; }
        }
    }
}
