/*
 * Groups the events of one split test under a single container class. Every event records the
 * SplitTestGroup, so results can be split by group. The offer and payment events also carry the
 * pack name, and the payment events add the payment system.
 */
using SplitTesting;

namespace Analytics.Events.FVC.SplitTests
{
    public class WeekAdvancedSubscription
    {
        public class FirstStartEvent : IEvent
        {
            public FirstStartEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; }
        }

        /// <summary>
        /// Regular offer display. It carries the same fields as the discount variant below, and
        /// only the type tells the two apart.
        /// </summary>
        public class ShowOfferEvent : IEvent
        {
            public ShowOfferEvent(string packName,
                                  SplitTestGroup group)
            {
                PackName = packName;
                Group = group;
            }

            public string PackName { get; }
            public SplitTestGroup Group { get; }
        }

        /// <summary>
        /// Discount offer display, with the same fields as ShowOfferEvent.
        /// </summary>
        public class ShowDiscountOfferEvent : IEvent
        {
            public ShowDiscountOfferEvent(string packName,
                                          SplitTestGroup group)
            {
                PackName = packName;
                Group = group;
            }

            public string PackName { get; }
            public SplitTestGroup Group { get; }
        }

        /// <summary>
        /// Payment choice for the regular offer. It is the only event here that also records an
        /// offer type.
        /// </summary>
        public class PaySelectedEvent : IEvent
        {
            public PaySelectedEvent(string packName,
                                    string paymentSystem,
                                    string offerType,
                                    SplitTestGroup group)
            {
                PackName = packName;
                PaymentSystem = paymentSystem;
                OfferType = offerType;
                Group = group;
            }

            public string PackName { get; }
            public string PaymentSystem { get; }
            public string OfferType { get; }
            public SplitTestGroup Group { get; }
        }

        /// <summary>
        /// Payment choice for the discount offer. Unlike PaySelectedEvent it has no offer type.
        /// </summary>
        public class PaySelectedDiscountEvent : IEvent
        {
            public PaySelectedDiscountEvent(string packName,
                                            string paymentSystem,
                                            SplitTestGroup group)
            {
                PackName = packName;
                PaymentSystem = paymentSystem;
                Group = group;
            }

            public string PackName { get; }
            public string PaymentSystem { get; }
            public SplitTestGroup Group { get; }
        }
    }
}
