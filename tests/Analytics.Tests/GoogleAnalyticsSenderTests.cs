/*
 * Checks which Google Analytics hits the sender produces for each event type. Each POST body to
 * the collect URL is parsed as a query string, so assertions read protocol fields such as tid,
 * cid, ec, ea and el. Some events are held until HandleApplicationShutdown, so the Send helper
 * always ends with that call. Toggle-dependent cases turn an AppContext switch on around the call
 * and off afterwards.
 */
using System;
using System.Linq;
using Analytics.Events.FVC;
using Analytics.Events.FVD;
using Analytics.Events.FVD.AdvancedCrossSaleSplitTest;
using Analytics.Events.KingLevel;
using Analytics.Events.ProductUpdater;
using SplitTesting;
using Xunit;

namespace Analytics.Tests
{
    public class GoogleAnalyticsSenderTests
    {
        private readonly TestServer _server = new TestServer();

        /// <summary>
        /// Sends every event through one sender and asserts each is accepted. It then calls
        /// shutdown so that held-back hits are posted before the checks run.
        /// </summary>
        private void Send(params IEvent[] events)
        {
            var google = _server.Google();
            foreach (var @event in events)
            {
                Assert.True(google.Send(@event));
            }
            google.HandleApplicationShutdown();
        }

        /// <summary>
        /// The reset sits in finally because switches are process-wide; a throwing action must not
        /// leave one set for later tests.
        /// </summary>
        private static void WithSwitch(string toggle, Action action)
        {
            AppContext.SetSwitch(toggle, true);
            try
            {
                action();
            }
            finally
            {
                AppContext.SetSwitch(toggle, false);
            }
        }

        [Fact]
        public void AMappedEventIsPostedToTheCollectUrl()
        {
            Send(new FeedbackSentEvent(4));

            // Expects a version-1 event hit, with the feedback score carried as the label text.
            var hit = _server.GoogleHits().Single();
            Assert.Equal("POST", _server.To(TestServer.CollectUrl).Single().Method);
            Assert.Equal("1", hit["v"]);
            Assert.Equal("event", hit["t"]);
            Assert.Equal("YOUR_GOLD_PACK_SALES_PIPELINE_TRACKING_ID", hit["tid"]);
            Assert.Equal("client-1", hit["cid"]);
            Assert.Equal("NPS", hit["ec"]);
            Assert.Equal("send_feedback", hit["ea"]);
            Assert.Equal("4", hit["el"]);
        }

        [Fact]
        public void AWizardSessionEventIsSentOncePerWizardSession()
        {
            var first = Guid.NewGuid();

            // Two events share a wizard id and one has a new id, giving two hits: a repeat within
            // one wizard session is dropped.
            Send(new GoldPackShowWizardFromMenuEvent(first),
                new GoldPackShowWizardFromMenuEvent(first),
                new GoldPackShowWizardFromMenuEvent(Guid.NewGuid()));

            Assert.Equal(2, _server.GoogleHits().Count);
        }

        [Fact]
        public void ADelayedEventIsSentAtShutdownOnlyWhenItNeedsToBe()
        {
            // Only the first of two show events is marked NeedToSend, and only after it was sent,
            // so the flag must be read at shutdown. Nothing is posted before shutdown, and exactly
            // one hit is posted after it.
            var google = _server.Google();
            var shown = new MegaPackAdvertisingShow();
            google.Send(shown);
            google.Send(new MegaPackAdvertisingShow());
            shown.NeedToSend = true;
            Assert.Empty(_server.Stub.Requests);

            google.HandleApplicationShutdown();

            var hit = _server.GoogleHits().Single();
            Assert.Equal("Mega Pack", hit["ec"]);
            Assert.Equal("show_banner", hit["ea"]);
        }

        [Fact]
        public void TheFvdLaunchStartsASessionInTheCategoryOfItsVersion()
        {
            Send(new FvdApplicationLaunchEvent("FVD", "4.1"));
            // With the toggle on, the same event lands in a different category. In both cases cd1
            // and cd2 carry the app name and version, and sc=start opens a session.
            WithSwitch("FreeFvdConfigToggle", () => Send(new FvdApplicationLaunchEvent("FVD", "4.1")));

            var hits = _server.GoogleHits();
            Assert.Equal(new[] { "Launch", "Launch_free" }, hits.Select(h => h["ec"]));
            Assert.All(hits, h =>
            {
                Assert.Equal("FVD", h["cd1"]);
                Assert.Equal("4.1", h["cd2"]);
                Assert.Equal("start", h["sc"]);
            });
        }

        [Fact]
        public void APastedUrlIsCountedOnlyForTheFreeDownloader()
        {
            // Without the web-downloader toggle the paste makes no request, although the helper's
            // assert shows Send still returned true.
            Send(new PasteUrlEvent("https://video.example/watch"));
            Assert.Empty(_server.Stub.Requests);

            WithSwitch("FreeFvdForWebDownloaderConfigToggle", () => Send(new PasteUrlEvent("https://video.example/watch")));

            Assert.Equal("video_export", _server.GoogleHits().Single()["ea"]);
        }

        [Fact]
        public void AnExitOfferEventGoesToTheTrackingIdOfItsApp()
        {
            // Each factory's App picks the tracking id: the Fvc event and the Fvd event go to
            // different ids, under one shared category.
            Send(new ExitOfferEventsFactory(App.Fvc).CreateKingLevelOpenedEvent(),
                new ExitOfferEventsFactory(App.Fvd).CreateKingLevelClosedEvent());

            var hits = _server.GoogleHits();
            Assert.Equal(new[] { "YOUR_GOLD_PACK_SALES_PIPELINE_TRACKING_ID", "YOUR_FVD_PREMIUM_PACK_TRACKING_ID" },
                hits.Select(h => h["tid"]));
            Assert.Equal(new[] { "exit_popup_show", "exit_popup_closed" }, hits.Select(h => h["ea"]));
            Assert.All(hits, h => Assert.Equal("Exit Popup", h["ec"]));
        }

        [Fact]
        public void ASplitTestEventCarriesTheGroupNameInItsLabel()
        {
            // The label is the bare group name for the first-open event. For the discount event it
            // is the offer name and the group joined by an underscore.
            Send(new FvdFirstOpenEvent(new SplitTestGroup("A")),
                new AdvancedCrossSaleSplitTestFvdShowDiscountOfferEvent("premium", new SplitTestGroup("B")));

            Assert.Equal(new[] { "A", "premium_B" }, _server.GoogleHits().Select(h => h["el"]));
        }

        [Fact]
        public void ACategoryIsCutTo150AsciiBytes()
        {
            // A 200-character category arrives cut to its first 150 characters; the input is all
            // ASCII, so characters and bytes count the same.
            Send(new CustomProductUpdaterEvent(new string('c', 200), "update"));

            Assert.Equal(new string('c', 150), _server.GoogleHits().Single()["ec"]);
        }
    }
}
