/*
 * Immutable event holding a pack name and a SplitTestGroup; it shares its shape with the discount
 * offer event, so only its type distinguishes it.
 */
using SplitTesting;

namespace Analytics.Events.FVD.AdvancedCrossSaleSplitTest
{
    public class AdvancedCrossSaleSplitTestFvdShowOfferEvent : IEvent
    {
        public string PackName { get; }
        public SplitTestGroup SplitTestGroup { get; }

        public AdvancedCrossSaleSplitTestFvdShowOfferEvent(string packName, SplitTestGroup splitTestGroup)
        {
            PackName = packName;
            SplitTestGroup = splitTestGroup;
        }
    }
}
