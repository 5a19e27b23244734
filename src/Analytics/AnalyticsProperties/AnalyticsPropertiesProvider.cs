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

        public AnalyticsProperties GetAnalyticsProperties(
                AnalyticsProperties
                        defaulValueProperties)
        {
            var responseResult =
                    defaulValueProperties;

            try
            {
                var response =
                        _client.GetStringAsync(
                                _analyticsSettingsUri);
                var
                        haveExitOfferSetting =
                                JObject.Parse(response
                                                .Result);
                responseResult =
                        JsonConvert.DeserializeObject<AnalyticsProperties>(haveExitOfferSetting["UserBehaviour"].ToString())
                        ??
                        defaulValueProperties;
            }
            catch (Exception)
            {
            }
            return
                    responseResult;
        }
    }
}
