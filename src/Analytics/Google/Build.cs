/*
 * Static entry point that returns a fresh Google Analytics form-content builder on every property
 * read.
 */
using Analytics.Google.DSL;

namespace Analytics.Google
{
    internal static class Build
    {
        public static FormUrlEncodedContentForGoogleAnalyticsBuilder HttpContentForGoogleAnalytics
        {
            get
            {
                return new FormUrlEncodedContentForGoogleAnalyticsBuilder();
            }
        }
    }
}
