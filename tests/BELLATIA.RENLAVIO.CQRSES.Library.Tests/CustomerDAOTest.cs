/*
 * Exercises the in-memory DAO from creation through points, statement, update and deletion. It
 * also checks that an update or delete of an unknown id leaves the sample data as it was. Each
 * test starts from the three sample customers and ends with three again, so the order the tests
 * run in does not matter to those counts.
 */
using System;
using System.Linq;
using BELLATIA.RENLAVIO.CQRSES.Common;
using BELLATIA.RENLAVIO.CQRSES.DAL;
using Xunit;

namespace BELLATIA.RENLAVIO.CQRSES.Library.Tests
{
    public class CustomerDAOTest
    {
        [Fact]
        public void CustomerLifeWithPointsAndStatement()
        {
            var dao = new CustomerDAO();
            Assert.Equal(3, dao.GetCustomerList().Count);
            var id = dao.Create(new CustomerEntity { Firstname = "Jane", Lastname = "Smith" });
            var addId = dao.AddPoints(id, 50);
            var redeemId = dao.RedeemPoints(id, 20);
            // Points added to another customer must not show up in the new customer's balance or
            // statement.
            dao.AddPoints(RichardRoe, 7);

            Assert.NotEqual(addId, redeemId);
            // The balance sums the entries: 50 added minus 20 redeemed gives 30, and the statement
            // lists them in the order made, as 50 and -20.
            Assert.Equal(30, dao.GetCustomerPoints(id));
            var now = DateTime.Now;
            var statement = dao.GetMonthlyStatement(id, now.Month, now.Year).Cast<CustomerRewardPointEntity>();
            Assert.Equal(new[] { 50, -20 }, statement.Select(e => e.Points));
            var lastMonth = now.AddMonths(-1);
            Assert.Empty(dao.GetMonthlyStatement(id, lastMonth.Month, lastMonth.Year));

            dao.Update(new CustomerEntity { Id = id, Firstname = "Jane", Lastname = "Doe", VIP = true });
            Assert.Equal("Doe", dao.GetCustomer(id).Lastname);
            Assert.Contains(id, dao.GetVIPCustomers().Select(c => c.Id));
            // A second DAO's customer gets id + 1, so the counter is shared between instances; it
            // is deleted too, or the final count would be four.
            var otherId = new CustomerDAO().Create(new CustomerEntity { Firstname = "John", Lastname = "Doe" });
            Assert.Equal(id + 1, otherId);
            dao.Delete(id);
            dao.Delete(otherId);
            Assert.Null(dao.GetCustomer(id));
            Assert.Equal(3, dao.GetCustomerList().Count);
        }

        [Fact]
        public void UpdateAndDeleteOfUnknownIdChangeNothing()
        {
            var dao = new CustomerDAO();
            // Id 999 exists nowhere, so Update must not insert it and Delete must not throw.
            dao.Update(new CustomerEntity { Id = 999, Firstname = "Nobody", Lastname = "Here" });
            dao.Delete(999);

            Assert.Null(dao.GetCustomer(999));
            Assert.Equal("Roe", dao.GetCustomer(RichardRoe).Lastname);
            Assert.Equal(new[] { 2, 3 }, dao.GetVIPCustomers().Select(c => c.Id));
            Assert.Equal(3, dao.GetCustomerList().Count);
        }

        const int RichardRoe = 1;
    }
}
