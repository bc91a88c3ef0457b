/*
 * Applies customer writes to an in-memory store held in a static field, so every instance shares
 * one customer list and one reward list. Create numbers customers from a shared counter. Update
 * and Delete look a customer up by id and do nothing when none matches. Point changes are appended
 * as signed reward entries rather than changing a stored balance.
 */
using BELLATIA.RENLAVIO.CQRSES.Common;
using BELLATIA.RENLAVIO.CQRSES.Common.Data;
using System;

namespace BELLATIA.RENLAVIO.CQRSES.Command
{
    public class CustomerCommandObject
    {
        static private CustomerData _data;
        /// <summary>
        /// The counter is static like the store, so every object numbers customers on from the
        /// last id: the first Create returns 1001.
        /// </summary>
        static private int _customerId = 1000;
        public CustomerCommandObject()
        {
            // Only the first object built creates the store; later objects reuse it.
            if (_data == null)
                _data = new CustomerData();
        }

        public int Create(CustomerEntity entity)
        {
            _customerId++;
            // Any Id the caller set is overwritten.
            entity.Id = _customerId;
            _data.Customers().Add(entity);
            return _customerId;
        }

        public void  Update(CustomerEntity entity)
        {
            CustomerEntity customer = _data.Customers().Find(c => c.Id== entity.Id);
            if (customer != null)
            {
                // Five fields are copied; Id is left unchanged.
                customer.CompanyName = entity.CompanyName;
                customer.Address = entity.Address;
                customer.Firstname = entity.Firstname;
                customer.Lastname = entity.Lastname;
                customer.VIP = entity.VIP;
            }
        }

        public void Delete(int customerId)
        {
            CustomerEntity customer = _data.Customers().Find(c => c.Id == customerId);
            if (customer != null)
            {
                _data.Customers().Remove(customer);
            }
        }

        public int AddPoints(int customerId, int points)
        {
            int newId = Helper.GetRewardId();
            _data.CustomerRewards().Add(new CustomerRewardPointEntity { Id = newId,  CustomerId = customerId, Points = points, Timestamp = DateTime.Now });
            return newId;
        }

        public int RedeemPoints(int customerId, int points)
        {
            int newId = Helper.GetRewardId();
            // Redeeming is stored as negative points, so adding 100 then redeeming 30 leaves
            // entries that sum to 70.
            _data.CustomerRewards().Add(new CustomerRewardPointEntity { Id = newId,  CustomerId = customerId, Points = -1 * points, Timestamp = DateTime.Now });
            return newId;
        }
    }
}
