/*
 * Settings for sending analytics: a permission flag that stays false unless set, and a chunk size
 * that defaults to 50.
 */
namespace Analytics.AnalyticsProperties
{
    public class AnalyticsProperties
    {
        public bool AllowedSendToServer { get; set; }
        public int ChunkSize { get; set; } = 50;
    }
}
