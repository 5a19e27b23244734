/*
 * JSON body for a YouTube parsing report, serialized with the lowercase keys url, country and
 * type.
 */
using Newtonsoft.Json;

namespace Analytics.RealtimeDiagnostics
{
    public class YoutubeParsingIssue
    {
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }
        
        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
