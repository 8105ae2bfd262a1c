/*
 * Writes a project's header block and the export format version into a binary export stream
 * through labelled BinaryWriter helpers that take a prefix and a field name. ProjectInfo writes
 * its text fields and length scale, then an optional preview image as a size followed by the raw
 * file bytes. VersionRec writes its two numbers, packs them into one integer and unpacks them
 * again, and also turns enum values into readable text.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using File = System.IO.File;


namespace RevitApiDLL
{
    /// <summary>
    /// Информация о проекте, записываемая в файл экспорта
    /// </summary>
    internal struct ProjectInfo
    {
        internal string Address;
        internal string Author;
        internal string BuildingName;
        internal string ClientName;
        internal string IssueDate;
        internal string OrganizationDescription;
        internal string OrganizationName;
        internal string Status;
        internal string Number;
        internal string PreviewPath;
        internal double LengthScale;

        internal void WriteToStream(BinaryWriter wr, VersionRec version, string prefix)
        {
            wr.WriteString(Address, prefix, "Address");
            wr.WriteString(Author, prefix, "Author");
            wr.WriteString(BuildingName, prefix, "BuildingName");
            wr.WriteString(ClientName, prefix, "ClientName");
            wr.WriteString(IssueDate, prefix, "IssueDate");
            wr.WriteString(OrganizationDescription, prefix, "OrganizationDescription");
            wr.WriteString(OrganizationName, prefix, "OrganizationName");
            wr.WriteString(Status, prefix, "Status");
            wr.WriteString(Number, "Number");
            wr.WriteDouble(LengthScale, "LengthScale");

            // A non-empty path writes the image size, then the raw bytes, then deletes the file.
            // An empty path writes only a size of 0, so a reader knows no image bytes follow.
            if (PreviewPath != "")
            { // картинка предпросмотра: размер, затем содержимое; временный файл удаляется
                using (var fs = new FileStream(PreviewPath, FileMode.Open, FileAccess.Read))
                {
                    wr.WriteInt((int)fs.Length, "Preview.Size");
                    // Flushing first makes sure the labelled fields already written reach the
                    // stream before the bytes copied straight into BaseStream.
                    wr.Flush();
                    fs.Seek(0, SeekOrigin.Begin);
                    fs.CopyTo(wr.BaseStream);
                }
                File.Delete(PreviewPath);
            }
            else
            {
                wr.WriteInt(0, "Preview.Size");
            }
            wr.Flush();
        }
    }

    /// <summary>
    /// Версия формата файла экспорта
    /// </summary>
    public struct VersionRec
    {
        public int MajorVersion;
        public int MinorVersion;

        public void WriteToStream(BinaryWriter writer, string prefix)
        { // запись версии в файл
            writer.WriteInt32(MajorVersion, prefix, "MajorVersion");
            writer.WriteInt32(MinorVersion, prefix, "MinorVersion");
        }

        /// <summary>
        /// Перевести значения полей в одно целое число
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public int ToInt()
        { // приведение из двух (мажорная и минорная) версий к одному целому значению 
            // Version 2.5 becomes 2 * 100 + 5 = 205. The pair only converts back unchanged while
            // MinorVersion stays between 0 and 99.
            return MajorVersion * 100 + MinorVersion;
        }
        public void FromInt(int i)
        {
            // Reverses ToInt: 205 gives MinorVersion 5, then (205 - 5) / 100 gives MajorVersion 2.
            MinorVersion = i % 100;
            MajorVersion = (i - MinorVersion) / 100;
        }

        public static string ToStringEnums(Enum en)
        {
            Type type = en.GetType();

            // If en.ToString() does not match a single member name, no member is found and the
            // plain ToString text is returned.
            MemberInfo[] memInfo = type.GetMember(en.ToString());

            if (memInfo.Length == 0)
                return en.ToString();

            // Only the first DescriptionAttribute declared directly on the member is used. A
            // member without one falls back to its name.
            object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attrs.Length == 0)
            {
                return en.ToString();
            }
            else
            {
                DescriptionAttribute attr = (DescriptionAttribute)attrs[0];
                return attr.Description;
            }
        }
    }
}
