/*
 * Wizard-session event compared by value: instances created from the same Guid are equal and
 * produce equal hashes.
 */
using System;
using System.Collections.Generic;

namespace Analytics.Events.FVC
{
    public class RemoveBrandingPackShowWizardFromMenuEvent : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public RemoveBrandingPackShowWizardFromMenuEvent(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }

        /// <summary>
        /// Returns false for null or a non-matching type; otherwise equality rests solely on the
        /// WizardSessionId Guids.
        /// </summary>
        public override bool Equals(object obj)
        {
            RemoveBrandingPackShowWizardFromMenuEvent e = obj as RemoveBrandingPackShowWizardFromMenuEvent;
            if (e != null)
            {
                return WizardSessionId.Equals(e.WizardSessionId);
            }

            return false;
        }

        /// <summary>
        /// Hash uses only the session Guid plus a fixed constant, keeping it consistent with
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return -1268064950 + EqualityComparer<Guid>.Default.GetHashCode(WizardSessionId);
        }
    }
}
