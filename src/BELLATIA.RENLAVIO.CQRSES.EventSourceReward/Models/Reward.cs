/*
 * Represents one reward event, built from an inserted stream record's new image so its Points can
 * be added to the customer's total.
 */
using System;
using System.Collections.Generic;
using Amazon.DynamoDBv2.Model;

namespace BELLATIA.RENLAVIO.CQRSES.EventSourceReward.Models
{
    public class Reward
    {
        public Reward()
        { }
        /// <summary>
        /// A missing key throws; the three ints are parsed from number attributes and Timestamp
        /// from a string attribute.
        /// </summary>
        public Reward(Dictionary<string, AttributeValue> dictionary)
        {
            this.Id = Convert.ToInt32(dictionary["Id"].N);
            this.CustomerId = Convert.ToInt32(dictionary["CustomerId"].N);
            this.Points = Convert.ToInt32(dictionary["Points"].N);
            this.Timestamp = Convert.ToDateTime(dictionary["Timestamp"].S);
        }
        public int Id { get; set; }
        public DateTime Timestamp { get; set; }
        public int CustomerId { get; set; }
        public int Points { get; set; }

    }
}
