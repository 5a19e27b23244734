using System;
using System.Collections.Generic;
using Analytics.Events.Common;
using Newtonsoft.Json;

namespace Analytics.Events.FVC
{
    public class FvcStartSessionEvent : IEvent, IEventWithCreationDateTime
    {
        private readonly List<RollExperimentEvent.SettedVariant> _list = new List<RollExperimentEvent.SettedVariant>();

        public FvcStartSessionEvent(Dictionary<string, string> settedVariants, DateTime creationDateTime)
        {
            _list.Clear();
            foreach (var kvp in settedVariants)
            {
                _list.Add(new RollExperimentEvent.SettedVariant(kvp.Key, kvp.Value));
            }
            CreationDateTime = creationDateTime;
        }

        public object Parameters => new
        {
            ExperimentVariants = _list
        };

        public DateTime CreationDateTime { get; }
    }
}
