/*
 * Forwards each event to every sender unless the user opted out, and throws when no sender reports
 * handling it.
 */
using System;
using System.Collections.Generic;

namespace Analytics
{
    public class ProAnalyticsManager : IAnalytics
    {
        private readonly bool _userHasBlockedSending;
        private readonly IEnumerable<IAnalyticsSender> _senders;
        
        public ProAnalyticsManager(bool userHasBlockedSending, IEnumerable<IAnalyticsSender> senders)
        {
            _senders = senders;
            _userHasBlockedSending = userHasBlockedSending;
        }

        public void HandleEvent(IEvent @event)
        {
            // Returning here skips the unhandled-event check too, so unmapped events go unnoticed
            // while sending is blocked.
            if (_userHasBlockedSending)
            {
                return;
            }

            var handled = false;
            foreach (var sender in _senders)
            {
                // The non-short-circuiting |= makes every sender still receive the event after one
                // has handled it.
                handled |= sender.Send(@event);
            }

            if (!handled)
            {
                // An empty sender collection leaves handled false, so every event throws.
                throw new ArgumentException("Event was not added to one of mappings! Please, consider adding event to mappings.");
            }
        }
    }
}
