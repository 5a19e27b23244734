/*
 * Wizard-session event compared by value: equal WizardSessionId values make two instances equal.
 */
using System;
using System.Collections.Generic;

namespace Analytics.Events.FVC
{
    public class MegaPackShowWizardFromMenuEvent : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public MegaPackShowWizardFromMenuEvent(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }

        /// <summary>
        /// Returns false for null or a different type; otherwise the result is the Guid comparison
        /// of session ids.
        /// </summary>
        public override bool Equals(object obj)
        {
            MegaPackShowWizardFromMenuEvent e = obj as MegaPackShowWizardFromMenuEvent;
            if (e != null)
            {
                return WizardSessionId.Equals(e.WizardSessionId);
            }

            return false;
        }

        /// <summary>
        /// Hash derives only from the session Guid plus a fixed offset, matching the fields Equals
        /// compares.
        /// </summary>
        public override int GetHashCode()
        {
            return -1268064950 + EqualityComparer<Guid>.Default.GetHashCode(WizardSessionId);
        }
    }
}
