/*
 * Shared base for the event-source tests: it supplies the credential strings that both test
 * classes pass to every function constructor, and fixed customer ids that the mock stream records
 * and queries refer to.
 */
using BELLATIA.RENLAVIO.CQRSES.EventSourceCustomer;
using BELLATIA.RENLAVIO.CQRSES.EventSourceReward;
using BELLATIA.RENLAVIO.CQRSES.QueryCustomerListLambda;
using BELLATIA.RENLAVIO.CQRSES.QueryRewardLambda;
using Amazon.Lambda.TestUtilities;

namespace BELLATIA.RENLAVIO.CQRSES.EventSourceLambda.Tests
{
    public class BaseFunctionTest
    {
        protected string AccessKey => "YOUR ACCESS KEY";
        protected string SecretKey => "YOUR SECRET KEY";
        /// <summary>
        /// Only the id 10 property and the id 3 property are used by the tests below; the id values
        /// must match items the functions can read.
        /// </summary>
        protected int ShirleyRodriguezCustomerId => 3;
        protected int RichardRoeCustomerId => 1;
        protected int ArnavDesaiCustomerId => 2;
        protected int JohnDoeCustomerId => 10;
    }
}
