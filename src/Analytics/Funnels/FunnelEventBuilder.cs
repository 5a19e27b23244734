/*
 * Fluent builder for FunnelEvent. Create fixes the user, session and application; each With method
 * sets one more value on the same instance and returns it. An implicit conversion then produces
 * the FunnelEvent, so a chain can be passed wherever a FunnelEvent is expected. Values that are
 * never set keep their defaults: null name, label and parameters, zero elapsed time and parameters
 * version 1.
 */
namespace Analytics.Funnels
{
    public class FunnelEventBuilder
    {
        private readonly string _userId;
        private readonly string _sessionId;
        private readonly string _application;
        private string _eventName;
        private string _eventLabel;
        private long _elapsed;
        private object _parameters;
        private int _parametersVersion;

        private FunnelEventBuilder(string userId, string sessionId, string application)
        {
            _userId = userId;
            _sessionId = sessionId;
            _application = application;
            // Starting at version 1 means an event built without any WithParameters call still
            // reports version 1.
            _parametersVersion = 1;
        }

        public FunnelEventBuilder WithName(string name)
        {
            _eventName = name;
            return this;
        }

        public FunnelEventBuilder WithLabel(string label)
        {
            _eventLabel = label;
            return this;
        }

        public FunnelEventBuilder WithElapsedTime(long elapsed)
        {
            _elapsed = elapsed;
            return this;
        }

        public FunnelEventBuilder WithParameters(object parameters)
        {
            // Always resets the version to 1, overriding any version set by an earlier
            // WithParameters call on the same builder.
            return WithParameters(parameters, 1);
        }

        public FunnelEventBuilder WithParameters(object parameters, int parametersVersion)
        {
            _parameters = parameters;
            _parametersVersion = parametersVersion;
            return this;
        }

        public static FunnelEventBuilder Create(string userId, string sessionId, string application)
        {
            return new FunnelEventBuilder(userId, sessionId, application);
        }

        /// <summary>
        /// Copies the builder's current fields each time it runs and does not reset the builder, so
        /// converting twice yields two separate events with equal values.
        /// </summary>
        public static implicit operator FunnelEvent(FunnelEventBuilder builder)
        {
            return new FunnelEvent(builder._userId, builder._sessionId, builder._application, builder._eventName, builder._eventLabel, builder._elapsed, builder._parametersVersion, builder._parameters);
        }
    }
}
