/*
 * Keeps a list of entries linking a material id and name to an AxisMaterial, and stores it as a
 * JSON file through the PersistentClass base, which is given the file name in the constructor.
 * AddData and Clear mark the data as changed. LoadData replaces the list with the file's contents
 * and then clears that mark. HasMaterial finds an entry by id.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;


namespace RevitApiDLL
{
    [DataContract]
    public class MaterialRecognitionData : PersistentClass
    {
        [DataMember]
        public List<MaterialRecognition> List = new List<MaterialRecognition>();

        public MaterialRecognitionData() : base(ExportToAxis.MaterialRecognitionDbFile)
        {
        }

        public void AddData(MaterialRecognition data)
        {
            List.Add(data);
            Changed = true;
        }


        public override void Clear()
        {
            List.Clear();
            Changed = true;
        }

        protected override void CopyItemsFrom(PersistentClass other)
        {
            if (other is MaterialRecognitionData copy)
            {
                // Appends rather than replaces, which is why LoadData calls Clear first so old
                // entries are not kept beside the loaded ones.
                this.List.AddRange(copy.List);
            }
        }

        protected override void SaveData(string fileName)
        {
            // File.Create overwrites any existing file; the serializer is built for the runtime
            // type, so the whole object with its List is written.
            using (FileStream fs = System.IO.File.Create(fileName, 1024, FileOptions.None))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(this.GetType());
                serializer.WriteObject(fs, this);
            }
        }

        protected override void LoadData(string fileName)
        {
            // A missing file leaves the current list and the Changed flag as they were.
            if (!System.IO.File.Exists(fileName))
                return;

            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                var sobj = new DataContractJsonSerializer(typeof(MaterialRecognitionData));
                var items = sobj.ReadObject(fs) as MaterialRecognitionData;
                if (items == null)
                    return;

                // Clear sets Changed to true, so the flag is reset after the copy to show the list
                // now matches the file.
                Clear();
                CopyItemsFrom(items);
                Changed = false;
            }
        }

        /// <summary>
        /// Linear scan that stops at the first entry whose RevitId equals id. index is written only
        /// on a match, so when false is returned it keeps the caller's value.
        /// </summary>
        public bool HasMaterial(long id, ref int index) 
        {
            int i = 0;
            foreach (var item in List) 
            {
                if (item.RevitId == id) 
                {
                    index = i;
                    return true;
                }
                i++;
            }
            return false;
        }
    }
    [DataContract]
    public class MaterialRecognition
    {
        [DataMember] 
        public long RevitId;
        [DataMember] 
        public string RevitName;
        [DataMember]
        public AxisMaterial AxisMaterial;

        [DataMember] 
        public MaterialRecognitionType Type;

        /// <summary>
        /// New entries start as Auto. Entries read from JSON take Type from the file, because the
        /// serializer does not run this constructor.
        /// </summary>
        public MaterialRecognition(long revitId, string revitName, AxisMaterial axisMaterial = null) 
        {
            RevitId = revitId;
            RevitName = revitName;
            AxisMaterial = axisMaterial;
            Type = MaterialRecognitionType.Auto;
        }
    }
}
