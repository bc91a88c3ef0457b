/*
 * Maps the cqrses-customer-query table by Id, keeping only the first name, last name and VIP flag.
 */
using Amazon.DynamoDBv2.DataModel;

namespace BellaTia.RENLAVIO.CQRSES.EventSourceCustomer.Models
{
    [DynamoDBTable("cqrses-customer-query")]
    public class CustomerList
    {
        [DynamoDBHashKey]
        public int Id { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }
        public bool VIP { get; set; }
    }
}
