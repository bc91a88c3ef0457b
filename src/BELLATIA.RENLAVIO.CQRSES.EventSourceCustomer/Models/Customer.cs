/*
 * Builds a Customer from a DynamoDB attribute map by reading six attributes by their exact names.
 * Id is parsed from its number string. VIP is parsed as an integer and then turned into a bool, so
 * "1" gives true and "0" gives false. A missing key makes the Dictionary indexer throw.
 */
using Amazon.DynamoDBv2.Model;
using System;
using System.Collections.Generic;

namespace BellaTia.RENLAVIO.CQRSES.EventSourceCustomer.Models
{
    public class Customer
    {
        public Customer()
        {
        }
        public Customer(Dictionary<string,AttributeValue> dictionary)
        {
            this.Id = Convert.ToInt32( dictionary["Id"].N);
            this.Firstname = dictionary["Firstname"].S;
            this.Lastname = dictionary["Lastname"].S;
            this.VIP = Convert.ToBoolean(Convert.ToInt32 (dictionary["VIP"].N));
            this.Address = dictionary["Address"].S;
            this.CompanyName = dictionary["CompanyName"].S;
        }
        public int Id { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }
        public bool VIP { get; set; }

        public string CompanyName { get; set; }
        public string Address { get; set; }
    }
}
