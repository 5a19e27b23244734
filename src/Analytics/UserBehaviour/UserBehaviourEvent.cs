/*
 * Immutable record of one user action, holding user, session, event name and label, country and
 * elapsed time as strings that are set only through a constructor.
 */
namespace Analytics.UserBehaviour
{
    public class UserBehaviourEvent
    {
        public string UserId { get; }
        public string SessionId { get; }
        public string EventName { get; }
        public string EventLabel { get; }
        public string UserCountry { get; }
        /// <summary>
        /// Kept as text, so the caller decides its format and unit.
        /// </summary>
        public string ElapsedTime { get; }

        /// <summary>
        /// Overload for events without a label; it chains to the full constructor with an empty
        /// EventLabel, never null.
        /// </summary>
        public UserBehaviourEvent(
            string userId,
            string sessionId,
            string eventName, 
            string userCountry,
            string elapsedTime)
            : this(
                userId,
                sessionId,
                eventName,
                string.Empty,
                userCountry,
                elapsedTime)
        {
        }
        public UserBehaviourEvent(
            string userId,
            string sessionId,
            string eventName,
            string eventLabel,
            string userCountry,
            string elapsedTime) 
        {
            UserId = userId;
            SessionId = sessionId;
            EventName = eventName;
            EventLabel = eventLabel;
            UserCountry = userCountry;
            ElapsedTime = elapsedTime;
        }
    }
}
