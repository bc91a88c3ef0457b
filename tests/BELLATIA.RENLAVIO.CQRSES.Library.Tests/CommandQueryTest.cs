/*
 * Checks the in-memory command and query objects. The command test expects customer ids to come in
 * sequence from 1001, shared across instances. It also expects reward entries to get distinct ids.
 * The query test expects three sample customers, VIPs 2 and 3, and two rewards this month for
 * customer 3.
 */
using System;
using System.Linq;
using BELLATIA.RENLAVIO.CQRSES.Command;
using BELLATIA.RENLAVIO.CQRSES.Common;
using BELLATIA.RENLAVIO.CQRSES.Query;
using Xunit;

namespace BELLATIA.RENLAVIO.CQRSES.Library.Tests
{
    public class CommandQueryTest
    {
        [Fact]
        public void CommandsNumberCustomersAndRewardEntries()
        {
            var command = new CustomerCommandObject();
            var id = command.Create(new CustomerEntity { Firstname = "Jane", Lastname = "Smith" });
            command.Update(new CustomerEntity { Id = id, Firstname = "Jane", Lastname = "Doe" });

            // 1001 holds only if no command object in the test run has created a customer before
            // this.
            Assert.Equal(1001, id);
            // Only requires the add and redeem entries to get different ids; their values are not
            // checked.
            Assert.NotEqual(command.AddPoints(id, 50), command.RedeemPoints(id, 20));
            command.Delete(id);
            // A new instance still continues from 1001, and the deleted id is not handed out
            // again.
            Assert.Equal(1002, new CustomerCommandObject().Create(new CustomerEntity { Firstname = "John", Lastname = "Doe" }));
        }

        [Fact]
        public void QueriesReadTheSampleCustomers()
        {
            var query = new CustomerQueryObject();
            Assert.Equal("Rodriquez", query.GetCustomer(3).Lastname);
            Assert.Null(query.GetCustomer(4));
            Assert.Equal(new[] { 2, 3 }, query.GetVIPCustomers().Select(c => c.Id));
            Assert.Equal(3, query.GetCustomerList().Count);
            // 100 is the 30 plus 70 of this month's statement below.
            Assert.Equal(100, query.GetCustomerPoints(3));

            var now = DateTime.Now;
            var statement = new CustomerMonthlyStatement().GetMonlytStatement<CustomerRewardPointEntity>(3, now.Month, now.Year);
            Assert.Equal(new[] { 30, 70 }, statement.Select(e => e.Points));
            var lastMonth = now.AddMonths(-1);
            // An empty statement a month back means the sample rewards are dated in the current
            // month; in January AddMonths moves to December of the year before.
            Assert.Empty(new CustomerMonthlyStatement().GetMonlytStatement<CustomerRewardPointEntity>(3, lastMonth.Month, lastMonth.Year));
        }
    }
}
