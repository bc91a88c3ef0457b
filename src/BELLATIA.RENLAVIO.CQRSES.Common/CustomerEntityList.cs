namespace BELLATIA.RENLAVIO.CQRSES.Common
{
    /// <summary>
    /// A customer's entry in the customer list: name and VIP only.
    /// </summary>
    public class CustomerEntityList
    {
        public int Id { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public bool VIP { get; set; }
    }
}
