using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;

namespace RevitApiDLL
{
    /// <summary>
    /// Это структура в которую помещаются настройки импорта. Для сериализации создания файла настроек
    /// </summary>
    [DataContract] // Это для сериализации
    public struct RRevitImportSettings // структура с настройками - key:value - параметр:значение
    {
        /// <summary>
        /// A default struct holds zeros and nulls, so Init must be called to get these defaults.
        /// Deserialization does not call Init, so members missing from the file keep zero or null.
        /// </summary>
        public void Init()
        {
            // This is the tolerance for coordinate comparisons: values closer than 1e-5 count as
            // equal.
            rEps = 0.00001; // выбираем математическую точность

            rImportType = eImportType.EimpCreateNew; // по умодчанию будем создавать новую стену

            rDefMatType = 2; // бетон
            rDefMatName = "C25/30"; // класс бетона

            rSuppressDialogs = true; // автоматическое игнорирование всех диалоговых окон

            rRefreshWithWorkFlow = false;
        }

        /// <summary>
        /// Рабочее окружение при создании плиты, истинное - рабочее окружение покажет арматуру, ложь - плиту без арматуры
        /// </summary>
        [DataMember]
        public bool rRefreshWithWorkFlow;
        /// <summary>
        /// Математическая точность - минимальный \ максимальный коэффициент влияющий на сравнение координат и вычисление соответствий
        /// </summary>
        [DataMember]
        public double rEps;
        /// <summary>
        /// Тип создания архитекурной конструкции, пересоздавать, создавать новый, создавать или перезаписывать проанализированные
        /// </summary>
        [DataMember]
        public eImportType rImportType;
        /// <summary>
        /// Материал
        /// </summary>
        [DataMember]
        public int rDefMatType;
        /// <summary>
        /// Класс бетона // 250 кгс/см2 будет соответствовать С25/30. Класс 25/30 как раз относится к классу материала которые начинаются со строчки C.
        /// </summary>
        [DataMember]
        public string rDefMatName;
        /// <summary>
        /// автоматическое подтверждение всех диалоговых окон
        /// </summary>
        [DataMember]
        public bool rSuppressDialogs;

        /// <summary>
        /// Сохранение в файл JSON
        /// </summary>
        /// <param name="fileName">имя файла с путем для настроек экспорта или импорта</param>
        public void SaveToJson(string fileName)
        {
            // File.Create overwrites an existing settings file.
            using (var fs = File.Create(fileName))
            {
                // Only members marked DataMember are saved. The struct is boxed, so a copy of the
                // current values is written.
                var jsonSerializer = new DataContractJsonSerializer(GetType());
                jsonSerializer.WriteObject(fs, this);
            }       
        }
    }

}
