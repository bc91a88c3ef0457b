using System.Collections.Generic;
using System.Linq;
using BELLATIA.RENLAVIO.CQRSES.Common.Data;

namespace BELLATIA.RENLAVIO.CQRSES.Query
{
    public class CustomerMonthlyStatement
    {
        /// <summary>
        /// Static, so one store is shared by every instance and created by the first constructor.
        /// </summary>
        static CustomerData _data;

        public CustomerMonthlyStatement()
        {
            if (_data == null)
                _data = new CustomerData();
        }

        /// <summary>
        /// The customer's reward-point entries whose Timestamp falls in that month and year, as T.
        /// </summary>
        public IList<T> GetMonlytStatement<T>(int customerId, int month, int year)
        {
            return _data.CustomerRewards()
                .Where(c => c.CustomerId == customerId && c.Timestamp.Month == month && c.Timestamp.Year == year)
                .Cast<T>().ToList();
        }
    }
}
