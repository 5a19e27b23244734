/*
 * Split-test analytics events nested in a container class with no members of its own, covering a
 * first start, an offer on the conversion window (shown, clicked) and a tray offer (shown, closed,
 * clicked). All six event classes share one shape, a constructor taking a SplitTestGroup and a
 * Group property that cannot be set from outside, so they differ only by type.
 */
using SplitTesting;

namespace Analytics.Events.FVC.SplitTests
{
    public class SuperSpeedOneClick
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
        /// Conversion-window offer pair: display and click are separate events, each tagged with
        /// the group.
        /// </summary>
        public class ShowOfferOnConversionWindowEvent : IEvent
        {
            public ShowOfferOnConversionWindowEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }
    
        public class ClickOfferOnConversionWindowEvent : IEvent
        {
            public ClickOfferOnConversionWindowEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        /// <summary>
        /// Tray offer records display, close and click as three events, all carrying the group.
        /// </summary>
        public class ShowTrayOfferEvent : IEvent
        {
            public ShowTrayOfferEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        public class CloseTrayOfferEvent : IEvent
        {
            public CloseTrayOfferEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        public class ClickTrayOfferEvent : IEvent
        {
            public ClickTrayOfferEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }
    }
}
