/*
 * Maps a reward to a DynamoDB table item, keyed by Id plus Timestamp.
 */
using System;
using Amazon.DynamoDBv2.DataModel;

namespace BELLATIA.RENLAVIO.CQRSES.CommandAddRewardLambda.Models
{
    [DynamoDBTable("cqrses-reward-cmd")]
    public class Reward
    {
        [DynamoDBHashKey]
        public int Id { get; set; }
        /// <summary>
        /// The same Id with a different Timestamp is stored as a separate item.
        /// </summary>
        [DynamoDBRangeKey]
        public DateTime Timestamp { get; set; }
        public int CustomerId { get; set; }
        public int Points { get; set; }

    }
}
