/*
 * Immutable event pairing an AddedItemSource with an AddedItemType, both fixed at construction and
 * read-only.
 */
namespace Analytics.Events.FVC
{
    public class ItemAddedSuccessEvent : IEvent
    {
        public ItemAddedSuccessEvent(AddedItemSource source, AddedItemType type)
        {
            Source = source;
            Type = type;
        }

        public AddedItemSource Source { get; }

        public AddedItemType Type { get; }
    }
}
