/*
 * Fetches analytics settings from a remote JSON document and falls back to caller-supplied
 * defaults when anything goes wrong. The request runs synchronously, and only the "UserBehaviour"
 * object of the response is mapped onto AnalyticsProperties.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Analytics.AnalyticsProperties
{
    public class AnalyticsPropertiesProvider
    {
        private readonly HttpClient _client;
        private readonly Uri _analyticsSettingsUri;

        public AnalyticsPropertiesProvider(HttpClient client,
                                           Uri analyticsSettingsUri)
        {
            _client = client;
            _analyticsSettingsUri = analyticsSettingsUri;
        }

        public AnalyticsProperties GetAnalyticsProperties(AnalyticsProperties defaultValueProperties)
        {
            var responseResult = defaultValueProperties;

            try
            {
                // Reading Result blocks the calling thread until the download finishes. Errors
                // surface here as exceptions and end in the catch below.
                var response = _client.GetStringAsync(_analyticsSettingsUri);
                var settings = JObject.Parse(response.Result);
                // A missing "UserBehaviour" key yields null from the indexer, so ToString throws
                // and the defaults are kept. A JSON null deserializes to null and is replaced by
                // the defaults through the ?? operator.
                responseResult = JsonConvert.DeserializeObject<AnalyticsProperties>(settings["UserBehaviour"].ToString())
                                 ?? defaultValueProperties;
            }
            catch (Exception)
            {
            }
            return responseResult;
        }
    }
}
