/*
 * Analytics event exposing a wizard session Guid through IWizardSessionId, set once by the
 * constructor.
 */
using System;

namespace Analytics.Events.FVC
{
    public class MegaPackFastSpringUnlimitedClickEvent : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public MegaPackFastSpringUnlimitedClickEvent(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }
    }
}
