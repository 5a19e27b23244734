/*
 * Analytics events for an offerwall split test, nested in a container class that declares no
 * members itself. Two tracks sit side by side: offerwall events (show, close, offer shown, payment
 * selected) keyed by a conversion-format string, and events without the offerwall that record the
 * user's SplitTestGroup instead. Only FirstStartEvent and the two WithoutOfferwall events hold a
 * group, so the format-keyed events carry no group of their own.
 */
using SplitTesting;

namespace Analytics.Events.FVC.SplitTests
{
    public class PopularFormatsOfferwall
    {
        public class FirstStartEvent : IEvent
        {
            public FirstStartEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        /// <summary>
        /// Show, close and offer-shown events each hold only the conversion format string.
        /// </summary>
        public class ShowEvent : IEvent
        {
            public ShowEvent(string conversionFormat)
            {
                ConversionFormat = conversionFormat;
            }

            public string ConversionFormat { get; private set; }
        }

        public class CloseEvent : IEvent
        {
            public CloseEvent(string conversionFormat)
            {
                ConversionFormat = conversionFormat;
            }

            public string ConversionFormat { get; private set; }
        }

        public class ShowOfferEvent : IEvent
        {
            public ShowOfferEvent(string conversionFormat)
            {
                ConversionFormat = conversionFormat;
            }

            public string ConversionFormat { get; private set; }
        }

        public class ShowOfferWithoutOfferwallEvent : IEvent
        {
            public ShowOfferWithoutOfferwallEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        /// <summary>
        /// Both pay events take payment information before payment system; since both are strings,
        /// swapping them compiles silently.
        /// </summary>
        public class PaySelectedEvent : IEvent
        {
            public PaySelectedEvent(string conversionFormat, string paymentInformation, string paymentSystem)
            {
                ConversionFormat = conversionFormat;
                PaymentInformation = paymentInformation;
                PaymentSystem = paymentSystem;
            }

            public string ConversionFormat { get; private set; }
            public string PaymentInformation { get; private set; }
            public string PaymentSystem { get; private set; }
        }

        /// <summary>
        /// Replaces the conversion format with the SplitTestGroup; the remaining fields mirror
        /// PaySelectedEvent.
        /// </summary>
        public class PaySelectedWithoutOfferwallEvent : IEvent
        {
            public PaySelectedWithoutOfferwallEvent(SplitTestGroup group, string paymentInformation, string paymentSystem)
            {
                Group = group;
                PaymentInformation = paymentInformation;
                PaymentSystem = paymentSystem;
            }

            public SplitTestGroup Group { get; private set; }
            public string PaymentInformation { get; private set; }
            public string PaymentSystem { get; private set; }
        }
    }
}
