/*
 * Translates application events into JSON records and posts them to one configured backend URL.
 * Send matches the event's runtime type against three known types, builds a DravotoAnalyticsEvent
 * with the stored user id and a fixed event_type string, and passes it to
 * SendDravotoAnalyticsEvent. Whether anything is posted is decided once, in the constructor.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Analytics.Events;
using Analytics.Events.FVC;
using Analytics.Events.FVD;

namespace Analytics.Dravoto
{
    public class DravotoAnalyticsSender : IAnalyticsSender
    {
        private readonly HttpClient _httpClient;
        private readonly string _backendUrl;
        private readonly string _userId;
        private readonly bool _isAllowedSendToServer;

        public DravotoAnalyticsSender(HttpClient httpClient, string backendUrl, string userId, AnalyticsProperties.AnalyticsProperties analyticProperties)
        {
            _httpClient = httpClient;
            _backendUrl = backendUrl;
            _userId = userId;
            // The flag is copied as a bool here, so later changes to the properties object do not
            // affect this sender.
            _isAllowedSendToServer = analyticProperties.AllowedSendToServer;
        }

        /// <summary>
        /// Returns true for the three handled types even when posting is disabled, and false for
        /// any other event, which is ignored.
        /// </summary>
        public bool Send(IEvent @event)
        {
            switch (@event)
            {
                case ConvertWithFileEvent convertWithFileEvent:
                    SendDravotoAnalyticsEvent(new DravotoAnalyticsEvent(_userId, "convert_with", convertWithFileEvent.MediaDescription));
                    break;
                case OpenWithFileEvent openWithFileEvent:
                    SendDravotoAnalyticsEvent(new DravotoAnalyticsEvent(_userId, "open_with", openWithFileEvent.MediaDescription));
                    break;
                case PasteUrlEvent pasteUrlEvent:
                    SendDravotoAnalyticsEvent(new DravotoAnalyticsEvent(_userId, "paste_url", pasteUrlEvent.Url));
                    break;
                default:
                    return false;
            }
            return true;
        }

        private void SendDravotoAnalyticsEvent(DravotoAnalyticsEvent @event)
        {
            if (_isAllowedSendToServer)
            {
                var content = new StringContent(@event.ToJson());
                // The post is not awaited, so Send returns before the request completes; the
                // continuation runs only if the request faults.
                _httpClient.PostAsync(_backendUrl, content).ContinueWith(task => { }, TaskContinuationOptions.OnlyOnFaulted);
            }
        }
    }
}
