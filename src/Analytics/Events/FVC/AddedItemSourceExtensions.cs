/*
 * Maps each way an item can be added to a fixed human-readable label for analytics, with one
 * switch case per source.
 */
using System;

namespace Analytics.Events.FVC
{
    public static class AddedItemSourceExtensions
    {
        public static string ToAnalyticsString(this AddedItemSource source)
        {
            switch (source)
            {
                case AddedItemSource.Toolbar:
                    return "From toolbar";
                case AddedItemSource.MainWindowButtons:
                    return "From main window buttons";
                case AddedItemSource.DragAndDrop:
                    return "From drag and drop";
                case AddedItemSource.Clipboard:
                    return "From clipboard";
                case AddedItemSource.CommandLine:
                    return "From command line";
                case AddedItemSource.FileAssociation:
                    return "From file association";
                case AddedItemSource.ContextMenu:
                    return "From context menu";
                // Any value outside the seven listed, such as an integer cast to AddedItemSource,
                // throws instead of producing a label, so a new enum member needs a case here.
                default:
                    throw new ArgumentOutOfRangeException(nameof(source), source, null);
            }
        }
    }
}
