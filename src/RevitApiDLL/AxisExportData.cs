using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;


namespace RevitApiDLL
{
    /// <summary>
    /// Base record for one exported element. WriteData writes the common header, and overrides can
    /// extend it.
    /// </summary>
    public abstract class ExportData
    {
        protected ExportData(ExportToAxis exportObj)
        {
            // The channel is named after the runtime type, so each derived class logs under its
            // own name.
            Log = Logger.GetChannel(GetType().Name, eLogLevel.Debug);
            ExportObj = exportObj;
        }
        public void LogElementParams()
        {
            if (FElem == null)
            {
                Log.Debug("FElem:NULL");
                return;
            }

            // The full parameter dump runs only when the main logger is at Debug. This channel
            // itself is always created at Debug.
            if (Logger.Main.Level == eLogLevel.Debug)
            {
                Tuple<string, string>[] parameters = FElem.AllParametersToList().ToArray();
                string prefix = $"{FElem.GetType().Name}[{FElem.Id}]";

                foreach (Tuple<string, string> tuple in parameters)
                {
                    // Each parameter is handled separately, so one failing entry does not stop the
                    // rest of the dump.
                    try
                    {
                        Log.Debug($"{prefix}.{tuple.Item1}= {tuple.Item2}");
                    }
                    catch (Exception e)
                    {
                        Log.Debug($"{prefix}.{tuple.Item1}= !!!Exception:{e.Message}");
                    }
                }
            }
        }
        /// <summary>
        /// Логирование
        /// </summary>
        public readonly Logger Log;

        public string FId;
        public Element FElem;
        protected bool FHasData;
        public BuiltInCategory Category;
        public ElementId LevelId;
        public ExportToAxis ExportObj;

        /// <summary>
        /// Надо ли добавлять данную запись на экспорт
        /// </summary>
        public bool HasData
        {
            // This stays false until a derived class sets FHasData, so a bare record is not meant
            // for export.
            get { return FHasData; }
        }

        /// <summary>
        /// Получить сам элемент данного класса
        /// </summary>
        public Element Item
        {
            get { return FElem; }
        }

        /// <summary>
        /// Перевод из внутренней системы измерения (футы) в более привычную (метры)
        /// </summary>
        /// <param name="d"> длина в футах, которую надо перевести в метры</param>
        /// <returns> длина в метрах</returns>
        public static double AsMeter (double d) 
        {
            // Revit stores lengths internally in feet: 1 ft = 0.3048 m.
            return MathUtils.ConvFeetToMetres(d);
        }
        /// <summary>
        /// 3 координаты точки, переводим в метры
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static XYZ AsMeter(XYZ d)
        {
            return new XYZ( AsMeter(d.X), AsMeter(d.Y), AsMeter(d.Z));
        }
        /// <summary>
        /// Перевод кубических футов в кубические метры
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static double AsCubicMeter(double d)
        {
            // 1 cubic foot is about 0.0283 cubic metres.
            return MathUtils.ConvCubicFeetToCubicMetres(d);
        }
        /// <summary>
        /// Перевод из кубометров в кубофуты
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static double FromCubicMeter(double d)
        {
            return MathUtils.ConvCubicMetresToCubicFeet(d);
        }
        /// <summary>
        /// Перевод из длин метрической системы в футы
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static double FromMeter(double d)
        {
            return MathUtils.ConvMToFoot(d);
        }
        /// <summary>
        /// Процедура записи файла экспорта, основная в данном классе
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="fileVersion"></param>
        /// <param name="prefix"></param>
        public virtual void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            // The field order here is the file layout (category, FId, element name, level id).
            // FElem and LevelId must be set, or this throws.
            writer.WriteInt32((Int32)Category, prefix, "Category");
            writer.WriteString(FId, prefix, "FId");
            writer.WriteString(FElem.Name, prefix, "FElem.Name");
            // ElementId.Value is a long; it is written as a 32-bit int.
            writer.WriteInt32((int)LevelId.Value, prefix, "LevelId"); // ID ссылка на level - этажа

            // Flush so that anything written straight to the base stream afterwards follows this
            // header.
            writer.Flush();
        }
    }

    /// <summary>
    /// Описание Exception для внутренних нужд
    /// </summary>
    public class RevitAxisExportException : Exception
    {
        public RevitAxisExportException() { }
        public RevitAxisExportException(string message) : base(message) { }
        public RevitAxisExportException(string message, Exception inner) : base(message, inner) { }
    }
}
