/*
 * Split-test analytics events nested in a container class without members of its own, each
 * recording the user's SplitTestGroup. They cover a first start, a button display, an offer
 * display tagged with a source string, and a payment choice that also records offer type and
 * payment system.
 */
using SplitTesting;

namespace Analytics.Events.FVC.SplitTests
{
    public class MegaPackButtonTimer
    {
        public class FirstStartEvent : IEvent
        {
            public FirstStartEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        public class ShowButtonEvent : IEvent
        {
            public ShowButtonEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        /// <summary>
        /// Source is stored as a plain string; nothing here checks its value.
        /// </summary>
        public class ShowOfferEvent : IEvent
        {
            public ShowOfferEvent(string source, SplitTestGroup group)
            {
                Source = source;
                Group = group;
            }

            public string Source { get; private set; }
            public SplitTestGroup Group { get; private set; }
        }

        /// <summary>
        /// Three string arguments precede the group, so mixing up offer type, payment system and
        /// source still compiles.
        /// </summary>
        public class PaySelectedEvent : IEvent
        {
            public PaySelectedEvent(string offerType, string paymentSystem, string source, SplitTestGroup group)
            {
                OfferType = offerType;
                PaymentSystem = paymentSystem;
                Source = source;
                Group = group;
            }

            public string OfferType { get; private set; }
            public string PaymentSystem { get; private set; }
            public string Source { get; private set; }
            public SplitTestGroup Group { get; private set; }
        }
    }
}
