/*
 * Event raised when the application opens, carrying the application version.
 */
namespace Analytics.Events.Common
{
    public class ApplicationOpenedEvent : IEvent
    {
        private readonly string _applicationVersion;

        public ApplicationOpenedEvent(string applicationVersion)
        {
            _applicationVersion = applicationVersion;
        }

        /// <summary>
        /// Builds a new anonymous object on every read, holding only the version captured at
        /// construction.
        /// </summary>
        public object Parameters => new
                                    {
                                        applicationVersion = _applicationVersion
                                    };

        /// <summary>
        /// Fixed at 2 for every instance of this event.
        /// </summary>
        public int ParametersVersion => 2;
    }
}
