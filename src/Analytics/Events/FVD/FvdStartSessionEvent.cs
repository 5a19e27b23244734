using System.Collections.Generic;
using Analytics.Events.Common;
using Newtonsoft.Json;

namespace Analytics.Events.FVD
{
    public class FvdStartSessionEvent : IEvent
    {
        private readonly List<RollExperimentEvent.SettedVariant> _list = new List<RollExperimentEvent.SettedVariant>();

        public FvdStartSessionEvent(Dictionary<string, string> settedVariants)
        {
            _list.Clear();
            foreach (var kvp in settedVariants)
            {
                _list.Add(new RollExperimentEvent.SettedVariant(kvp.Key, kvp.Value));
            }
        }

        public object Parameters => new
        {
            ExperimentVariants = _list
        };
    }
}
