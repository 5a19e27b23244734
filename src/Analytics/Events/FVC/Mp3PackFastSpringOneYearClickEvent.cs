using Analytics.Events;

namespace Analytics.Events.FVC
{
    public class Mp3PackFastSpringOneYearClickEvent : IEvent
    {
    }
}
