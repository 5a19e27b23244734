/*
 * Builds each sender under test on one HttpClient whose handler records requests instead of
 * reaching the network, and offers queries over the recording. Each TestServer owns its own
 * handler and queue, so tests that create one stay apart, while senders made from the same
 * instance share one recording. Fixed URLs and default properties (chunk size 1, sending allowed)
 * make posts immediate unless a test asks otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Web;
using Analytics;
using Analytics.Common;
using Analytics.Dravoto;
using Analytics.Funnels;
using Analytics.Google;
using Analytics.RealtimeDiagnostics;
using Analytics.UserBehaviour;
using Common.Tools;
using Stubs;
using Xunit;

// The toggles are process-wide switches, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Analytics.Tests
{
    /// <summary>
    /// Returns the environment fixed at construction, which lets a test choose the diagnostics
    /// host.
    /// </summary>
    internal class EnvironmentProvider : IEnvironmentProvider
    {
        private readonly ApplicationEnvironment _environment;

        public EnvironmentProvider(ApplicationEnvironment environment)
        {
            _environment = environment;
        }

        public ApplicationEnvironment GetEnvironment() => _environment;
    }

    internal class TestServer
    {
        public const string CollectUrl = "http://www.google-analytics.com/collect";
        public static readonly Uri BackendUrl = new Uri("http://backend.example/events");
        public const string DravotoUrl = "http://dravoto.example/events";

        public AnalyticsServerStub Stub { get; }
        public HttpClient Client { get; }

        public TestServer(string settingsJson = "{}")
        {
            Stub = new AnalyticsServerStub(settingsJson);
            Client = new HttpClient(Stub);
        }

        /// <summary>
        /// Matches by prefix, so requests whose URL extends the given one with a longer path or a
        /// query still count.
        /// </summary>
        public List<ReceivedRequest> To(string url) => Stub.Requests.Where(r => r.Url.StartsWith(url)).ToList();

        /// <summary>
        /// Google hits are form-encoded, so each body is parsed as a query string into name/value
        /// pairs.
        /// </summary>
        public List<NameValueCollection> GoogleHits() => To(CollectUrl).Select(r => HttpUtility.ParseQueryString(r.Body)).ToList();

        /// <summary>
        /// Chunk size 1 by default, so each event posts as soon as it is sent.
        /// </summary>
        public AccumulativeHttpSender Backend(int chunkSize = 1, bool allowed = true) =>
            new AccumulativeHttpSender(Client, BackendUrl, Properties(chunkSize, allowed));

        public static AnalyticsProperties.AnalyticsProperties Properties(int chunkSize = 1, bool allowed = true) =>
            new AnalyticsProperties.AnalyticsProperties { AllowedSendToServer = allowed, ChunkSize = chunkSize };

        public GoogleAnalyticsSender Google() => new GoogleAnalyticsSender(Client, "client-1");

        public RealtimeDiagnosticsSender Diagnostics(ApplicationEnvironment environment) =>
            new RealtimeDiagnosticsSender(Client, "DE", new EnvironmentProvider(environment));

        public List<IAnalyticsSender> AllSenders(GoogleAnalyticsSender google)
        {
            // The funnel and user-behaviour senders share one backend and one timer, so both write
            // through the same batching sender.
            var backend = Backend();
            var timer = new ElapsedTimer();
            return new List<IAnalyticsSender>
            {
                google,
                new FunnelEventSender(backend, "user-1", "session-1", "FVC", timer),
                new UserBehaviourAnalyticsSender(backend, "user-1", "session-1", "DE", "FVC", timer),
                new DravotoAnalyticsSender(Client, DravotoUrl, "user-1", Properties()),
                Diagnostics(ApplicationEnvironment.Production)
            };
        }
    }
}
