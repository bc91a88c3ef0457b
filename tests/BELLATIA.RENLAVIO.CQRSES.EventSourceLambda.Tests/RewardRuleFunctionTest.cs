/*
 * Drives EventSourceReward's stream handler with hand-built batches of DynamoDB stream records. It
 * checks each customer's total through QueryRewardLambda's handler, before and after the batch.
 * Both tests run against the store that the keys from BaseFunctionTest reach, so totals carry over
 * between tests and runs. Each test also shares one TestLambdaContext between both functions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

using Amazon.Lambda.TestUtilities;
using Amazon.Lambda.DynamoDBEvents;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;

namespace BELLATIA.RENLAVIO.CQRSES.EventSourceLambda.Tests
{
    public class RewardRuleFunctionTest : BaseFunctionTest
    {
        /// <summary>
        /// Only inserts add to the total: a modified reward is logged and leaves it as it was, and
        /// a customer with no row reads as null.
        /// </summary>
        [Fact]
        public async Task ModifiedRewardLeavesTotalAndUnknownCustomerReadsNull()
        {
            var context = new TestLambdaContext();
            var rewardFunction = new QueryRewardLambda.Function(AccessKey, SecretKey);
            // Attribute values use DynamoDB's typed form, N for numbers and S for strings, each
            // given as text; the same map serves as old and new image, so the modify changes no
            // value.
            var image = new Dictionary<string, AttributeValue> {
                {"Id", new AttributeValue {N = "1002"}},
                {"CustomerId", new AttributeValue {N = RichardRoeCustomerId.ToString()}},
                {"Points", new AttributeValue {N = "10"}},
                {"Timestamp", new AttributeValue {S = "2026-01-01T10:00:00"}}
            };
            var modify = new DynamoDBEvent
            {
                Records = new List<DynamoDBEvent.DynamodbStreamRecord>
                {
                    new DynamoDBEvent.DynamodbStreamRecord
                    {
                        // Set so that the log check below can find this record's line.
                        EventID = "modify-1",
                        EventName = OperationType.MODIFY,
                        Dynamodb = new StreamRecord { OldImage = image, NewImage = image }
                    }
                }
            };
            // Dereferenced below without a null check, so this test needs RichardRoeCustomerId to
            // have a total in the table already.
            var oldReward = await rewardFunction.FunctionHandler(RichardRoeCustomerId, context);

            // The context passed here is the same one both query calls use, so its logger collects
            // the lines of both functions.
            await new EventSourceReward.Function(AccessKey, SecretKey).FunctionHandler(modify, context);

            Assert.Equal(oldReward.Points, (await rewardFunction.FunctionHandler(RichardRoeCustomerId, context)).Points);
            // The default logger of TestLambdaContext is a TestLambdaLogger, whose Buffer keeps
            // every line logged through this context.
            Assert.Contains("Event ID: modify-1", (context.Logger as TestLambdaLogger).Buffer.ToString());
            // Fails if any earlier test or run gave JohnDoeCustomerId a total.
            Assert.Null(await rewardFunction.FunctionHandler(JohnDoeCustomerId, context));
        }

        /// <summary>
        /// The first reward of a customer with no total yet starts the total; the test reads what
        /// was there before, so it also holds on a table left by an earlier run.
        /// </summary>
        [Fact]
        public async Task InsertedRewardOfCustomerWithNoTotalStartsIt()
        {
            var context = new TestLambdaContext();
            var rewardFunction = new QueryRewardLambda.Function(AccessKey, SecretKey);
            // A fixed id, so from the second run on the total already exists and the test checks
            // an addition, not a fresh start.
            const int newCustomerId = 11;
            var insert = new DynamoDBEvent
            {
                Records = new List<DynamoDBEvent.DynamodbStreamRecord>
                {
                    new DynamoDBEvent.DynamodbStreamRecord
                    {
                        // An insert carries only NewImage, since a DynamoDB stream has no old
                        // image for an insert; unlike the modify batch, no EventID is set.
                        EventName = OperationType.INSERT,
                        Dynamodb = new StreamRecord { NewImage = new Dictionary<string, AttributeValue> {
                            {"Id", new AttributeValue {N = "1003"}},
                            {"CustomerId", new AttributeValue {N = newCustomerId.ToString()}},
                            {"Points", new AttributeValue {N = "10"}},
                            {"Timestamp", new AttributeValue {S = "2026-01-01T10:00:00"}}
                        } }
                    }
                }
            };
            var oldReward = await rewardFunction.FunctionHandler(newCustomerId, context);

            await new EventSourceReward.Function(AccessKey, SecretKey).FunctionHandler(insert, context);

            // A missing total counts as 0, so it must read 10 afterwards, or 40 if 30 was already
            // there; if no row exists after the insert, the second read is null and .Points throws
            // NullReferenceException.
            Assert.Equal((oldReward?.Points ?? 0) + 10, (await rewardFunction.FunctionHandler(newCustomerId, context)).Points);
        }
    }
}
