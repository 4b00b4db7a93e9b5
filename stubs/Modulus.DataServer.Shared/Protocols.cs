// Stand-in for the framing protocols of Modulus.DataServer.Shared.
using System;
using System.Collections.Generic;
using System.IO;
using Modulus.DataServer.Shared.Serializers;

namespace Modulus.DataServer.Shared.Protocols
{
    public interface IProtocol
    {
        event EventHandler<IDataRecord> DataStructureRead;

        void SetSerializer(ISerializer serializer);

        void RegisterDatastructures(IDictionary<int, Type> types);

        void FromBytes(byte[] buffer, int offset, int count);

        byte[] ToBytes(IDataRecord record);
    }

    /// <summary>
    /// Frames: an 8-byte header (record code and body length, both 32-bit big-endian) and then the JSON body.
    /// Each frame stands alone; incoming bytes are buffered until a frame is complete, several frames may come
    /// in one read, and frames whose code is not registered are skipped.
    /// </summary>
    public class ProtocolJson : IProtocol
    {
        private const int HeaderLength = 8;
        private readonly Dictionary<int, Type> _types = new Dictionary<int, Type>();
        private readonly MemoryStream _pending = new MemoryStream();
        private ISerializer _serializer;

        public event EventHandler<IDataRecord> DataStructureRead;

        public void SetSerializer(ISerializer serializer)
        {
            _serializer = serializer;
        }

        public void RegisterDatastructures(IDictionary<int, Type> types)
        {
            foreach (var pair in types)
            {
                _types[pair.Key] = pair.Value;
            }
        }

        public byte[] ToBytes(IDataRecord record)
        {
            byte[] body = _serializer.Serialize(record);
            byte[] frame = new byte[HeaderLength + body.Length];
            WriteInt(frame, 0, record.Code);
            WriteInt(frame, 4, body.Length);
            Array.Copy(body, 0, frame, HeaderLength, body.Length);
            return frame;
        }

        public void FromBytes(byte[] buffer, int offset, int count)
        {
            _pending.Write(buffer, offset, count);
            byte[] data = _pending.ToArray();
            int position = 0;
            while (data.Length - position >= HeaderLength)
            {
                int code = ReadInt(data, position);
                int length = ReadInt(data, position + 4);
                if (data.Length - position - HeaderLength < length)
                {
                    break;
                }
                Type type;
                if (_types.TryGetValue(code, out type))
                {
                    byte[] body = new byte[length];
                    Array.Copy(data, position + HeaderLength, body, 0, length);
                    var record = (IDataRecord)_serializer.Deserialize(body, type);
                    DataStructureRead?.Invoke(this, record);
                }
                position += HeaderLength + length;
            }
            _pending.SetLength(0);
            _pending.Write(data, position, data.Length - position);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static int ReadInt(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }
}
