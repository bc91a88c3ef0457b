// Stand-in for Amazon.Lambda.Serialization.SystemTextJson, which no registry here serves: only the members
// the Lambda host stand-in calls.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Amazon.Runtime;

namespace Amazon.Lambda.Serialization.SystemTextJson
{
    public class DefaultLambdaJsonSerializer
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            Converters = { new ConstantClassConverterFactory() }
        };

        public T Deserialize<T>(Stream requestStream) => JsonSerializer.Deserialize<T>(requestStream, Options);

        public void Serialize<T>(T response, Stream responseStream) => JsonSerializer.Serialize(responseStream, response, Options);

        /// <summary>
        /// SDK constants such as OperationType and StreamViewType travel as their string value.
        /// </summary>
        class ConstantClassConverterFactory : JsonConverterFactory
        {
            public override bool CanConvert(Type typeToConvert) => typeof(ConstantClass).IsAssignableFrom(typeToConvert);

            public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) =>
                (JsonConverter)Activator.CreateInstance(typeof(ConstantClassConverter<>).MakeGenericType(typeToConvert));
        }

        class ConstantClassConverter<T> : JsonConverter<T> where T : ConstantClass
        {
            public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                (T)typeToConvert.GetMethod("FindValue", new[] { typeof(string) }).Invoke(null, new object[] { reader.GetString() });

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) => writer.WriteStringValue(value.Value);
        }
    }
}
