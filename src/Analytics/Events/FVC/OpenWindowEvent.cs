/*
 * Analytics event recording a window name given to its constructor.
 */
namespace Analytics.Events.FVC
{
    public class OpenWindowEvent : IEvent
    {
        public OpenWindowEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
