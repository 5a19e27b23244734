/*
 * Records a failed item add with its source and media type, which the extension methods can turn
 * into labels.
 */
namespace Analytics.Events.FVC
{
    public class ItemAddedFailedEvent : IEvent
    {
        public ItemAddedFailedEvent(AddedItemSource source, AddedItemType type)
        {
            Source = source;
            Type = type;
        }

        public AddedItemSource Source { get; }

        public AddedItemType Type { get; }
    }
}
