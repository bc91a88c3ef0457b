// Stand-in for Amazon.Lambda.Core, which no registry here serves: only the members this project calls.
using System;

namespace Amazon.Lambda.Core
{
    public interface ILambdaContext
    {
        string FunctionName { get; }
        ILambdaLogger Logger { get; }
    }

    public interface ILambdaLogger
    {
        void LogLine(string message);
    }

    /// <summary>
    /// Names the serializer that turns the event JSON into the handler's input and its result back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class LambdaSerializerAttribute : Attribute
    {
        public LambdaSerializerAttribute(Type serializerType)
        {
            SerializerType = serializerType;
        }

        public Type SerializerType { get; }
    }
}
