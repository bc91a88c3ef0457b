using System;
using System.Threading.Tasks;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.Lambda.Core;
using BELLATIA.RENLAVIO.CQRSES.CommandAddRewardLambda.Models;
using Amazon.Runtime;

// Assembly attribute to enable the Lambda function's JSON input to be converted into a .NET class.
[assembly: LambdaSerializer(typeof(Amazon.Lambda.Serialization.SystemTextJson.DefaultLambdaJsonSerializer))]

namespace BELLATIA.RENLAVIO.CQRSES.CommandAddRewardLambda
{
    public class Function
    {
        /// <summary>
        /// Static, so every Function instance shares one client, and the last one constructed sets
        /// its credentials.
        /// </summary>
        static AmazonDynamoDBClient _client;
        readonly string _accessKey;
        readonly string _secretKey;

        /// <summary>
        /// Constructor for Function
        /// </summary>
        /// <param name="accessKey"></param>
        /// <param name="secretKey"></param>
        public Function(string accessKey, string secretKey)
        {
            _accessKey = accessKey;
            _secretKey = secretKey;
            Initialize();
        }

        /// <summary>
        /// Another Constructor for Function
        /// </summary>
        public Function()
        {
            // Read when constructed with no arguments; if either variable is unset, the key passed
            // to the credentials is null.
            _accessKey = Environment.GetEnvironmentVariable("AccessKey");
            _secretKey = Environment.GetEnvironmentVariable("SecretKey");
            Initialize();
        }

        private void Initialize()
        {
            BasicAWSCredentials credentials = new BasicAWSCredentials(_accessKey, _secretKey);
            // The region is fixed here, so the table must exist in that region.
            AmazonDynamoDBConfig config = new AmazonDynamoDBConfig { RegionEndpoint = RegionEndpoint.USEast1 };
            // Where ServiceURL is set, the client talks to that endpoint instead.
            string serviceUrl = Environment.GetEnvironmentVariable("ServiceURL");
            if (!string.IsNullOrEmpty(serviceUrl)) config.ServiceURL = serviceUrl;
            
            _client = new AmazonDynamoDBClient(credentials, config);
        }

        /// <summary>
        /// A function that saves a reward 
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public async Task FunctionHandler(Reward input, ILambdaContext context)
        {
            
            Console.WriteLine("Started executing Function {0}", context.FunctionName);

            // The context is built on each call over the shared client.
            DynamoDBContext dbContext = new DynamoDBContext(_client);
            
            // add transaction
            input.Timestamp = DateTime.Now;
            // Timestamp is the range key, so each save adds a new item for this Id instead of
            // replacing the earlier one; two saves with the same Id and the same tick would
            // overwrite each other.
            await dbContext.SaveAsync<Reward>(input);
            
            Console.WriteLine("Finish executing Function {0} @ {1}", context.FunctionName, DateTime.Now);
        }

    }

}
