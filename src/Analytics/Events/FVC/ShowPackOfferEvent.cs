/*
 * Records a pack offer being shown, keeping the pack name.
 */
namespace Analytics.Events.FVC
{
    public class ShowPackOfferEvent : IEvent
    {
        public ShowPackOfferEvent(string packName)
        {
            PackName = packName;
        }

        public string PackName { get; }
    }
}
