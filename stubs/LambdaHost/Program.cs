// Stand-in for the Lambda runtime: invokes one function's handler on the event JSON read from standard input.
using System;
using System.Reflection;
using System.Threading.Tasks;
using Amazon.Lambda.Core;
using Amazon.Lambda.TestUtilities;

namespace LambdaHost
{
    public static class Program
    {
        /// <summary>
        /// args[0] is the handler as the runtime takes it: Assembly::Namespace.Type::Method.
        /// </summary>
        public static async Task Main(string[] args)
        {
            var handler = args[0].Split("::");
            var assembly = Assembly.Load(handler[0]);
            var type = assembly.GetType(handler[1], true);
            var method = type.GetMethod(handler[2]);
            var serializer = Activator.CreateInstance(assembly.GetCustomAttribute<LambdaSerializerAttribute>().SerializerType);
            // FunctionName is the assembly name here, unlike the Lambda runtime, which gives the
            // function's own name.
            var context = new TestLambdaContext { FunctionName = handler[0] };

            var parameters = method.GetParameters();
            var arguments = new object[parameters.Length];
            if (parameters.Length > 1)
                arguments[0] = Call(serializer, "Deserialize", parameters[0].ParameterType, Console.OpenStandardInput());
            arguments[^1] = context;

            var function = Activator.CreateInstance(type);
            var task = (Task)method.Invoke(function, arguments);
            try
            {
                await task;
            }
            finally
            {
                // Logged lines appear only after the handler ends, while the Lambda runtime writes
                // each line as it is logged.
                Console.Write(((TestLambdaLogger)context.Logger).Buffer);
            }

            if (method.ReturnType.IsGenericType)
            {
                var result = task.GetType().GetProperty("Result").GetValue(task);
                Call(serializer, "Serialize", method.ReturnType.GetGenericArguments()[0], result, Console.OpenStandardOutput());
                Console.WriteLine();
            }
        }

        static object Call(object serializer, string name, Type type, params object[] arguments) =>
            serializer.GetType().GetMethod(name).MakeGenericMethod(type).Invoke(serializer, arguments);
    }
}
