/*
 * Wizard-session event with value equality: equal WizardSessionId values make two instances equal.
 */
using System;
using System.Collections.Generic;

namespace Analytics.Events.FVC
{
    public class SubtitlesPackShowWizardFromMenuEvent : IEvent, IWizardSessionId
    {
        public Guid WizardSessionId { get; private set; }

        public SubtitlesPackShowWizardFromMenuEvent(Guid wizardSessionId)
        {
            WizardSessionId = wizardSessionId;
        }

        /// <summary>
        /// Null or an unrelated type gives false; otherwise only the two session Guids are
        /// compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            SubtitlesPackShowWizardFromMenuEvent e = obj as SubtitlesPackShowWizardFromMenuEvent;
            if (e != null)
            {
                return WizardSessionId.Equals(e.WizardSessionId);
            }

            return false;
        }

        /// <summary>
        /// A constant plus the Guid hash, so events that Equals treats as the same always hash the
        /// same.
        /// </summary>
        public override int GetHashCode()
        {
            return -1268064950 + EqualityComparer<Guid>.Default.GetHashCode(WizardSessionId);
        }
    }
}
