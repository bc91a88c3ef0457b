/*
 * Records a reward redemption as a new DynamoDB item from a Lambda invocation. The handler rejects
 * negative points, negates them so the stored row is a debit, stamps the current time as the sort
 * key and saves through a per-call DynamoDBContext. Both constructors build the shared client in
 * us-east-1, or against ServiceURL when that variable is set.
 */
using System;
using System.Threading.Tasks;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.Lambda.Core;
using Amazon.Runtime;
using BELLATIA.RENLAVIO.CQRSES.CommandRedeemRewardLambda.Models;

// Assembly attribute to enable the Lambda function's JSON input to be converted into a .NET class.
[assembly: LambdaSerializer(typeof(Amazon.Lambda.Serialization.SystemTextJson.DefaultLambdaJsonSerializer))]

namespace BELLATIA.RENLAVIO.CQRSES.CommandRedeemRewardLambda
{
    public class Function
    {
        /// <summary>
        /// Static, so every constructor call replaces the client that all instances use.
        /// </summary>
        private static AmazonDynamoDBClient _client;

        private readonly string _accessKey;
        private readonly string _secretKey;

        /// <summary>
        /// Takes keys directly rather than from the AccessKey and SecretKey environment variables.
        /// </summary>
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
            var credentials = new BasicAWSCredentials(_accessKey, _secretKey);
            var config = new AmazonDynamoDBConfig { RegionEndpoint = RegionEndpoint.USEast1 };
            // Where ServiceURL is set, the client talks to that endpoint instead.
            var serviceUrl = Environment.GetEnvironmentVariable("ServiceURL");
            if (!string.IsNullOrEmpty(serviceUrl)) config.ServiceURL = serviceUrl;
            _client = new AmazonDynamoDBClient(credentials, config);

        }

        public async Task FunctionHandler(Reward input, ILambdaContext context)
        {
            Console.WriteLine("Started executing Function {0}", context.FunctionName);
            // Zero passes and is stored as 0; for example, 50 requested is saved as -50.
            if (input.Points < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(input), "Redeemed points must not be negative.");
            }
            input.Points = -input.Points;
            // Timestamp is the range key, so each redemption for one Id becomes a separate item.
            input.Timestamp = DateTime.Now;
            DynamoDBContext dbContext = new DynamoDBContext(_client);
            await dbContext.SaveAsync(input);
            Console.WriteLine("Finish executing Function {0} @ {1}", context.FunctionName, DateTime.Now);
        }
    }
}
