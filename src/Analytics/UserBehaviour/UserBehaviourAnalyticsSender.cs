/*
 * Turns known events into UserBehaviourEvent records that carry user, session, country and a
 * formatted elapsed time, and passes them to an AccumulativeHttpSender. Send formats the timer
 * reading once, picks a case by runtime type, and returns false only for unmatched types.
 * Close-session and crash events ask for immediate, synchronous delivery. At most one crash record
 * is sent per instance.
 */
using System;
using Analytics.Common;
using Analytics.Events.Common;
using Analytics.Events.FVC;

namespace Analytics.UserBehaviour
{
    public class UserBehaviourAnalyticsSender : IAnalyticsSender
    {
        private readonly AccumulativeHttpSender _accumulativeHttpSender;
        private readonly string _userId;
        private readonly string _sessionId;
        private readonly string _userCountry;
        private readonly string _applicationName;
        private readonly IElapsedTimer _elapsedTimer;
        /// <summary>
        /// Set by the first crash event; later crash events still match their case but send
        /// nothing.
        /// </summary>
        private bool _sentCrash;

        public UserBehaviourAnalyticsSender(AccumulativeHttpSender accumulativeHttpSender, string userId, string sessionId, string userCountry, string applicationName, IElapsedTimer elapsedTimer)
        {
            _accumulativeHttpSender = accumulativeHttpSender;
            _userId = userId;
            _sessionId = sessionId;
            _userCountry = userCountry;
            _applicationName = applicationName;
            _elapsedTimer = elapsedTimer;
        }

        public bool Send(IEvent @event)
        {
            var elapsedTimeSpan = TimeSpan.FromMilliseconds(_elapsedTimer.GetElapsedMillis());
            // The "g" format with invariant culture gives the short general form. For example,
            // 3,723,000 ms becomes "1:02:03"; days and fractional seconds appear only when
            // nonzero, and the decimal separator stays a period whatever the machine's locale.
            var elapsedTimeString = elapsedTimeSpan.ToString("g", System.Globalization.CultureInfo.InvariantCulture);

            switch (@event)
            {
                case ApplicationOpenedEvent _:
                    // Five-argument records carry only a name. Six-argument ones, like the
                    // GoldPack cases, also pass a descriptive string between the name and the
                    // country.
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, $"Open {_applicationName}", _userCountry, elapsedTimeString));
                    break;
                case CustomWatermarkShowBannerEvent _:
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Show CustomerWatermark notification popup", _userCountry, elapsedTimeString));
                    break;
                case GoldPackShowWizardFromCustomWatermarkEvent _:
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Show GoldPack purchase form", "From CustomerWatermark notification popup", _userCountry, elapsedTimeString));
                    break;

                // Both FastSpring click variants, unlimited and one-year, produce the same record
                // tagged "FS"; the PayPal variants below produce "PP".
                case GoldPackFastSpringUnlimitedClickEvent _:
                case GoldPackFastSpringOneYearClickEvent _:
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Go to the payment system", "FS", _userCountry, elapsedTimeString));
                    break;

                case GoldPackPayPalUnlimitedClickEvent _:
                case GoldPackPayPalOneYearClickEvent _:
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Go to the payment system", "PP", _userCountry, elapsedTimeString));
                    break;

                case OpenWindowEvent openWindowEvent:
                    // The window's own Name is passed through as the descriptive string, and the
                    // same holds for the close case.
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Open window", openWindowEvent.Name, _userCountry, elapsedTimeString));
                    break;
                case CloseWindowEvent closeWindowEvent:
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Close window", closeWindowEvent.Name, _userCountry, elapsedTimeString));
                    break;
                case CommandExecutionStartedEvent commandExecutionStartedEvent:
                    // Only the command's name is recorded, at the moment the command starts.
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Execute command", commandExecutionStartedEvent.CommandName, _userCountry, elapsedTimeString));
                    break;
                case CloseSessionEvent _:
                    // Asks for immediate, synchronous delivery so the close record is not left in
                    // the accumulated batch.
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Close Session", _userCountry, elapsedTimeString), sendRightNow: true, sendSynchronously: true);
                    break;
                case CrashSessionEvent crashSessionEvent:
                    if (_sentCrash)
                    {
                        break;
                    }

                    // The flag is set before sending, so a crash event that arrives while this
                    // send runs is also dropped.
                    _sentCrash = true;
                    // The crash message is the descriptive string, with the same immediate,
                    // synchronous flags as the close case.
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Crash app", crashSessionEvent.Message, _userCountry, elapsedTimeString), sendRightNow: true, sendSynchronously: true);
                    break;
                case ConvertationWindowMinimizeEvent _:
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Minimize Convertation Window", _userCountry, elapsedTimeString));
                    break;
                case ConvertationWindowLostFocusEvent _:
                    SendEvent(new UserBehaviourEvent(_userId, _sessionId, "Convertation window lost focus", _userCountry, elapsedTimeString));
                    break;
                default:
                    // Unmatched types send nothing and report false.
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The defaults give batched, non-synchronous delivery; only the close and crash cases
        /// override them.
        /// </summary>
        private void SendEvent(UserBehaviourEvent @event, bool sendRightNow = false, bool sendSynchronously = false)
        {
            _accumulativeHttpSender.Send(@event, sendRightNow, sendSynchronously);
        }
    }
}
