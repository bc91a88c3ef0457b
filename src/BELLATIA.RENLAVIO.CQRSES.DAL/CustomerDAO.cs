/*
 * Keeps customers and their reward points in one in-memory store that is shared by every instance,
 * since both the store and the id counter are static. Create gives each customer the next
 * sequential id, and Update and Delete find customers by that id. Points are never kept as a
 * running balance. Each add or redeem appends a signed entry, and the balance and monthly
 * statements are computed from those entries.
 */
using BELLATIA.RENLAVIO.CQRSES.Common;
using BELLATIA.RENLAVIO.CQRSES.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELLATIA.RENLAVIO.CQRSES.DAL
{

    public class CustomerDAO 
    {

        /// <summary>
        /// The first constructor call creates this store, and every later DAO reads and writes the
        /// same one.
        /// </summary>
        private static CustomerData _data;

        #region Constructors

        /// <summary>
        /// Static like the store, so every DAO numbers customers on from the last id: the first
        /// Create returns 1001.
        /// </summary>
        private static int _customerId = 1000;

        public CustomerDAO()
        {
            // Later instances keep the existing store instead of replacing it, so earlier data is
            // not lost.
            if (_data == null)
                _data = new CustomerData();
        }

        #endregion

        #region Customer Details

        public int Create(CustomerEntity entity)
        {
            // Any Id the caller set is overwritten: the counter goes from 1000 to 1001, and that
            // value is both stored and returned.
            _customerId++;
            entity.Id = _customerId;
            _data.Customers().Add(entity);
            return _customerId;
        }

        public void Update(CustomerEntity entity)
        {
            // An unknown Id does nothing. Only these five fields are copied, so Id never changes.
            var customer = _data.Customers().Find(c => c.Id == entity.Id);

            if (customer != null)
            {
                customer.CompanyName = entity.CompanyName;
                customer.Address = entity.Address;
                customer.Firstname = entity.Firstname;
                customer.Lastname = entity.Lastname;
                customer.VIP = entity.VIP;
            }
        }

        public void Delete(int customerId)
        {
            // Deleting an id that is not present is a no-op.
            var customer = _data.Customers().Find(c => c.Id == customerId);

            if (customer != null)
            {
                _data.Customers().Remove(customer);
            }

        }

        #endregion

        #region Reward Points

        public int AddPoints(int customerId, int points)
        {
            var rewardId = Helper.GetRewardId();
            _data.CustomerRewards().Add(new CustomerRewardPointEntity()
            {
                Id = rewardId,
                CustomerId = customerId,
                Points = points,
                Timestamp = DateTime.Now
            });
            return rewardId;
        }

        public int RedeemPoints(int customerId, int points)
        {
            var rewardId = Helper.GetRewardId();
            // The entry is stored as a negative amount, so adding 50 and then redeeming 20 sums to
            // 30.
            _data.CustomerRewards().Add(new CustomerRewardPointEntity()
            {
                Id = rewardId,
                CustomerId = customerId,
                Points = -1 * points,
                Timestamp = DateTime.Now
            });
            return rewardId;
        }

        #endregion

        #region Queries

        public CustomerEntity GetCustomer(int customerId)
        {
            // This returns null when the customer is absent and throws if two customers share the
            // id.
            return _data.Customers().SingleOrDefault(c => c.Id == customerId);
        }

        public List<CustomerEntityList> GetVIPCustomers()
        {
            // The filtered result is copied into a new list.
            return new List<CustomerEntityList>(_data.CustomerList().Where(c => c.VIP));
        }

        public IList<CustomerEntityList> GetCustomerList()
        {
            return _data.CustomerList();
        }

        public int GetCustomerPoints(int customerId)
        {
            // A customer with no entries sums to 0.
            return _data.CustomerRewards().Where(c => c.CustomerId == customerId).Sum(c => c.Points);
        }

        /// <summary>
        /// The customer's reward-point entries whose Timestamp falls in that month and year.
        /// </summary>
        public IList<object> GetMonthlyStatement(int customerId, int month, int year)
        {
            // Both added and redeemed entries are included.
            return _data.CustomerRewards()
                .Where(c => c.CustomerId == customerId && c.Timestamp.Month == month && c.Timestamp.Year == year)
                .Cast<object>().ToList();

        }

        #endregion
    }
}
