/*
 * Immutable event reporting how long a determination took and whether it ended in Success or Fail.
 */
using System;

namespace Analytics.Events.FVC
{
    public class PayabilityRateDeterminationEvent : IEvent
    {
        public PayabilityRateDeterminationEvent(TimeSpan elapsed, DeterminationStatus determinationStatus)
        {
            Elapsed = elapsed;
            Status = determinationStatus;
        }

        public TimeSpan Elapsed { get; }

        public DeterminationStatus Status { get; }
        
        /// <summary>
        /// The enum is nested, so outside code names it
        /// PayabilityRateDeterminationEvent.DeterminationStatus; with default numbering Success is
        /// 0 and Fail is 1.
        /// </summary>
        public enum DeterminationStatus
        {
            Success,
            Fail
        }
    }
}
