// Stand-in for the serializers of Modulus.DataServer.Shared, on Newtonsoft.Json.
using System;
using System.Text;
using Newtonsoft.Json;

namespace Modulus.DataServer.Shared.Serializers
{
    public interface ISerializer
    {
        byte[] Serialize(object value);

        object Deserialize(byte[] data, Type type);
    }

    /// <summary>UTF-8 JSON, property names as declared, enums as numbers, byte[] as base64.</summary>
    public class JsonSerializer : ISerializer
    {
        public byte[] Serialize(object value)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
        }

        public object Deserialize(byte[] data, Type type)
        {
            return JsonConvert.DeserializeObject(Encoding.UTF8.GetString(data).TrimEnd('\0'), type);
        }
    }
}
