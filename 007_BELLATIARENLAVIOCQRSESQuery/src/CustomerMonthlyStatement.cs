using System.Collections.Generic;

namespace BELLATIA.RENLAVIO.CQRSES.Query
{
    public class CustomerMonthlyStatement
    {
        /// <summary>
        /// Returns a new empty list on every call, whatever the customer, month or year.
        /// </summary>
        public IList<T> GetMonlytStatement<T>(int customerId, int month, int year)
        {
            return new List<T>();
        }
    }
}
