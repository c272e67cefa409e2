/*
 * Converts objects to and from JSON text with the data-contract JSON serializer. The caller
 * chooses the encoding used to turn the serializer's bytes into a string and back. Each call
 * builds a fresh serializer for the static type T, so a round trip needs the same T and encoding
 * in both directions.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace SelvaRa.Library
{
    public static class JsonSerializer
    {
        /// <summary>
        /// Serializes to json.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="encoding">Encoding</param>
        public static string SerializeToJSON<T>(T obj, Encoding encoding)
        {
            var serilizer = new DataContractJsonSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serilizer.WriteObject(stream, obj);
                return encoding.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Deserializes the json.
        /// </summary>
        /// <param name="json">The json.</param>
        /// <param name="encoding">Encoding</param>
        public static T DeserializeFromJSON<T>(string json, Encoding encoding)
        {
            // Null, empty or whitespace input returns default(T), which is null for reference
            // types, and never reaches the serializer.
            if (String.IsNullOrWhiteSpace(json)) return default(T);
            var serilizer = new DataContractJsonSerializer(typeof(T));
            using (var stream = new System.IO.MemoryStream(encoding.GetBytes(json)))
            {
                return (T)serilizer.ReadObject(stream);
            }
        }
    }
}
