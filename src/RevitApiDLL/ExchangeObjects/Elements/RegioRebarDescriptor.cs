/*
 * Holds one direction of a rebar mesh description and fills it from a binary stream.
 */
using System.IO;
using Autodesk.Revit.DB;

namespace RevitApiDLL;

public struct TRegioRebarDescriptorSingleDirection
{
    public MeshMainDir Direction;
    public bool        isButtom;
    public double      Diameter;       // vas átmérõje
    public double      Space;          // vas sûrûsége
    public eRebarType  RebarType; //Vas típusa

    /// <summary>
    /// Reads fields in a fixed order: Direction and RebarType as single bytes cast to their enums,
    /// Diameter and Space as doubles; the stream must have been written in this order.
    /// </summary>
    public void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
        Direction = (MeshMainDir) reader.ReadByte(prefix, nameof(Direction));
        isButtom = reader.ReadBoolean(prefix, nameof(isButtom));
        Diameter = reader.ReadDouble(prefix, nameof(Diameter));
        Space = reader.ReadDouble(prefix, nameof(Space));
        RebarType = (eRebarType)reader.ReadByte(prefix, nameof(RebarType));
    }
}
