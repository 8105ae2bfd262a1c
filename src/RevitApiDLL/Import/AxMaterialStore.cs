namespace RevitApiDLL
{
    /// <summary>
    /// Az AxisVM fájl anyagai; a 0. elem helyfoglaló, az anyagindexek 1-től indulnak.
    /// </summary>
    public class AxMaterialStore : DataList<AxMaterial>
    {
    }
}
