/*
 * Analytics event carrying a wizard session Guid via IWizardSessionId, fixed at construction time.
 */
using System;

namespace Analytics.Events.FVC
{
    public class MegaPackPayPalOneYearClickEvent : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public MegaPackPayPalOneYearClickEvent(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }
    }
}
