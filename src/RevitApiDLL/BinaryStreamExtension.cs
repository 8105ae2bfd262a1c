/*
 * Reads and writes the primitive values of the AxisVM exchange stream and passes every value
 * through Logged, so a labelled value appears in the debug log as "prefix.Method(name)=>value". A
 * writer overload without a prefix forwards with an empty one. ReadList and ReadDictionary take a
 * loader that gets the reader, an item label and the version, so nested records read themselves in
 * stream order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RevitApiDLL
{
    /// <summary>
    /// Labelled readers and writers of the AxisVM exchange stream. The label (prefix.name) only names the value in the
    /// debug log, as WriteXYZ/ReadXYZ do. A string is an Int32 character count followed by the UTF-16 characters
    /// (the layout of Utils.WriteStreamStr); a list is an Int32 count followed by the items.
    /// </summary>
    public static class BinaryStreamExtension
    {
        /// <summary>
        /// Shared static channel; every labelled read and write in this class logs here.
        /// </summary>
        public static Logger Log = Logger.GetChannel("BinaryStream", eLogLevel.Debug);

        /// <summary>
        /// Returns its input unchanged so it can wrap a read or write inline; a null or empty name
        /// skips the log line, which keeps the unlabelled writer overloads silent.
        /// </summary>
        private static T Logged<T>(T value, string prefix, string name, string method)
        {
            if (!string.IsNullOrEmpty(name))
            {
                Log.Debug($"{prefix}.{method}({name})=>{value}");
            }

            return value;
        }

        #region Writer

        public static void WriteInt32(this BinaryWriter writer, int value, string name = null) => writer.WriteInt32(value, "", name);

        public static void WriteInt32(this BinaryWriter writer, int value, string prefix, string name)
            => writer.Write(Logged(value, prefix, name, nameof(WriteInt32)));

        /// <summary>
        /// WriteInt and WriteLong are aliases that forward to WriteInt32 and WriteInt64, so they
        /// write and log the same bytes.
        /// </summary>
        public static void WriteInt(this BinaryWriter writer, int value, string name = null) => writer.WriteInt32(value, "", name);

        public static void WriteInt(this BinaryWriter writer, int value, string prefix, string name) => writer.WriteInt32(value, prefix, name);

        public static void WriteInt64(this BinaryWriter writer, long value, string name = null) => writer.WriteInt64(value, "", name);

        public static void WriteInt64(this BinaryWriter writer, long value, string prefix, string name)
            => writer.Write(Logged(value, prefix, name, nameof(WriteInt64)));

        public static void WriteLong(this BinaryWriter writer, long value, string prefix, string name) => writer.WriteInt64(value, prefix, name);

        public static void WriteDouble(this BinaryWriter writer, double value, string name = null) => writer.WriteDouble(value, "", name);

        public static void WriteDouble(this BinaryWriter writer, double value, string prefix, string name)
            => writer.Write(Logged(value, prefix, name, nameof(WriteDouble)));

        public static void WriteBoolean(this BinaryWriter writer, bool value, string name = null) => writer.WriteBoolean(value, "", name);

        public static void WriteBoolean(this BinaryWriter writer, bool value, string prefix, string name)
            => writer.Write(Logged(value, prefix, name, nameof(WriteBoolean)));

        public static void WriteByte(this BinaryWriter writer, byte value, string prefix, string name)
            => writer.Write(Logged(value, prefix, name, nameof(WriteByte)));

        public static void WriteString(this BinaryWriter writer, string value, string name = null) => writer.WriteString(value, "", name);

        public static void WriteString(this BinaryWriter writer, string value, string prefix, string name)
        {
            // A null string is written as an empty one: a count of 0 and no characters.
            string str = Logged(value ?? "", prefix, name, nameof(WriteString));
            // The count is in characters, not bytes; "abc" writes 3 and then three Write(char)
            // calls. ReadString reads it back with ReadChars(count), so the writer and the reader
            // need the same encoding for the bytes to line up.
            writer.Write(str.Length);
            foreach (char c in str)
            {
                writer.Write(c);
            }
        }

        /// <summary> Copies the whole content of an inner stream (written separately) into this stream. </summary>
        public static void WriteStream(this BinaryWriter writer, Stream stream, string prefix, string name)
        {
            Logged(stream.Length, prefix, name, nameof(WriteStream));
            // The writer is flushed first so its buffered bytes reach the base stream before the
            // copied ones, which keeps the stream order.
            writer.Flush();
            stream.Flush();
            // Rewinding copies the inner stream from its start whatever its position, so the inner
            // stream must be seekable.
            stream.Seek(0, SeekOrigin.Begin);
            stream.CopyTo(writer.BaseStream);
        }

        public static void WriteWriter(this BinaryWriter writer, BinaryWriter inner, string prefix, string name)
        {
            // Flushing the inner writer pushes its buffered bytes into its base stream; without
            // this the copy could miss the tail.
            inner.Flush();
            writer.WriteStream(inner.BaseStream, prefix, name);
        }

        #endregion

        #region Reader

        /// <summary>
        /// Each reader reads first and then logs the value it got, so the log follows stream order.
        /// </summary>
        public static int ReadInt32(this BinaryReader reader, string prefix, string name)
            => Logged(reader.ReadInt32(), prefix, name, nameof(ReadInt32));

        public static long ReadInt64(this BinaryReader reader, string prefix, string name)
            => Logged(reader.ReadInt64(), prefix, name, nameof(ReadInt64));

        public static uint ReadUInt32(this BinaryReader reader, string prefix, string name)
            => Logged(reader.ReadUInt32(), prefix, name, nameof(ReadUInt32));

        public static double ReadDouble(this BinaryReader reader, string prefix, string name)
            => Logged(reader.ReadDouble(), prefix, name, nameof(ReadDouble));

        public static bool ReadBoolean(this BinaryReader reader, string prefix, string name)
            => Logged(reader.ReadBoolean(), prefix, name, nameof(ReadBoolean));

        public static byte ReadByte(this BinaryReader reader, string prefix, string name)
            => Logged(reader.ReadByte(), prefix, name, nameof(ReadByte));

        public static string ReadString(this BinaryReader reader, string prefix, string name)
        {
            // A count of zero or less gives an empty string and reads no further bytes.
            int count = reader.ReadInt32();
            return Logged(count > 0 ? new string(reader.ReadChars(count)) : "", prefix, name, nameof(ReadString));
        }

        /// <summary>
        /// C# evaluates arguments left to right, so the three doubles are taken as X, Y and Z in
        /// that order.
        /// </summary>
        public static Vector3 ReadVector3(this BinaryReader reader, string prefix, string name)
            => Logged(new Vector3(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble()), prefix, name, nameof(ReadVector3));

        public static Matrix3x3 ReadMatrix3x3(this BinaryReader reader, string prefix, string name, int version)
        {
            var matrix = new Matrix3x3();
            // The matrix reads its own layout for the given version; only the finished matrix is
            // logged.
            matrix.LoadFromStream(reader, version);
            return Logged(matrix, prefix, name, nameof(ReadMatrix3x3));
        }

        public static Matrix4x4 ReadMatrix4x4(this BinaryReader reader, string prefix, string name, int version)
        {
            var matrix = new Matrix4x4();
            matrix.LoadFromStream(reader, version);
            return Logged(matrix, prefix, name, nameof(ReadMatrix4x4));
        }

        /// <summary> Reads an Int32 count, then appends that many items made by the loader. </summary>
        public static void ReadList<T>(this BinaryReader reader, IList<T> list, Func<BinaryReader, string, int, T> loader,
            string prefix, string name, int version)
        {
            // The count is labelled "name.Count" and each item "prefix.name[i]", so prefix "Model"
            // and name "Nodes" give "Model.Nodes[0]"; a count of zero or less adds nothing.
            int count = reader.ReadInt32(prefix, name + ".Count");
            for (int i = 0; i < count; i++)
            {
                list.Add(loader(reader, $"{prefix}.{name}[{i}]", version));
            }
        }

        /// <summary> Reads an Int32 count, then stores that many items made by the loader under the key they give. </summary>
        public static void ReadDictionary<K, T>(this BinaryReader reader, IDictionary<K, T> dictionary,
            Func<BinaryReader, string, int, T> loader, Func<T, K> key, string prefix, string name, int version)
        {
            int count = reader.ReadInt32(prefix, name + ".Count");
            for (int i = 0; i < count; i++)
            {
                T item = loader(reader, $"{prefix}.{name}[{i}]", version);
                // The indexer assignment lets a later item with the same key replace the earlier
                // one, so the dictionary can end up with fewer entries than the count read.
                dictionary[key(item)] = item;
            }
        }

        /// <summary>
        /// With an empty prefix the item labels start with a dot, as in ".Items[0]".
        /// </summary>
        public static void ReadDictionary<K, T>(this BinaryReader reader, IDictionary<K, T> dictionary,
            Func<BinaryReader, string, int, T> loader, Func<T, K> key, string name, int version)
            => reader.ReadDictionary(dictionary, loader, key, "", name, version);

        /// <summary>
        /// The reader argument only makes these callable as extensions; the messages go to the
        /// shared channel.
        /// </summary>
        public static void LogDebug(this BinaryReader reader, string message) => Log.Debug(message);

        public static void LogException(this BinaryReader reader, string message, Exception exception) => Log.Exception(message, exception);

        #endregion
    }
}
