/*
 * Records session start with each experiment key-value pair copied into a private list, so later
 * dictionary changes do not reach the event; unlike the other session start event it has no
 * creation time.
 */
using System.Collections.Generic;
using Analytics.Events.Common;

namespace Analytics.Events.FVD
{
    public class FvdStartSessionEvent : IEvent
    {
        private readonly List<RollExperimentEvent.SettedVariant> _experimentVariants = new List<RollExperimentEvent.SettedVariant>();

        public FvdStartSessionEvent(Dictionary<string, string> settedVariants)
        {
            foreach (var kvp in settedVariants)
            {
                _experimentVariants.Add(new RollExperimentEvent.SettedVariant(kvp.Key, kvp.Value));
            }
        }

        /// <summary>
        /// Each read wraps the same list in a new anonymous object.
        /// </summary>
        public object Parameters => new
        {
            ExperimentVariants = _experimentVariants
        };
    }
}
