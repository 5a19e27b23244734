/*
 * Builds an analytics pipeline on one HttpClient backed by an in-memory server stub, then pushes a
 * fixed series of events through a manager holding five senders. Afterwards it prints each request
 * the stub recorded, so the output shows what the senders sent.
 */
using System;
using System.Net.Http;
using Analytics;
using Analytics.AnalyticsProperties;
using Analytics.Common;
using Analytics.Dravoto;
using Analytics.Events.Common;
using Analytics.Events.FVC;
using Analytics.Events.FVD;
using Analytics.Events.KingLevel;
using Analytics.Funnels;
using Analytics.Google;
using Analytics.RealtimeDiagnostics;
using Analytics.UserBehaviour;
using Common.Tools;
using Stubs;

namespace Example
{
    /// <summary>
    /// Fixed environment for the realtime diagnostics sender; it returns Stage on every call.
    /// </summary>
    internal class StageEnvironment : IEnvironmentProvider
    {
        public ApplicationEnvironment GetEnvironment() => ApplicationEnvironment.Stage;
    }

    internal static class Program
    {
        private static void Main()
        {
            // The stub is built from this JSON string, and the requests it receives are listed
            // from its Requests collection at the end.
            var server = new AnalyticsServerStub("{\"UserBehaviour\": {\"AllowedSendToServer\": true, \"ChunkSize\": 2}}");
            var client = new HttpClient(server);
            // Properties are fetched from the settings URL through the stubbed client, starting
            // from a new AnalyticsProperties instance. The result feeds both the backend sender
            // and the Dravoto sender.
            var properties = new AnalyticsPropertiesProvider(client, new Uri("http://settings.example/analytics.json"))
                .GetAnalyticsProperties(new AnalyticsProperties());

            var timer = new ElapsedTimer();
            var backend = new AccumulativeHttpSender(client, new Uri("http://backend.example/events"), properties);
            var google = new GoogleAnalyticsSender(client, "client-1");
            var analytics = new ProAnalyticsManager(false, new IAnalyticsSender[]
            {
                google,
                new FunnelEventSender(backend, "user-1", "session-1", "FVC", timer),
                new UserBehaviourAnalyticsSender(backend, "user-1", "session-1", "DE", "FVC", timer),
                new DravotoAnalyticsSender(client, "http://dravoto.example/events", "user-1", properties),
                new RealtimeDiagnosticsSender(client, "DE", new StageEnvironment())
            });

            analytics.HandleEvent(new ApplicationOpenedEvent("1.0"));
            analytics.HandleEvent(new FeedbackSentEvent(5));
            analytics.HandleEvent(new ItemAddedSuccessEvent(AddedItemSource.DragAndDrop, AddedItemType.Video));
            analytics.HandleEvent(new PasteUrlEvent("https://video.example/watch"));
            analytics.HandleEvent(new YoutubeParsingIssueEvent(new Uri("https://video.example/watch"), "signature"));
            analytics.HandleEvent(new ExitOfferEventsFactory(App.Fvc).CreateKingLevelOpenedEvent());
            analytics.HandleEvent(new CloseApplicationEvent());
            // This is the only guarded call. An ArgumentException from it is printed, and the run
            // goes on to shutdown.
            try
            {
                analytics.HandleEvent(new AfterConvertationRemoveBrandingShowPurchaseNotificationPopupEvent());
            }
            catch (ArgumentException e)
            {
                Console.WriteLine($"Refused: {e.Message}");
            }

            // Shutdown and disposal run before the listing, so any requests they make are already
            // in server.Requests when it is printed.
            google.HandleApplicationShutdown();
            backend.Dispose();

            foreach (var request in server.Requests)
            {
                Console.WriteLine($"{request.Method} {request.Url} {request.Body}");
            }
        }
    }
}
