/*
 * Covers small helpers: the provider that reads sending settings with a GET, the cohort date
 * labels, and the exit-offer event factory. The provider gets its JSON through the recording
 * handler. When the expected section is absent or the request fails, it must hand back the
 * defaults object it was given.
 */
using System;
using System.Linq;
using Analytics.Amplitude.Tools;
using Analytics.AnalyticsProperties;
using Analytics.Events.KingLevel;
using Xunit;

namespace Analytics.Tests
{
    public class ToolsTests
    {
        private static readonly Uri SettingsUrl = new Uri("http://settings.example/analytics.json");

        [Fact]
        public void PropertiesAreReadFromTheUserBehaviourSection()
        {
            // The settings come from the UserBehaviour section of the returned JSON.
            var server = new TestServer("{\"UserBehaviour\": {\"AllowedSendToServer\": true, \"ChunkSize\": 7}}");

            var properties = new AnalyticsPropertiesProvider(server.Client, SettingsUrl)
                .GetAnalyticsProperties(new AnalyticsProperties.AnalyticsProperties());

            Assert.True(properties.AllowedSendToServer);
            Assert.Equal(7, properties.ChunkSize);
            Assert.Equal("GET", server.Stub.Requests.Single().Method);
        }

        [Fact]
        public void TheDefaultsComeBackWhenTheSectionIsMissingOrTheRequestFails()
        {
            var defaults = new AnalyticsProperties.AnalyticsProperties { ChunkSize = 3 };
            // Disposing the client makes its request throw, which exercises the failure path.
            // Assert.Same then checks that the very defaults instance comes back.
            var failing = new TestServer().Client;
            failing.Dispose();

            Assert.Same(defaults, new AnalyticsPropertiesProvider(new TestServer("{\"Other\": {}}").Client, SettingsUrl)
                .GetAnalyticsProperties(defaults));
            Assert.Same(defaults, new AnalyticsPropertiesProvider(failing, SettingsUrl).GetAnalyticsProperties(defaults));
        }

        [Fact]
        public void TheCohortWeekRunsMondayToSundayAroundTheStartDate()
        {
            // The start falls late on a Sunday. The week label runs from the Monday six days
            // earlier to that Sunday, in day.month.year form, and the day label stays on the start
            // day despite the late hour.
            var sunday = new CohortProvider(new DateTime(2026, 12, 13, 22, 30, 0));

            Assert.Equal("07.12.2026-13.12.2026", sunday.GetCohortWeek());
            Assert.Equal("13.12.2026", sunday.GetCohortDay());
        }

        [Fact]
        public void EachExitOfferEventCarriesTheFactorysApp()
        {
            // Every factory method must stamp the App passed to the constructor.
            var factory = new ExitOfferEventsFactory(App.Fvd);

            Assert.Equal(App.Fvd, factory.CreateKingLevelOpenedEvent().Application);
            Assert.Equal(App.Fvd, factory.CreateKingLevelClosedEvent().Application);
            Assert.Equal(App.Fvd, factory.CreateKingLevelFastSpringUnlimitedClickEvent().Application);
            Assert.Equal(App.Fvd, factory.CreateKingLevelPayPalUnlimitedClickEvent().Application);
        }
    }
}
