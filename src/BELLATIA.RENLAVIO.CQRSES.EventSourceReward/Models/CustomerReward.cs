/*
 * Holds one customer's running points total, stored as a row of cqrses-reward-query keyed by
 * CustomerId.
 */
using Amazon.DynamoDBv2.DataModel;

namespace BELLATIA.RENLAVIO.CQRSES.EventSourceReward.Models
{
    [DynamoDBTable("cqrses-reward-query")]
    public class CustomerReward
    {
        [DynamoDBHashKey]
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public int Points { get; set; }

        public CustomerReward() {}
    }
}
