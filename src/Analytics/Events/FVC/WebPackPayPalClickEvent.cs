/*
 * Analytics event pairing a wizard session Guid with an offer-type string, both fixed by the
 * constructor.
 */
using System;

namespace Analytics.Events.FVC
{
    public class WebPackPayPalClickEvent : IEvent, IWizardSessionId
    {
        public WebPackPayPalClickEvent(Guid wizardSessionId, string offerType)
        {
            WizardSessionId = wizardSessionId;
            OfferType = offerType;
        }

        public Guid WizardSessionId { get; private set; }

        public string OfferType { get; private set; }
    }
}
