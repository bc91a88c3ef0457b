/*
 * Serves the customer list as a Lambda handler that scans every CustomerList row in DynamoDB and
 * returns them all. Each constructor sets the keys and then calls Initialize, which builds the
 * client on US East 1, or on ServiceURL when that variable is set. FunctionHandler then reads
 * through that client, so it relies on a constructor having run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.Lambda.Core;
using Amazon.Runtime;
using BellaTia.RENLAVIO.CQRSES.EventSourceCustomer.Models;

// Assembly attribute to enable the Lambda function's JSON input to be converted into a .NET class.
[assembly: LambdaSerializer(typeof(Amazon.Lambda.Serialization.SystemTextJson.DefaultLambdaJsonSerializer))]

namespace BELLATIA.RENLAVIO.CQRSES.QueryCustomerListLambda
{
    public class Function
    {
        /// <summary>
        /// Static, so each new Function replaces the client for every instance, with the keys and
        /// endpoint of the latest one.
        /// </summary>
        private static AmazonDynamoDBClient _client;
        private readonly string _accessKey;
        private readonly string _secretKey;

        public Function(string accessKey, string secretKey)
        {
            _accessKey = accessKey;
            _secretKey = secretKey;
            Initialize();
        }

        public Function()
        {
            // Activator.CreateInstance and the Lambda runtime both need this parameterless
            // constructor; an unset variable leaves the key null.
            _accessKey = Environment.GetEnvironmentVariable("AccessKey");
            _secretKey = Environment.GetEnvironmentVariable("SecretKey");
            Initialize();
        }

        private void Initialize()
        {
            var credentials = new BasicAWSCredentials(_accessKey, _secretKey);
            var config = new AmazonDynamoDBConfig
            {
                RegionEndpoint = RegionEndpoint.USEast1
            };
            // Where ServiceURL is set, the client talks to that endpoint instead.
            var serviceUrl = Environment.GetEnvironmentVariable("ServiceURL");
            if (!string.IsNullOrEmpty(serviceUrl)) config.ServiceURL = serviceUrl;

            _client = new AmazonDynamoDBClient(credentials, config);
        }

        /// <summary>
        /// Returns every row of the customer list that EventSourceCustomer keeps.
        /// </summary>
        public async Task<List<CustomerList>> FunctionHandler(ILambdaContext context)
        {
            Console.WriteLine("Started executing Function {0}", context.FunctionName);
            var dbContext = new DynamoDBContext(_client);
            // An empty condition list scans the whole table, and GetRemainingAsync follows every
            // page, so all rows are held in memory at once.
            var customerList = await dbContext.ScanAsync<CustomerList>(new List<ScanCondition>()).GetRemainingAsync();
            Console.WriteLine("Finish executing Function {0} @ {1}", context.FunctionName, DateTime.Now);

            return customerList;
        }
    }
}
