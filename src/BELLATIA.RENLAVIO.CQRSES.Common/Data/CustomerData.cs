using System;
using System.Collections.Generic;
using System.Linq;

namespace BELLATIA.RENLAVIO.CQRSES.Common.Data
{
    /// <summary>
    /// Lazily built sample data; the customers and rewards are created on first call and the same
    /// instances are returned afterwards, while the customer summary is built anew from them.
    /// </summary>
    public class CustomerData
    {
        private List<CustomerEntity> _customers;
        private List<CustomerRewardPointEntity> _customerRewards;

        public List<CustomerEntity> Customers()
        {
            // Built once; a list emptied by deletes stays empty.
            if (_customers != null) return _customers;

            _customers = new List<CustomerEntity>()
            {
                new CustomerEntity {Id = 1, Address = "Metro Manila, Philippines", CompanyName = "ABC Company", Firstname = "Richard", Lastname = "Roe", VIP = false},
                new CustomerEntity {Id = 2, Address = "Sydney, Australia", CompanyName = "LMN Company", Firstname = "Arnav", Lastname = "Desai", VIP = true},
                new CustomerEntity {Id = 3, Address = "Kuala Lumpur, Malaysia", CompanyName = "XYZ Company", Firstname = "Shirley", Lastname = "Rodriquez", VIP = true}
            };

            return _customers;
        }

        public List<CustomerEntityList> CustomerList()
        {
            // Built from Customers(), so the summary matches the full records, minus address and
            // company.
            var customerList = from customer in Customers()
                select new CustomerEntityList()
                {
                    Id = customer.Id,
                    Firstname = customer.Firstname,
                    Lastname = customer.Lastname,
                    VIP = customer.VIP
                };

            // Copied into a list on each call, so it shows every create, update and delete.
            return new List<CustomerEntityList>(customerList);
        }

        public List<CustomerRewardPointEntity> CustomerRewards()
        {
            if (_customerRewards?.Count > 0) return _customerRewards;

            // Timestamps are taken when this list is first built, not fixed values.
            _customerRewards = new List<CustomerRewardPointEntity>()
            {
                new CustomerRewardPointEntity {Id = 22001, CustomerId = 1, Points = 25, Timestamp = DateTime.Now},
                new CustomerRewardPointEntity {Id = 22002, CustomerId = 1, Points = 80, Timestamp = DateTime.Now},
                new CustomerRewardPointEntity {Id = 22003, CustomerId = 2, Points = 5, Timestamp = DateTime.Now},
                new CustomerRewardPointEntity {Id = 22004, CustomerId = 2, Points =96, Timestamp = DateTime.Now},
                new CustomerRewardPointEntity {Id = 22005, CustomerId =3, Points =30, Timestamp = DateTime.Now},
                new CustomerRewardPointEntity {Id = 22006, CustomerId = 3, Points =70, Timestamp = DateTime.Now}
            };

            return _customerRewards;
        }
    }
}
