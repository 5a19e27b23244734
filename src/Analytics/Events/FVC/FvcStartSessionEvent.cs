/*
 * Records session start with each experiment key-value pair and a creation time. The constructor
 * copies the dictionary entries into a private list, so later dictionary changes do not reach the
 * event.
 */
using System;
using System.Collections.Generic;
using Analytics.Events.Common;

namespace Analytics.Events.FVC
{
    public class FvcStartSessionEvent : IEvent, IEventWithCreationDateTime
    {
        private readonly List<RollExperimentEvent.SettedVariant> _experimentVariants = new List<RollExperimentEvent.SettedVariant>();

        public FvcStartSessionEvent(Dictionary<string, string> settedVariants, DateTime creationDateTime)
        {
            foreach (var kvp in settedVariants)
            {
                _experimentVariants.Add(new RollExperimentEvent.SettedVariant(kvp.Key, kvp.Value));
            }
            CreationDateTime = creationDateTime;
        }

        /// <summary>
        /// Each read builds a new anonymous wrapper around the same list.
        /// </summary>
        public object Parameters => new
        {
            ExperimentVariants = _experimentVariants
        };

        public DateTime CreationDateTime { get; }
    }
}
