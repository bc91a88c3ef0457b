// Stand-in for Amazon.Lambda.DynamoDBEvents, which no registry here serves: only the members this project calls.
using System.Collections.Generic;

namespace Amazon.Lambda.DynamoDBEvents
{
    /// <summary>
    /// One batch of DynamoDB stream records; each record is the SDK's own Record type.
    /// </summary>
    public class DynamoDBEvent
    {
        public List<DynamodbStreamRecord> Records { get; set; }

        public class DynamodbStreamRecord : Amazon.DynamoDBv2.Model.Record
        {
        }
    }
}
