using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using System;

namespace RevitApiDLL.AxisvmSectionLibrary.Services
{
    /// <summary>
    /// Service for deserializing JSON strings into strongly-typed objects using Newtonsoft.Json library.
    /// Provides platform-agnostic JSON processing with configurable settings for the AxisVM section library.
    /// </summary>
    public class NewtonsoftJsonDeserializer : IJsonDeserializer
    {
        private readonly JsonSerializerSettings _settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="NewtonsoftJsonDeserializer"/> class with default settings.
        /// </summary>
        public NewtonsoftJsonDeserializer()
        {
            // MissingMemberHandling.Error makes any JSON property with no matching member fail
            // instead of being dropped. Names are matched through camelCase, and enums may be
            // given as their string names.
            _settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                Converters = { new StringEnumConverter() },
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Error
            };
        }

        /// <summary>
        /// Deserializes a JSON string into an object of type T using Newtonsoft.Json library.
        /// </summary>
        /// <typeparam name="T">The type to deserialize to.</typeparam>
        /// <param name="json">The JSON string to deserialize.</param>
        /// <returns>The deserialized object.</returns>
        /// <exception cref="ArgumentException">If the JSON string is null or empty.</exception>
        /// <exception cref="InvalidOperationException">If deserialization fails.</exception>
        public T Deserialize<T>(string json)
        {
            // Whitespace-only input is rejected here too, before it reaches the parser.
            if (string.IsNullOrWhiteSpace(json))
                throw new ArgumentException("JSON string cannot be null or empty", nameof(json));

            try
            {
                var result = JsonConvert.DeserializeObject<T>(json, _settings);
                // A JSON literal null deserializes to null without a JsonException, so it is
                // reported as the same failure type here.
                if (result is null)
                    throw new InvalidOperationException($"Failed to deserialize JSON to type {typeof(T).Name}");

                return result;
            }
            catch (JsonException ex)
            {
                // Only JsonException is wrapped, and it is kept as the inner exception. The
                // InvalidOperationException thrown above is not a JsonException, so it is not
                // caught here.
                throw new InvalidOperationException($"Error deserializing JSON to type {typeof(T).Name}: {ex.Message}", ex);
            }
        }
    }
}
