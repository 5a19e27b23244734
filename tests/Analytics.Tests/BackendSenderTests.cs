/*
 * Exercises the batching HTTP sender and the senders layered on it against a handler that records
 * each request. Each test builds its senders through a fresh TestServer, fires events, then
 * inspects what was captured. Backend posts are parsed as JSON arrays, one array per request, so
 * the number of arrays shows how many batches went out and their contents show the order. The
 * funnel and user-behaviour senders share the batching sender and add their own field names and
 * filtering. The pasted-URL and diagnostics senders post single JSON objects straight through the
 * client.
 */
using System;
using System.Linq;
using Analytics.Dravoto;
using Analytics.Events.Common;
using Analytics.Events.FVC;
using Analytics.Events.FVD;
using Analytics.Funnels;
using Analytics.UserBehaviour;
using Common.Tools;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Analytics.Tests
{
    public class BackendSenderTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own recorder and
        /// captured requests never carry over.
        /// </summary>
        private readonly TestServer _server = new TestServer();

        /// <summary>
        /// Parses every request to the backend URL as one JSON array; a single element in the
        /// result means exactly one batch was posted.
        /// </summary>
        private JArray[] Posted() =>
            _server.To(TestServer.BackendUrl.ToString()).Select(r => JArray.Parse(r.Body)).ToArray();

        [Fact]
        public void EventsWaitForAFullChunkAndGoAsOneArray()
        {
            // With chunk size 3, the first two sends must stay queued, which the empty-requests
            // check proves. The third send triggers one post carrying all three events in send
            // order.
            var backend = _server.Backend(chunkSize: 3);

            backend.Send(new { n = 1 });
            backend.Send(new { n = 2 });
            Assert.Empty(_server.Stub.Requests);
            backend.Send(new { n = 3 });

            Assert.Equal(new[] { 1, 2, 3 }, Posted().Single().Select(e => (int) e["n"]));
        }

        [Fact]
        public void NothingGoesWhenSendingIsNotAllowed()
        {
            // Even with both the immediate and the synchronous flags set, properties that disallow
            // sending mean no request is made.
            var backend = _server.Backend(allowed: false);

            backend.Send(new { n = 1 }, sendRightNow: true, sendSynchronously: true);

            Assert.Empty(_server.Stub.Requests);
        }

        [Fact]
        public void DisposeSendsOnlyWhatWaits()
        {
            // Chunk size 10 leaves the single event waiting, so only disposal can post it.
            var backend = _server.Backend(chunkSize: 10);
            backend.Send(new { n = 1 });

            // A second Dispose, and disposing an unused sender that is not allowed to send, must
            // add nothing; the check expects exactly one batch holding one event.
            backend.Dispose();
            backend.Dispose();
            _server.Backend(allowed: false).Dispose();

            Assert.Equal(1, (int) Posted().Single().Single()["n"]);
        }

        [Fact]
        public void AnAddedItemBecomesAnAddItemFunnelEvent()
        {
            // The funnel sender sits on a chunk-size-1 backend, so each mapped event posts at once
            // as a one-element array.
            var funnel = new FunnelEventSender(_server.Backend(), "user-1", "session-1", "FVC", new ElapsedTimer());

            funnel.Send(new ItemAddedSuccessEvent(AddedItemSource.Clipboard, AddedItemType.Dvd));

            var posted = Posted().Single().Single();
            // The event's source and item type are translated into readable Label and File values,
            // and the user id given to the constructor is attached.
            Assert.Equal("Add item", (string) posted["Name"]);
            Assert.Equal("From clipboard", (string) posted["Label"]);
            Assert.Equal("DVD", (string) posted["Parameters"]["File"]);
            Assert.Equal("user-1", (string) posted["UserId"]);
        }

        [Fact]
        public void AUrlOfUnknownValidityIsNotAFunnelEvent()
        {
            var funnel = new FunnelEventSender(_server.Backend(), "user-1", "session-1", "FVD", new ElapsedTimer());

            // Send still returns true, yet no request is made.
            Assert.True(funnel.Send(new AddUrlToDownloadEvent("https://video.example/watch")));

            Assert.Empty(_server.Stub.Requests);
        }

        [Fact]
        public void ACrashIsSentOncePerSessionAndAtOnce()
        {
            // Chunk size 50 would hold events back, so a post appearing at all shows the crash
            // skips batching. The second crash in the same session is dropped, leaving only the
            // first label.
            var userBehaviour = new UserBehaviourAnalyticsSender(_server.Backend(chunkSize: 50),
                "user-1", "session-1", "DE", "FVC", new ElapsedTimer());

            userBehaviour.Send(new CrashSessionEvent("out of memory"));
            userBehaviour.Send(new CrashSessionEvent("again"));

            var posted = Posted().Single().Single();
            Assert.Equal("Crash app", (string) posted["EventName"]);
            Assert.Equal("out of memory", (string) posted["EventLabel"]);
        }

        [Fact]
        public void TheSessionsCloseIsSentAtOnce()
        {
            var userBehaviour = new UserBehaviourAnalyticsSender(_server.Backend(chunkSize: 50),
                "user-1", "session-1", "DE", "FVC", new ElapsedTimer());

            // The window-close event would wait in the 50-slot chunk, but the session close forces
            // it out; both arrive in one array, in send order.
            userBehaviour.Send(new CloseWindowEvent("Main"));
            userBehaviour.Send(new CloseSessionEvent());

            Assert.Equal(new[] { "Close window", "Close Session" },
                Posted().Single().Select(e => (string) e["EventName"]));
        }

        [Fact]
        public void APastedUrlIsPostedToDravoto()
        {
            // The second sender's properties disallow sending, so only the first user's paste
            // arrives. Its body is a flat object with user_guid, event_type and event_description.
            new DravotoAnalyticsSender(_server.Client, TestServer.DravotoUrl, "user-1", TestServer.Properties())
                .Send(new PasteUrlEvent("https://video.example/watch"));
            new DravotoAnalyticsSender(_server.Client, TestServer.DravotoUrl, "user-2", TestServer.Properties(allowed: false))
                .Send(new PasteUrlEvent("https://video.example/other"));

            var posted = JObject.Parse(_server.To(TestServer.DravotoUrl).Single().Body);
            Assert.Equal("user-1", (string) posted["user_guid"]);
            Assert.Equal("paste_url", (string) posted["event_type"]);
            Assert.Equal("https://video.example/watch", (string) posted["event_description"]);
        }

        [Theory]
        [InlineData(ApplicationEnvironment.Stage, "http://staging-analytics.dravoto.example/api/v1.0/diagnostics/youtube")]
        [InlineData(ApplicationEnvironment.Production, "https://analytics.dravoto.example/api/v1.0/diagnostics/youtube")]
        public void AYoutubeParsingIssueGoesToTheDiagnosticsHostOfTheEnvironment(ApplicationEnvironment environment, string url)
        {
            // Each environment maps to its own diagnostics host. The body carries the URL, the
            // country handed to the sender by TestServer, and the issue type.
            _server.Diagnostics(environment)
                .Send(new YoutubeParsingIssueEvent(new Uri("https://video.example/watch"), "signature"));

            var request = _server.Stub.Requests.Single();
            var posted = JObject.Parse(request.Body);
            Assert.Equal(url, request.Url);
            Assert.Equal("https://video.example/watch", (string) posted["url"]);
            Assert.Equal("DE", (string) posted["country"]);
            Assert.Equal("signature", (string) posted["type"]);
        }
    }
}
