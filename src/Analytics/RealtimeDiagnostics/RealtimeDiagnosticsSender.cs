/*
 * Forwards diagnostic events to a realtime diagnostics API as JSON posts, using the staging or
 * production endpoint chosen once at construction from the environment. Send checks the event
 * type. A YouTube parsing issue is turned into a YoutubeParsingIssue, tagged with the country
 * given at construction and posted to the youtube resource. Any other event gets false, leaving it
 * to other senders.
 */
using System;
using System.Net.Http;
using System.Text;
using Analytics.Events.Common;
using Common.Tools;
using Newtonsoft.Json;

namespace Analytics.RealtimeDiagnostics
{
    public class RealtimeDiagnosticsSender : IAnalyticsSender
    {
        private readonly Uri _stagingApiEndpoint = new Uri("http://staging-analytics.dravoto.example/api/v1.0/diagnostics/");
        private readonly Uri _productionApiEndpoint = new Uri("https://analytics.dravoto.example/api/v1.0/diagnostics/");
        private readonly HttpClient _httpClient;
        private readonly string _country;
        private readonly Uri _baseAddress;

        public RealtimeDiagnosticsSender(
            HttpClient httpClient,
            string country,
            IEnvironmentProvider environmentProvider)
        {
            _httpClient = httpClient;
            _baseAddress = GetBaseAddress(environmentProvider);
            _country = country;
        }

        /// <summary>
        /// Returns true only when the event was recognised and a post was started.
        /// </summary>
        public bool Send(IEvent @event)
        {
            switch (@event)
            {
                case YoutubeParsingIssueEvent e:
                {
                    SendYoutubeParsingEvent(e.Url.ToString(), _country, e.Type);
                    break;
                }
                default:
                {
                    return false;
                }
            }
            return true;
        }

        private void SendYoutubeParsingEvent(string url, string country, string issueType)
        {
            var issue = new YoutubeParsingIssue { Url = url, Country = country, Type = issueType };
            var stringContent = new StringContent(JsonConvert.SerializeObject(issue), Encoding.UTF8, "application/json");
            // Both endpoints end in a slash, so the relative "youtube" becomes an extra last
            // segment; the post is not awaited, so Send returns before it completes.
            _httpClient.PostAsync(new Uri(_baseAddress, "youtube"), stringContent);
        }

        private Uri GetBaseAddress(IEnvironmentProvider environmentProvider)
        {
            // Only Stage maps to staging; every other environment uses production.
            if (environmentProvider.GetEnvironment() == ApplicationEnvironment.Stage)
            {
                return _stagingApiEndpoint;
            }

            return _productionApiEndpoint;
        }
    }
}
