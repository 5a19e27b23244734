/*
 * Analytics event carrying a wizard session Guid via IWizardSessionId; the value is fixed at
 * construction.
 */
using System;

namespace Analytics.Events.FVC
{
    public class GoldPackShowWizardFromConversionEvent : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public GoldPackShowWizardFromConversionEvent(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }
    }
}
