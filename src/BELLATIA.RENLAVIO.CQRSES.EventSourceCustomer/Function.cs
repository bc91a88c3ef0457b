/*
 * Mirrors customer changes from a DynamoDB stream into the query table mapped by CustomerList.
 * Each record's images are read into Customer objects. An insert adds a list row only when none
 * exists for that Id. A modify copies only the changed first name, last name and VIP flag onto an
 * existing row. A remove deletes the row by Id. The static client is built by whichever
 * constructor runs last and is used by the static update method, so a Function must be constructed
 * before any batch is handled.
 */
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.Model;
using Amazon.Lambda.Core;
using Amazon.Runtime;
using BellaTia.RENLAVIO.CQRSES.EventSourceCustomer.Models;
using System;
using System.Threading.Tasks;

// Assembly attribute to enable the Lambda function's JSON input to be converted into a .NET class.
[assembly: LambdaSerializer(typeof(Amazon.Lambda.Serialization.SystemTextJson.DefaultLambdaJsonSerializer))]

namespace BELLATIA.RENLAVIO.CQRSES.EventSourceCustomer
{
    public class Function
    {
        /// <summary>
        /// Shared by all instances: each constructor replaces it through Initialize, so the last
        /// instance built decides the credentials and endpoint.
        /// </summary>
        static AmazonDynamoDBClient _client;

        private readonly string _accessKey;
        private readonly string _secretKey;

        public Function(string accessKey, string secretKey)
        {
            _accessKey = accessKey;
            _secretKey = secretKey;

            Initialize();
        }
        /// <summary>
        /// Parameterless path used by the Lambda runtime; the credentials come from the AccessKey
        /// and SecretKey environment variables.
        /// </summary>
        public Function()
        {
            _accessKey = Environment.GetEnvironmentVariable("AccessKey");
            _secretKey = Environment.GetEnvironmentVariable("SecretKey");

            Initialize();
        }

        void Initialize()
        {
            var credentials = new BasicAWSCredentials(_accessKey, _secretKey);
            // The region is fixed to US East 1.
            var config = new AmazonDynamoDBConfig()
            {
                RegionEndpoint = RegionEndpoint.USEast1
            };
            // Where ServiceURL is set, the client talks to that endpoint instead.
            var serviceUrl = Environment.GetEnvironmentVariable("ServiceURL");
            if (!string.IsNullOrEmpty(serviceUrl)) config.ServiceURL = serviceUrl;
            _client = new AmazonDynamoDBClient(credentials, config);
        }

        public async Task FunctionHandler(Amazon.Lambda.DynamoDBEvents.DynamoDBEvent dynamoEvent, ILambdaContext context)
        {
            context.Logger.LogLine($"Beginning to process {dynamoEvent.Records.Count} records...");

            await UpdateCustomerList(dynamoEvent, context);

            context.Logger.LogLine("Stream processing complete.");
        }
        
        /// <summary>
        /// Opens one DynamoDBContext over the static client for the whole batch and handles the
        /// records one at a time in stream order.
        /// </summary>
        static async Task UpdateCustomerList(Amazon.Lambda.DynamoDBEvents.DynamoDBEvent dynamoEvent, ILambdaContext context)
        {
            DynamoDBContext dbContext = new DynamoDBContext(_client);
            foreach (var record in dynamoEvent.Records)
            {
                context.Logger.LogLine($"Event ID: {record.EventID}");
                context.Logger.LogLine($"Event Name: {record.EventName}");

                // A row that already exists is left untouched, so a replayed insert does not
                // overwrite the projection.
                if (record.EventName == OperationType.INSERT)
                {
                    var customerNew = new Customer(record.Dynamodb.NewImage);
                    var customerList = await dbContext.LoadAsync<CustomerList>(customerNew.Id);

                    if (customerList == null)
                    {
                        await dbContext.SaveAsync(new CustomerList()
                        {
                            Id = customerNew.Id,
                            Lastname = customerNew.Lastname,
                            Firstname = customerNew.Firstname,
                            VIP = customerNew.VIP
                        });
                    }

                } else if (record.EventName == OperationType.MODIFY)
                {
                    // Both images are needed here; Customer throws if either lacks any of the six
                    // attributes it reads.
                    var customerNew = new Customer(record.Dynamodb.NewImage);
                    var customerOld = new Customer(record.Dynamodb.OldImage);
                    var customerList = await dbContext.LoadAsync<CustomerList>(customerNew.Id);

                    // A modify for an Id with no projection row is dropped rather than creating
                    // one.
                    if (customerList != null)
                    {
                        if(!customerNew.Firstname.Equals(customerOld.Firstname))
                        {
                            customerList.Firstname = customerNew.Firstname;
                        }
                        if (!customerNew.Lastname.Equals(customerOld.Lastname))
                        {
                            customerList.Lastname = customerNew.Lastname;
                        }
                        if (!customerNew.VIP.Equals(customerOld.VIP))
                        {
                            customerList.VIP = customerNew.VIP;
                        }
                        // Saved even when none of the three fields differed.
                        await dbContext.SaveAsync(customerList);
                    }


                } else if (record.EventName == OperationType.REMOVE)
                {
                    // Only the old image exists for a removal, so the Id is taken from it.
                    var customerOld = new Customer(record.Dynamodb.OldImage);
                    await dbContext.DeleteAsync<CustomerList>(customerOld.Id);
                }
            }
        }
    }
}
