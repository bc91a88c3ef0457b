/*
 * Maps a redemption to the cqrses-reward-cmd table, keyed by Id plus Timestamp so one Id holds
 * many records.
 */
using Amazon.DynamoDBv2.DataModel;
using System;

namespace BELLATIA.RENLAVIO.CQRSES.CommandRedeemRewardLambda.Models
{
    [DynamoDBTable("cqrses-reward-cmd")]
    public class Reward
    {
        [DynamoDBHashKey] // Partition key
        public int Id { get; set; }

        [DynamoDBRangeKey] // Sort key
        public DateTime Timestamp { get; set; }

        public int CustomerId { get; set; }
        public int Points { get; set; }
    }
}
