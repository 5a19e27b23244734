/*
 * Immutable event holding a pack name and a SplitTestGroup; it has the same shape as
 * AdvancedCrossSaleSplitTestFvdShowOfferEvent, so only the type tells them apart.
 */
using SplitTesting;

namespace Analytics.Events.FVD.AdvancedCrossSaleSplitTest
{
    public class AdvancedCrossSaleSplitTestFvdShowDiscountOfferEvent : IEvent
    {
        public string PackName { get; }
        public SplitTestGroup SplitTestGroup { get; }

        public AdvancedCrossSaleSplitTestFvdShowDiscountOfferEvent(string packName, SplitTestGroup splitTestGroup)
        {
            PackName = packName;
            SplitTestGroup = splitTestGroup;
        }
    }
}
