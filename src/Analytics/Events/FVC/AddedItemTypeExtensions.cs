/*
 * Maps an added item's media type to the short label used in analytics.
 */
namespace Analytics.Events.FVC
{
    public static class AddedItemTypeExtensions
    {
        public static string ToAnalyticsString(this AddedItemType type)
        {
            switch (type)
            {
                case AddedItemType.Video:
                    return "Video";
                case AddedItemType.Audio:
                    return "Audio";
                case AddedItemType.Photo:
                    return "Photo";
                case AddedItemType.Dvd:
                    return "DVD";
                case AddedItemType.Url:
                    return "URL";
                // Unlike the source mapping, an unmatched value falls back to "Unknown" instead of
                // throwing.
                default:
                    return "Unknown";
            }
        }
    }
}
