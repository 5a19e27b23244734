/*
 * Wizard-session event with value equality: two instances are equal whenever their WizardSessionId
 * values match, so duplicates collapse in sets.
 */
using System;
using System.Collections.Generic;

namespace Analytics.Events.FVC
{
    public class RemoveBrandingPackShowWizardFromOutputProperties : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public RemoveBrandingPackShowWizardFromOutputProperties(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }

        /// <summary>
        /// Null or a different type returns false; a matching instance is compared solely by its
        /// session Guid.
        /// </summary>
        public override bool Equals(object obj)
        {
            RemoveBrandingPackShowWizardFromOutputProperties e = obj as RemoveBrandingPackShowWizardFromOutputProperties;
            if (e != null)
            {
                return WizardSessionId.Equals(e.WizardSessionId);
            }

            return false;
        }

        /// <summary>
        /// Offsets the Guid's hash by a constant; equal session ids therefore always give equal
        /// hashes, as Equals requires.
        /// </summary>
        public override int GetHashCode()
        {
            return -1268064950 + EqualityComparer<Guid>.Default.GetHashCode(WizardSessionId);
        }
    }
}
