/*
 * Tests the add and redeem command functions against a live DynamoDB endpoint, using the AccessKey
 * and SecretKey inherited from BaseFunctionTest. Each test saves a reward under a fresh random id.
 * It then reads that row back through SavedRow, with a client of its own, and checks the customer,
 * the points and, for adds, the timestamp.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.Lambda.TestUtilities;
using Amazon.Runtime;

namespace BELLATIA.RENLAVIO.CQRSES.EventSourceLambda.Tests
{
    /// <summary>
    /// Adds and redeems rewards through the command functions and reads back the rows they saved
    /// from the endpoint that ServiceURL names.
    /// </summary>
    public class RewardCommandFunctionTest : BaseFunctionTest
    {
        private async Task<T> SavedRow<T>(int id)
        {
            // Builds its own client rather than reusing the function's, with the region fixed and
            // ServiceURL read from the environment.
            var config = new AmazonDynamoDBConfig { RegionEndpoint = RegionEndpoint.USEast1, ServiceURL = Environment.GetEnvironmentVariable("ServiceURL") };
            var dbContext = new DynamoDBContext(new AmazonDynamoDBClient(new BasicAWSCredentials(AccessKey, SecretKey), config));
            // Queries by id as hash key; Single throws unless exactly one row comes back, so a
            // missing row fails the test.
            return (await dbContext.QueryAsync<T>(id).GetRemainingAsync()).Single();
        }

        [Fact]
        public async Task AddRewardSavesStampedRow()
        {
            // The upper bound is exclusive, so ids run from 100000 to int.MaxValue - 1, which
            // keeps runs from reading each other's rows in a table that is never emptied.
            var id = Random.Shared.Next(100000, int.MaxValue);
            var before = DateTime.Now;
            await new CommandAddRewardLambda.Function(AccessKey, SecretKey).FunctionHandler(
                new CommandAddRewardLambda.Models.Reward { Id = id, CustomerId = RichardRoeCustomerId, Points = 40 }, new TestLambdaContext());

            var row = await SavedRow<CommandAddRewardLambda.Models.Reward>(id);
            Assert.Equal(RichardRoeCustomerId, row.CustomerId);
            Assert.Equal(40, row.Points);
            // The lower bound sits one second before the call, so a stamp truncated or rounded to
            // whole seconds still passes.
            Assert.InRange(row.Timestamp, before.AddSeconds(-1), DateTime.Now);
        }

        [Fact]
        public async Task RedeemRewardSavesNegatedPointsAndRefusesNegative()
        {
            var id = Random.Shared.Next(100000, int.MaxValue);
            var function = new CommandRedeemRewardLambda.Function(AccessKey, SecretKey);
            // Points of -15 must be refused with ArgumentOutOfRangeException; the same function
            // instance then takes 15 under the same id.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => function.FunctionHandler(
                new CommandRedeemRewardLambda.Models.Reward { Id = id, CustomerId = ArnavDesaiCustomerId, Points = -15 }, new TestLambdaContext()));

            await function.FunctionHandler(
                new CommandRedeemRewardLambda.Models.Reward { Id = id, CustomerId = ArnavDesaiCustomerId, Points = 15 }, new TestLambdaContext());

            var row = await SavedRow<CommandRedeemRewardLambda.Models.Reward>(id);
            Assert.Equal(ArnavDesaiCustomerId, row.CustomerId);
            // The redeemed amount is expected to be stored negated: 15 in, -15 in the row.
            Assert.Equal(-15, row.Points);
        }
    }
}
