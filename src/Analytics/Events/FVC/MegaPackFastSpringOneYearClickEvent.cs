/*
 * Analytics event holding a wizard session Guid via IWizardSessionId, assigned in the constructor.
 */
using System;

namespace Analytics.Events.FVC
{
    public class MegaPackFastSpringOneYearClickEvent : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public MegaPackFastSpringOneYearClickEvent(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }
    }
}
