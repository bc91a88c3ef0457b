// Stand-in for Amazon.Lambda.TestUtilities, which no registry here serves: only the members this project calls.
using System.Text;
using Amazon.Lambda.Core;

namespace Amazon.Lambda.TestUtilities
{
    public class TestLambdaContext : ILambdaContext
    {
        public string FunctionName { get; set; }
        public ILambdaLogger Logger { get; set; } = new TestLambdaLogger();
    }

    /// <summary>
    /// Keeps every line logged in Buffer.
    /// </summary>
    public class TestLambdaLogger : ILambdaLogger
    {
        public StringBuilder Buffer { get; } = new StringBuilder();

        public void LogLine(string message) => Buffer.AppendLine(message);
    }
}
