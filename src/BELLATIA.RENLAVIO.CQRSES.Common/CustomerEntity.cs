/*
 * Holds a customer's full record as settable properties; an Update with VIP set to true puts the
 * customer in GetVIPCustomers, as CustomerDAOTest expects.
 */
namespace BELLATIA.RENLAVIO.CQRSES.Common
{
    /// <summary>
    /// A customer's full record.
    /// </summary>
    public class CustomerEntity
    {
        public int Id { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string CompanyName { get; set; }

        public string Address { get; set; }

        public bool VIP { get; set; }
    }
}
