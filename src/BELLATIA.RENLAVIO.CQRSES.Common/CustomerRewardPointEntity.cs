/*
 * Holds one award of reward points to a customer, with when it was given.
 */
using System;

namespace BELLATIA.RENLAVIO.CQRSES.Common
{
    public class CustomerRewardPointEntity
    {
        public int Id { get; set; }

        /// <summary>
        /// Matches a customer's Id, as the sample rewards do.
        /// </summary>
        public int CustomerId { get; set; }

        public DateTime Timestamp { get; set; } 

        public int Points { get; set; }
    }
}
