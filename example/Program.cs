/*
 * Runs one customer, given on the command line, through three in-memory APIs in turn and writes
 * what each returns to the console. The DAO and the command object each create their own copy of
 * the customer, add the points and redeem half. The query object then reads the first customer in
 * its list instead of the one just created. The DAO and query results go through Print.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELLATIA.RENLAVIO.CQRSES.Command;
using BELLATIA.RENLAVIO.CQRSES.Common;
using BELLATIA.RENLAVIO.CQRSES.DAL;
using BELLATIA.RENLAVIO.CQRSES.Query;

namespace BELLATIA.RENLAVIO.CQRSES.Example
{
    /// <summary>
    /// Runs the in-memory libraries on a customer given as: firstname lastname points.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // args must hold at least three entries and args[2] must parse as an int, or this
            // throws before any customer is created.
            var customer = new CustomerEntity { Firstname = args[0], Lastname = args[1] };
            var points = int.Parse(args[2]);
            // Read once so that both statements ask for the same month and year.
            var now = DateTime.Now;

            var dao = new CustomerDAO();
            var id = dao.Create(customer);
            dao.AddPoints(id, points);
            // Integer division rounds toward zero: 7 points redeem 3, and -7 redeem -3.
            dao.RedeemPoints(id, points / 2);
            // Cast is lazy, so an entry that is not a CustomerRewardPointEntity throws
            // InvalidCastException only when Print enumerates it.
            Print("CustomerDAO", dao.GetCustomer(id), dao.GetVIPCustomers(), dao.GetCustomerPoints(id),
                dao.GetMonthlyStatement(id, now.Month, now.Year).Cast<CustomerRewardPointEntity>());

            var command = new CustomerCommandObject();
            id = command.Create(new CustomerEntity { Firstname = args[0], Lastname = args[1] });
            Console.WriteLine($"CustomerCommandObject: customer {id}, added as reward {command.AddPoints(id, points)}, " +
                $"redeemed as reward {command.RedeemPoints(id, points / 2)}");

            var query = new CustomerQueryObject();
            // First throws InvalidOperationException on an empty list.
            var sampleId = query.GetCustomerList().First().Id;
            Print("CustomerQueryObject", query.GetCustomer(sampleId), query.GetVIPCustomers(), query.GetCustomerPoints(sampleId),
                new CustomerMonthlyStatement().GetMonlytStatement<CustomerRewardPointEntity>(sampleId, now.Month, now.Year));
        }

        static void Print(string source, CustomerEntity customer, IEnumerable<CustomerEntityList> vips, int balance,
            IEnumerable<CustomerRewardPointEntity> statement)
        {
            Console.WriteLine($"{source}: customer {customer.Id} {customer.Firstname} {customer.Lastname}, balance {balance}");
            Console.WriteLine("  VIP: " + string.Join(", ", vips.Select(v => $"{v.Id} {v.Firstname} {v.Lastname}")));
            foreach (var entry in statement)
                Console.WriteLine($"  statement: reward {entry.Id} on {entry.Timestamp:yyyy-MM-dd HH:mm:ss}: {entry.Points}");
        }
    }
}
