using System;
using System.Threading.Tasks;
using Amazon;
using BELLATIA.RENLAVIO.CQRSES.EventSourceReward.Models;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.Lambda.Core;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.Lambda.DynamoDBEvents;
using Amazon.Runtime;

// Assembly attribute to enable the Lambda function's JSON input to be converted into a .NET class.
[assembly: LambdaSerializer(typeof(Amazon.Lambda.Serialization.SystemTextJson.DefaultLambdaJsonSerializer))]

namespace BELLATIA.RENLAVIO.CQRSES.EventSourceReward
{
    public class Function
    {
        /// <summary>
        /// Static, so every instance shares one client, and each constructor call replaces it for
        /// all of them.
        /// </summary>
        private static AmazonDynamoDBClient _client;
        private readonly string _accessKey;
        private readonly string _secretKey;

        /// <summary>
        /// The constructor of the Function class, where all the
        /// event processing logics are implemented.
        /// </summary>
        /// <remarks>
        /// This constructor is used only in local development environment,
        /// where AccessKey and SecretKey are provided by the user.
        /// </remarks>
        public Function(string accessKey, string secretKey)
        {
            _accessKey = accessKey;
            _secretKey = secretKey;
            Initialize();
        }

        /// <summary>
        /// Initialize the class object with the BELLATIA Access Key and BELLATIA Secret Key
        /// read from the environment variables.
        /// </summary>
        public Function()
        {
            _accessKey = Environment.GetEnvironmentVariable("AccessKey");
            _secretKey = Environment.GetEnvironmentVariable("SecretKey");
            Initialize();
        }

        private void Initialize()
        {
            // Both keys come from the fields, so they must be set before this runs. The region is
            // always us-east-1, whatever the Lambda's own region.
            var creds = new BasicAWSCredentials(_accessKey, _secretKey);
            var config = new AmazonDynamoDBConfig()
            {
                RegionEndpoint = RegionEndpoint.USEast1
            };
            // Where ServiceURL is set, the client talks to that endpoint instead.
            var serviceUrl = Environment.GetEnvironmentVariable("ServiceURL");
            if (!string.IsNullOrEmpty(serviceUrl)) config.ServiceURL = serviceUrl;
            _client = new AmazonDynamoDBClient(creds, config);
        }

        /// <summary>
        /// Lambda entry point. It handles one batch of stream records per call.
        /// </summary>
        public async Task FunctionHandler(DynamoDBEvent dynamoEvent, ILambdaContext context)
        {
            context.Logger.LogLine($"Beginning to process {dynamoEvent.Records.Count} records...");

            await UpdateAggregatedReward(dynamoEvent, context);
            
            context.Logger.LogLine("Stream processing complete.");
        }

        /// <summary>
        /// Records are handled one after another in batch order, each with its own load, add and
        /// save.
        /// </summary>
        private static async Task UpdateAggregatedReward(DynamoDBEvent dynamoEvent, ILambdaContext context)
        {
            // Built on the shared client, so Initialize must already have run.
            DynamoDBContext dbContext = new DynamoDBContext(_client);
            // Update Logic in CustomerReward aggregated table

            foreach (var record in dynamoEvent.Records)
            {
                context.Logger.LogLine("Event ID: " + record.EventID);
                context.Logger.LogLine($"Event Name: {record.EventName}");
            
                // Only INSERT events add points. MODIFY and REMOVE records are logged and skipped,
                // so editing or deleting a reward leaves the total unchanged.
                if (record.EventName == OperationType.INSERT )
                {
                    // create instance of reward class from inner dictionary object of record
                    Reward reward = new Reward(record.Dynamodb.NewImage);

                    // read customer reward from aggregate query table 
                    CustomerReward customerReward = await dbContext.LoadAsync<CustomerReward>(reward.CustomerId);
                    // A customer with no row yet starts from a total of 0.
                    customerReward ??= new CustomerReward { CustomerId = reward.CustomerId };
                    // For example, a stored total of 120 plus a reward of 30 saves 150.
                    customerReward.Points += reward.Points;
                    // save the customer reward back to query table after changing the points
                    await dbContext.SaveAsync(customerReward);
                }
            }
        }
    }
}
