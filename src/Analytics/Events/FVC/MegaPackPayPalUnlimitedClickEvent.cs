/*
 * Analytics event holding a wizard session Guid through IWizardSessionId, assigned in its
 * constructor.
 */
using System;

namespace Analytics.Events.FVC
{
    public class MegaPackPayPalUnlimitedClickEvent : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public MegaPackPayPalUnlimitedClickEvent(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }
    }
}
