/*
 * Checks that the reward event-source function adds the points of an inserted reward record to a
 * customer's total. It reads the total through the reward query function before and after handling
 * one mock INSERT event for customer id 3.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

using Amazon.Lambda.Core;
using Amazon.Lambda.TestUtilities;
using Amazon.Lambda.DynamoDBEvents;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using BELLATIA.RENLAVIO.CQRSES.EventSourceReward;
using BELLATIA.RENLAVIO.CQRSES.QueryRewardLambda;

namespace BELLATIA.RENLAVIO.CQRSES.EventSourceLambda.Tests
{
    public class RewardEventFunctionTest:BaseFunctionTest
    {
        /// <summary>
        /// This value is written into the mock record and also added to the expected total, so both
        /// stay in step. For example, with 10 points, an old total of 25 must become 35.
        /// </summary>
        private int Points => 10;

        /// <summary>
        /// INSERT record with StreamViewType NEW_IMAGE, so only NewImage is set. Its Timestamp is
        /// the current UTC time in the sortable "s" format.
        /// </summary>
        private DynamoDBEvent MockDynamoEvent
        {
            get {
                return new DynamoDBEvent
                {
                    Records = new List<DynamoDBEvent.DynamodbStreamRecord>
                    {
                        new DynamoDBEvent.DynamodbStreamRecord
                        {
                            AwsRegion = "us-east-1",
                            EventName = OperationType.INSERT,
                            Dynamodb = new StreamRecord {
                                ApproximateCreationDateTime = DateTime.Now,
                                Keys = new Dictionary<string, AttributeValue>{
                                    {"Id", new AttributeValue {N = "2"}},
                                },
                                NewImage = new Dictionary<string, AttributeValue> {
                                    {"Id", new AttributeValue {N = "1001"}},
                                    {"CustomerId", new AttributeValue {N = ShirleyRodriguezCustomerId.ToString()}},
                                    {"Points", new AttributeValue {N = Points.ToString()}},
                                    {"Timestamp", new AttributeValue {S = DateTime.UtcNow.ToString("s")}}
                                },
                                StreamViewType = StreamViewType.NEW_IMAGE
                            }
                        }
                    }
                };
            }
        }

        [Fact]
        public async Task DynamoDBEventTestFunction()
        {
            var context = new TestLambdaContext();
            var eventFunction = new EventSourceReward.Function(AccessKey, SecretKey);
            var rewardFunction = new QueryRewardLambda.Function(AccessKey, SecretKey);
            // Reading the total before the event makes the assertion relative, so it holds
            // whatever points id 3 already had.
            var oldReward = await rewardFunction.FunctionHandler(ShirleyRodriguezCustomerId, context);

            await eventFunction.FunctionHandler(MockDynamoEvent, context);
            var newReward = await rewardFunction.FunctionHandler(ShirleyRodriguezCustomerId, context);
            // The test passes only if exactly Points were added by the single record. A second
            // application of the same record, or none at all, fails it.
            Assert.Equal(oldReward.Points + Points, newReward.Points);

            // The Buffer holds output from the query and event calls that shared this context, so
            // the check passes if any of them logged the message.
            TestLambdaLogger testLogger = context.Logger as TestLambdaLogger;
            Assert.Contains("Stream processing complete", testLogger.Buffer.ToString());
        }
    }
}
