/*
 * Drives the customer event-source function through an insert, modify and remove for one customer
 * id, checking each step by reading back through the customer-list query function. Three mock
 * DynamoDB stream events are built, each holding a single record keyed on the same id. The insert
 * carries only a new image, the modify carries old and new images that differ in Lastname,
 * CompanyName and Address, and the remove carries only an old image. The single test must apply
 * them in that order, because each assertion depends on the effect of the event before it. Both
 * functions share one test context, whose logger is checked at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

using Amazon.Lambda.Core;
using Amazon.Lambda.TestUtilities;
using Amazon.Lambda.DynamoDBEvents;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using BELLATIA.RENLAVIO.CQRSES.EventSourceCustomer;
using BELLATIA.RENLAVIO.CQRSES.QueryCustomerListLambda;


namespace BELLATIA.RENLAVIO.CQRSES.EventSourceLambda.Tests
{
    public class CustomerEventFunctionTest: BaseFunctionTest
    {
        /// <summary>
        /// Insert record, with OldImage null and a full NewImage whose Lastname "Do" is what the
        /// first assertion looks for. The getter builds a fresh event on every access, so
        /// ApproximateCreationDateTime is the time of the access.
        /// </summary>
        private DynamoDBEvent MockInsertDynamoDBEvent
        {
            get {
                // Each mock event holds exactly one record, so each handler call applies exactly
                // one change for id 10.
                return new DynamoDBEvent
                {
                    Records = new List<DynamoDBEvent.DynamodbStreamRecord>
                    {
                        new DynamoDBEvent.DynamodbStreamRecord
                        {
                            AwsRegion = "us-east-1",
                            EventName = OperationType.INSERT,
                            Dynamodb = new StreamRecord {
                                ApproximateCreationDateTime = DateTime.Now,
                                Keys = new Dictionary<string, AttributeValue>{
                                    {"Id", new AttributeValue {N = JohnDoeCustomerId.ToString()}},
                                },
                                OldImage = null,
                                NewImage = new Dictionary<string, AttributeValue> {
                                    {"Id", new AttributeValue {N = JohnDoeCustomerId.ToString()}},
                                    {"Firstname", new AttributeValue {S="John"}},
                                    {"Lastname", new AttributeValue {S="Do"}},
                                    {"CompanyName", new AttributeValue {S="Amazon Web Service"}},
                                    {"Address", new AttributeValue {S="Singapore, Singapore"}},
                                    {"VIP", new AttributeValue {N="1"}},
                                },
                                StreamViewType = StreamViewType.NEW_AND_OLD_IMAGES
                            }
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Modify record: the old image equals the inserted item, and the new image changes
        /// Lastname from "Do" to "Doe" along with the company and address. The Lastname change is
        /// the only difference the test asserts on.
        /// </summary>
        private DynamoDBEvent MockModifyDynamoDBEvent
        {
            get
            {
                return new DynamoDBEvent
                {
                    Records = new List<DynamoDBEvent.DynamodbStreamRecord>
                    {
                        new DynamoDBEvent.DynamodbStreamRecord
                        {
                            AwsRegion = "us-east-1",
                            EventName = OperationType.MODIFY,
                            Dynamodb = new StreamRecord {
                                ApproximateCreationDateTime = DateTime.Now,
                                Keys = new Dictionary<string, AttributeValue>{
                                    {"Id", new AttributeValue {N = JohnDoeCustomerId.ToString()}}
                                },
                                OldImage = new Dictionary<string, AttributeValue> {
                                    {"Id", new AttributeValue {N = JohnDoeCustomerId.ToString()}},
                                    {"Firstname", new AttributeValue {S="John"}},
                                    {"Lastname", new AttributeValue {S="Do"}},
                                    {"CompanyName", new AttributeValue {S="Amazon Web Service"}},
                                    {"Address", new AttributeValue {S="Singapore, Singapore"}},
                                    {"VIP", new AttributeValue {N="1"}},
                                },
                                NewImage = new Dictionary<string, AttributeValue> {
                                    {"Id", new AttributeValue {N = JohnDoeCustomerId.ToString()}},
                                    {"Firstname", new AttributeValue {S="John"}},
                                    {"Lastname", new AttributeValue {S="Doe"}},
                                    {"CompanyName", new AttributeValue {S="Blue Origin"}},
                                    {"Address", new AttributeValue {S="Texas, United States"}},
                                    {"VIP", new AttributeValue {N="1"}},
                                },
                                StreamViewType = StreamViewType.NEW_AND_OLD_IMAGES,
                            }
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Remove record, with NewImage null. The old image holds the post-modify Lastname "Doe".
        /// After this event the test only checks that id 10 is absent, so the image contents are
        /// not asserted.
        /// </summary>
        private DynamoDBEvent MockRemoveDynamoDBEvent
        {
            get
            {
                return new DynamoDBEvent
                {
                    Records = new List<DynamoDBEvent.DynamodbStreamRecord>
                    {
                        new DynamoDBEvent.DynamodbStreamRecord
                        {
                            AwsRegion = "us-east-1",
                            EventName = OperationType.REMOVE,
                            Dynamodb = new StreamRecord {
                                ApproximateCreationDateTime = DateTime.Now,
                                Keys = new Dictionary<string, AttributeValue>{
                                    {"Id", new AttributeValue {N = JohnDoeCustomerId.ToString()}},
                                },
                                OldImage = new Dictionary<string, AttributeValue> {
                                    {"Id", new AttributeValue {N = JohnDoeCustomerId.ToString()}},
                                    {"Firstname", new AttributeValue {S="John"}},
                                    {"Lastname", new AttributeValue {S="Doe"}},
                                    {"CompanyName", new AttributeValue {S="Amazon Web Service"}},
                                    {"Address", new AttributeValue {S="Singapore, Singapore"}},
                                    {"VIP", new AttributeValue {N="1"}},
                                },
                                NewImage = null,
                                StreamViewType = StreamViewType.NEW_AND_OLD_IMAGES
                            }
                        }
                    }
                };
            }
        }

        /// <summary>
        /// The steps are stateful: a failed insert makes the later checks fail too. A full run
        /// inserts and then removes id 10, so afterwards that id is expected to be absent from the
        /// list.
        /// </summary>
        [Fact]
        public async Task DynamoDBEventTestFunction()
        {
            var context = new TestLambdaContext();
            // Both functions receive the same credentials from the base class, so the write side
            // and the read side are configured alike.
            var eventFunction = new EventSourceCustomer.Function(AccessKey, SecretKey);
            var queryCustomer = new QueryCustomerListLambda.Function(AccessKey, SecretKey);
        
            // insert event
            await eventFunction.FunctionHandler(MockInsertDynamoDBEvent, context);

            // Query customer list to validate insert 
            var customerList = await queryCustomer.FunctionHandler(context);
            // FirstOrDefault yields null when no customer has id 10, so the NotNull check is what
            // proves the insert reached the query side.
            var customer = customerList.FirstOrDefault(c => c.Id.Equals(JohnDoeCustomerId));
            Assert.NotNull(customer);
            // "Do" marks the insert state, which keeps it distinguishable from the "Doe" written
            // by the modify event.
            Assert.Equal("Do", customer.Lastname);

            // modify event
            await eventFunction.FunctionHandler(MockModifyDynamoDBEvent, context);
            
            // Query customer list to validate modify
            customerList = await queryCustomer.FunctionHandler(context);
            customer = customerList.FirstOrDefault(c => c.Id.Equals(JohnDoeCustomerId));
            Assert.NotNull(customer);
            // "Doe" can only come from the modify record's NewImage, which shows the update
            // replaced the inserted values.
            Assert.Equal("Doe", customer.Lastname);

            // remove event
            await eventFunction.FunctionHandler(MockRemoveDynamoDBEvent, context);

            // Query customer list to validate remove
            customerList = await queryCustomer.FunctionHandler(context);
            customer = customerList.FirstOrDefault(c => c.Id.Equals(JohnDoeCustomerId));
            // Null here means the remove event deleted id 10 from what the list query returns.
            Assert.Null(customer);

            // TestLambdaContext's default logger is a TestLambdaLogger. Its Buffer accumulates
            // output from every handler call that used this context, so the check passes if any of
            // those calls logged the message.
            TestLambdaLogger testLogger = context.Logger as TestLambdaLogger;
            Assert.Contains("Stream processing complete", testLogger.Buffer.ToString());
        }
    }
}
