/*
 * Onboarding analytics events nested in a container class with no members of its own: a
 * first-start event carrying a SplitTestGroup, and slide events recording a slide number as an
 * int.
 */
using SplitTesting;

namespace Analytics.Events.FVC.SplitTests
{
    public class OnboardingEvents
    {
        public class FirstStartEvent : IEvent
        {
            public FirstStartEvent(SplitTestGroup group)
            {
                Group = group;
            }

            public SplitTestGroup Group { get; private set; }
        }

        public class SlideShownEvent : IEvent
        {
            public SlideShownEvent(int currentSlideNumber)
            {
                CurrentSlideNumber = currentSlideNumber;
            }


            public int CurrentSlideNumber { get; private set; }
        }

        /// <summary>
        /// Stores the constructor's currentSlideIndex in CurrentSlideNumber; unlike the other
        /// properties here, its setter is public.
        /// </summary>
        public class CloseWindowEvent : IEvent
        {
            public CloseWindowEvent(int currentSlideIndex)
            {
                CurrentSlideNumber = currentSlideIndex;
            }

            public int CurrentSlideNumber { get; set; }
        }
    }
}
