using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    /// <summary>
    /// Szint az AxisVM fájlból: név, magasság (láb), és a Revitben hozzá tartozó szint és alaprajz.
    /// </summary>
    public class AxLevelData
    {
        internal string Name;
        internal double Elevation;
        internal Level Level;
        internal ViewPlan Floorplan;

        public AxLevelData(string name, double elevation)
        {
            Name = name;
            Elevation = elevation;
        }
    }

    /// <summary>
    /// Szintek; a 0. elem a fájl előtt felvett alapszint (BaseLevel), erre esik vissza minden érvénytelen szintindex.
    /// </summary>
    public class AxLevelList : DataList<AxLevelData>
    {
        public AxLevelData FindByIndex(int index)
        {
            return index > 0 && index < Count ? this[index] : this[0];
        }
    }
}
