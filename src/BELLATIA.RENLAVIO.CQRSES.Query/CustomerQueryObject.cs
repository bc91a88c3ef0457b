/*
 * Answers customer read queries using one CustomerData held in a static field, created by the
 * first constructor call and shared by later instances.
 */
using System.Collections.Generic;
using BELLATIA.RENLAVIO.CQRSES.Common;
using BELLATIA.RENLAVIO.CQRSES.Common.Data;
using System.Linq;

namespace BELLATIA.RENLAVIO.CQRSES.Query
{
    public class CustomerQueryObject
    {
        static CustomerData _data;

        public CustomerQueryObject()
        {
            if (_data == null)
                _data = new CustomerData();
        }

        public CustomerEntity GetCustomer(int customerId)
        {
           // SingleOrDefault gives null when no customer has the Id and throws if several do.
           return _data.Customers().SingleOrDefault(c => c.Id == customerId);
        }
        public List<CustomerEntityList> GetVIPCustomers()
        {
           // Copies only the VIP entries into a new list.
           return new List<CustomerEntityList>(_data.CustomerList().Where(c => c.VIP));
        }

        public IList<CustomerEntityList> GetCustomerList()
        {
            return _data.CustomerList();
        }

        public int GetCustomerPoints(int customerId)
        {
            // Sum yields 0 when the customer has no reward entries.
            return _data.CustomerRewards().Where(c => c.CustomerId == customerId).Sum(c => c.Points);

        }
    }
}
