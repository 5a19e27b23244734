/*
 * Analytics event holding a wizard session Guid via IWizardSessionId, set once in the constructor.
 */
using System;

namespace Analytics.Events.FVC
{
    public class SuperSalePackShowOfferEvent : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public SuperSalePackShowOfferEvent(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }
    }
}
