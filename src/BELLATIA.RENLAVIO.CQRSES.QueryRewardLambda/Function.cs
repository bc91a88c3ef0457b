/*
 * Looks up one customer reward in DynamoDB by integer id and returns it. Either constructor stores
 * an access key and secret key, given directly or read from the AccessKey and SecretKey
 * environment variables, then calls Initialize. Initialize builds the client for us-east-1, or for
 * the endpoint in ServiceURL when that is set. FunctionHandler wraps the client in a new
 * DynamoDBContext on each call and loads the record by its hash key.
 */
using System;
using System.Threading.Tasks;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.Lambda.Core;
using Amazon.Runtime;
using BellaTia.RENLAVIO.CQRSES.QueryRewardLambda.Models;

// Assembly attribute to enable the Lambda function's JSON input to be converted into a .NET class.
[assembly: LambdaSerializer(typeof(Amazon.Lambda.Serialization.SystemTextJson.DefaultLambdaJsonSerializer))]

namespace BELLATIA.RENLAVIO.CQRSES.QueryRewardLambda
{
    public class Function
    {
        /// <summary>
        /// Static, so every Function instance shares the client built by whichever constructor ran
        /// last.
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
            _accessKey = Environment.GetEnvironmentVariable("AccessKey");
            _secretKey = Environment.GetEnvironmentVariable("SecretKey");
            Initialize();
        }

        private void Initialize()
        {
            var bellatiaCreds = new BasicAWSCredentials(_accessKey, _secretKey);
            var config = new AmazonDynamoDBConfig
            {
                RegionEndpoint = RegionEndpoint.USEast1
            };
            // Where ServiceURL is set, the client talks to that endpoint instead.
            var serviceUrl = Environment.GetEnvironmentVariable("ServiceURL");
            if (!string.IsNullOrEmpty(serviceUrl)) config.ServiceURL = serviceUrl;

            _client = new AmazonDynamoDBClient(bellatiaCreds, config);
        }

        public async Task<CustomerReward> FunctionHandler(int id, ILambdaContext context)
        {
            Console.WriteLine("Started executing Function {0}", context.FunctionName);
            var dbContext = new DynamoDBContext(_client);
            // The id is the CustomerId hash key; if no item has that key, LoadAsync yields null,
            // which is returned unchanged.
            var customerReward = await dbContext.LoadAsync<CustomerReward>(id);
            Console.WriteLine("Finish executing Function {0} @ {1}", context.FunctionName, DateTime.Now);

            return customerReward;
        }
    }
}
