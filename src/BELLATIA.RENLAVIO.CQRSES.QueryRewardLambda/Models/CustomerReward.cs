/*
 * Maps items of the cqrses-reward-query DynamoDB table, keyed by CustomerId, for the object
 * persistence model.
 */
using Amazon.DynamoDBv2.DataModel;

namespace BellaTia.RENLAVIO.CQRSES.QueryRewardLambda.Models
{
    [DynamoDBTable("cqrses-reward-query")]
    public class CustomerReward
    {
        [DynamoDBHashKey]
        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        public int Points { get; set; }
    }
}
