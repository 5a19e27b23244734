/*
 * Checks the manager that passes each event to a list of senders, and the one-time wrapper around
 * it. A true first constructor argument blocks all sending. Each test wires senders from
 * TestServer and keeps its own reference to the Google sender, so it can flush held hits with
 * HandleApplicationShutdown. It then counts which events reached each endpoint.
 */
using System;
using System.Linq;
using Analytics.Events.Common;
using Analytics.Events.FVC;
using Analytics.Events.FVD;
using Analytics.Google;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Analytics.Tests
{
    public class ProAnalyticsManagerTests
    {
        [Fact]
        public void EachEventReachesEverySenderThatMapsIt()
        {
            var server = new TestServer();
            var google = server.Google();
            // The backend chunk size is 1, so each funnel or user-behaviour entry is its own
            // request. Funnel entries name the event in Name, user-behaviour entries in EventName.
            var analytics = new ProAnalyticsManager(false, server.AllSenders(google));

            analytics.HandleEvent(new ApplicationOpenedEvent("1.2"));
            analytics.HandleEvent(new FeedbackSentEvent(5));
            analytics.HandleEvent(new PasteUrlEvent("https://video.example/watch"));
            analytics.HandleEvent(new YoutubeParsingIssueEvent(new Uri("https://video.example/watch"), "signature"));
            google.HandleApplicationShutdown();

            // Each backend request is parsed and expected to hold exactly one entry, and its name
            // is taken from Name or, failing that, EventName.
            var backendNames = server.To(TestServer.BackendUrl.ToString())
                .Select(r => (JObject) JArray.Parse(r.Body).Single())
                .Select(e => (string) (e["Name"] ?? e["EventName"]));
            // The open event yields two backend entries across the two backend-based senders.
            // Feedback reaches only Google, the paste only the pasted-URL endpoint, and the
            // parsing issue only the production diagnostics host.
            Assert.Equal(new[] { "Open Application", "Open FVC" }, backendNames);
            Assert.Equal("send_feedback", server.GoogleHits().Single()["ea"]);
            Assert.Single(server.To(TestServer.DravotoUrl));
            Assert.Single(server.To("https://analytics.dravoto.example/api/v1.0/diagnostics/youtube"));
        }

        [Fact]
        public void NothingIsSentWhenTheUserBlockedSending()
        {
            var server = new TestServer();
            var google = server.Google();
            // When true, nothing is posted, and even an event no sender maps goes through without
            // throwing.
            var analytics = new ProAnalyticsManager(true, server.AllSenders(google));

            analytics.HandleEvent(new FeedbackSentEvent(5));
            analytics.HandleEvent(new AfterConvertationRemoveBrandingShowPurchaseNotificationPopupEvent());
            google.HandleApplicationShutdown();

            Assert.Empty(server.Stub.Requests);
        }

        [Fact]
        public void AnEventThatNoSenderMapsIsRefused()
        {
            var server = new TestServer();
            var analytics = new ProAnalyticsManager(false, server.AllSenders(server.Google()));

            // With sending allowed, an event that no sender handles raises ArgumentException.
            Assert.Throws<ArgumentException>(() =>
                analytics.HandleEvent(new AfterConvertationRemoveBrandingShowPurchaseNotificationPopupEvent()));
        }

        [Fact]
        public void OneTimeAnalyticsPassesOnOnlyTheFirstEventOfEachType()
        {
            var server = new TestServer();
            var google = server.Google();
            // The wrapper keys on event type. The second feedback event is dropped even though its
            // score differs, while an event of another type still passes.
            var analytics = new OneTimeAnalytics(new ProAnalyticsManager(false, new[] { google }));

            analytics.HandleEvent(new FeedbackSentEvent(5));
            analytics.HandleEvent(new FeedbackSentEvent(1));
            analytics.HandleEvent(new FeedbackBannerShownEvent());
            google.HandleApplicationShutdown();

            Assert.Equal(new[] { "send_feedback", "show_banner" }, server.GoogleHits().Select(h => h["ea"]));
        }
    }
}
