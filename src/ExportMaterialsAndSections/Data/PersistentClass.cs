using System.IO;
using System.Runtime.Serialization;

namespace RevitApiDLL
{
    /// <summary>
    /// User preferences kept in a file: loaded when made, saved on request. A copy can be put aside in a temporary
    /// file and taken back (a dialog's Cancel).
    /// </summary>
    [DataContract]
    public abstract class PersistentClass
    {
        private readonly string _fileName;
        private string _tempFileName;

        public bool Changed { get; set; }

        protected PersistentClass(string fileName)
        {
            _fileName = fileName;
            LoadData(fileName);
        }

        public abstract void Clear();

        protected abstract void CopyItemsFrom(PersistentClass other);

        protected abstract void SaveData(string fileName);

        protected abstract void LoadData(string fileName);

        public void SaveData()
        {
            SaveData(_fileName);
            Changed = false;
            if (_tempFileName == null)
                return;

            File.Delete(_tempFileName);
            _tempFileName = null;
        }

        public void SaveToTemp()
        {
            _tempFileName = Path.GetTempFileName();
            SaveData(_tempFileName);
        }

        public void LoadFromTemp()
        {
            if (_tempFileName == null)
                return;

            LoadData(_tempFileName);
            File.Delete(_tempFileName);
            _tempFileName = null;
        }
    }
}
