/*
 * Event describing a YouTube parsing problem through the affected Uri and a free-form type string.
 */
using System;

namespace Analytics.Events.Common
{
    public class YoutubeParsingIssueEvent : IEvent
    {
        public YoutubeParsingIssueEvent(Uri url,
                                        string type)
        {
            Url = url;
            Type = type;
        }

        public Uri Url { get; }
        public string Type { get; }
    }
}
