/*
 * Groups one split test's analytics events as nested IEvent classes inside a container class that
 * declares no members of its own. Each event records the user's SplitTestGroup; the two pay events
 * add the chosen payment system, and only the non-discount one also keeps a payment-information
 * string.
 */
using SplitTesting;

namespace Analytics.Events.FVC.SplitTests
{
    public class CharityPopupOnRemoveBranding
    {
        /// <summary>
        /// Offer display event; the group is its only field.
        /// </summary>
        public class ShowOfferEvent : IEvent
        {
            public ShowOfferEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        public class ShowDiscountOfferEvent : IEvent
        {
            public ShowDiscountOfferEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        /// <summary>
        /// Payment choice on the full offer: payment system and payment information are both
        /// strings, so passing them in swapped order still compiles.
        /// </summary>
        public class PaySelectedEvent : IEvent
        {
            public PaySelectedEvent(string paymentSystem, string paymentInformation, SplitTestGroup group)
            {
                PaymentSystem = paymentSystem;
                PaymentInformation = paymentInformation;
                Group = group;
            }

            public string PaymentSystem { get; private set; }
            public string PaymentInformation { get; private set; }
            public SplitTestGroup Group { get; private set; }
        }

        /// <summary>
        /// Discount counterpart of PaySelectedEvent, lacking the payment-information field.
        /// </summary>
        public class PaySelectedDiscountEvent : IEvent
        {
            public PaySelectedDiscountEvent(string paymentSystem, SplitTestGroup group)
            {
                PaymentSystem = paymentSystem;
                Group = group;
            }

            public string PaymentSystem { get; private set; }
            public SplitTestGroup Group { get; private set; }
        }
    }
}
