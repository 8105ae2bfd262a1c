/*
 * Reads region and support records from a binary import stream and turns them into geometry for
 * Revit: plane frames, slopes, global contour curves and extreme points.
 * AxRegioAdat.LoadFromStream reads its fields in a fixed order and loads each optional sub-record
 * only when its flag is set. It then converts its section into global contours, which the point
 * and slope queries walk. AxTamaszAdat reads a support whose extra fields depend on its type byte
 * and the stream version, and may turn a point support into a new column element. AxRevitAdapter
 * caches a document's materials by name and creates missing ones inside a transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RevitApiDLL
{
    /// <summary>
    /// Three reference points plus three offsets. Moving each point along a normal by its own
    /// component of Rv gives a second plane, and CalcTransform and GetSlope work from the angle
    /// between the two planes. Because this is a struct, LoadFromStream changes stored data only
    /// when called on a field such as FVastRec, not on a copy.
    /// </summary>
    internal struct TartomanyVastagsagRec
    {
        internal eTartomanyVastagsagValtozas RValtozas;
        internal Triang Rp;
        internal XYZ Rv;

        /// <summary>
        /// Reads a byte, then nine doubles (x, y, z of Rp1, Rp2, Rp3 in that order), then Rv. The
        /// sequence must match the stream layout, because each read advances the reader.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            this.RValtozas = (eTartomanyVastagsagValtozas)reader.ReadByte(prefix, "RValtozas");
            reader.LogDebug($"{prefix}.RValtozas:{RValtozas}");
            Rp.Rp1 = new double[] { reader.ReadDouble(prefix, "Rp.Rp1[0]"), reader.ReadDouble(prefix, "Rp.Rp1[1]"), reader.ReadDouble(prefix, "Rp.Rp1[2]") };
            Rp.Rp2 = new double[] { reader.ReadDouble(prefix, "Rp.Rp2[0]"), reader.ReadDouble(prefix, "Rp.Rp2[1]"), reader.ReadDouble(prefix, "Rp.Rp2[2]") };
            Rp.Rp3 = new double[] { reader.ReadDouble(prefix, "Rp.Rp3[0]"), reader.ReadDouble(prefix, "Rp.Rp3[1]"), reader.ReadDouble(prefix, "Rp.Rp3[2]") };
            Rv = reader.ReadXYZ(prefix, "Rv");
        }

        /// <summary>
        /// Offsets the points along the region's Z, takes the new plane's normal, and rebuilds the
        /// other two axes from it. The second row lies on the line where the region plane and the
        /// offset plane meet. The first row is perpendicular to that line inside the offset plane.
        /// </summary>
        internal Matrix3x3 CalcTransform(Matrix3x3 regioMatrix)
        {

            Vector3 normal = regioMatrix.dirZ();

            Vector3 RevitKp1 = new Vector3(Rp.Rp1[0], Rp.Rp1[1], Rp.Rp1[2]);
            Vector3 RevitKp2 = new Vector3(Rp.Rp2[0], Rp.Rp2[1], Rp.Rp2[2]);
            Vector3 RevitKp3 = new Vector3(Rp.Rp3[0], Rp.Rp3[1], Rp.Rp3[2]);

            // N – a P-ből indult, és az EP1, EP2 és EP3 pontokon átmenő sík normál vektora

            RevitKp1 = RevitKp1.Add(normal.Multiply(this.Rv.X));
            RevitKp2 = RevitKp2.Add(normal.Multiply(this.Rv.Y));
            RevitKp3 = RevitKp3.Add(normal.Multiply(this.Rv.Z));

            // Which way the normal points depends on the winding of Rp1, Rp2 and Rp3; swapping two
            // points flips it.
            Vector3 KpY = RevitKp2.Subtract(RevitKp1);
            Vector3 KpZ = RevitKp3.Subtract(RevitKp1);
            normal = KpY.Cross(KpZ);
            normal.Normalize();

            // When the offset plane stays parallel to the region plane (for example when all three
            // Rv components are equal), this cross product is the zero vector.
            KpZ = regioMatrix.dirZ().Cross(normal);

            KpY = KpZ.Cross(normal);
            KpY.Normalize();
            KpZ.Normalize();

            return new Matrix3x3(KpY, KpZ, normal);
        }

        /// <summary>
        /// Returns the tangent of the angle between the plane through the points and the plane
        /// through the offset points. Example: points (0,0,0), (1,0,0), (0,1,0) with Rv (0,1,0)
        /// lift the second point to (1,0,1). The new normal is along (-1,0,1), the cosine is 0.707,
        /// the cross length is 0.707, and the result is 1.
        /// </summary>
        public double GetSlope()
        {
            Vector3 RevitKp1 = new Vector3(Rp.Rp1[0], Rp.Rp1[1], Rp.Rp1[2]);
            Vector3 RevitKp2 = new Vector3(Rp.Rp2[0], Rp.Rp2[1], Rp.Rp2[2]);
            Vector3 RevitKp3 = new Vector3(Rp.Rp3[0], Rp.Rp3[1], Rp.Rp3[2]);

            // N – a P-ből indult, és az EP1, EP2 és EP3 pontokon átmenő sík normál vektora
            Vector3 diff1 = RevitKp2.Subtract(RevitKp1);
            Vector3 diff2 = RevitKp3.Subtract(RevitKp1);

            Vector3 normal = diff1.Cross(diff2).Normal;

            // EP1, EP2 és EP3 a pontokon átmenő sík(ok)n rajta vannak a normális irányú távolságtól függően
            // RP a normálvektor origo kezdetü csúsztatásával számolódik ki (RP.v1*V+RP1)
            // RP1..3 ez alapján lehet a módosított  converteredi RevitKp1..3
            RevitKp1 = RevitKp1.Add(normal.Multiply(this.Rv.X));
            RevitKp2 = RevitKp2.Add(normal.Multiply(this.Rv.Y));
            RevitKp3 = RevitKp3.Add(normal.Multiply(this.Rv.Z));

            diff1 = RevitKp2.Subtract(RevitKp1);
            diff2 = RevitKp3.Subtract(RevitKp1);

            Vector3 normal3 = diff1.Cross(diff2).Normal;

            // The dot product is negative when the offset plane's normal points against the
            // original one; the sign then carries through to the returned slope.
            double pr = normal3.Product(normal);//Ez nem dokumentált de adott esetben -1 is lehet!

            // Under 0.001 the two normals are nearly perpendicular, where the tangent grows
            // without bound, so 0 is returned instead.
            if (Math.Abs(pr) < 0.001) //ELSŐ VETÜLETI sík
            {
                return 0;
            }

            // The cross length divided by the dot product is sin/cos of the angle between the
            // normals, and this ratio does not depend on the vectors' lengths.
            Vector3 dir = normal.Cross(normal3);
            return dir.Length() / pr;

        }

    }

    /// <summary>
    /// One imported region (wall or slab panel). LoadFromStream fills it, and the last step builds
    /// FGlobContours, which every point and slope query reads.
    /// </summary>
    public class AxRegioAdat : ImportAdat
    {
        // REVIT API Analytical model
        public AnalyticalPanel AnalyticalRepresentation { get; set; }

        internal bool FIsWall;
        public Matrix3x3 FMatrix;
        internal XYZ FKp;
        internal double FzKoord;
        internal double FVastagsag;
        internal AxSection FKontur;
        internal bool FKulpontos;
        internal bool FValtVast;
        internal bool FBordas;
        internal bool FUreges;
        internal bool FKompozit;
        internal bool FAgyazott;
        internal TartomanyExcRec FExcRec;
        internal TartomanyVastagsagRec FVastRec;
        internal BordasRegioRec FBordaRec;
        internal UregesRegioRec FUregRec;
        internal KompozitBordasRegioRec FKompozitRec;
        /// <summary>
        /// -1 until LoadFromStream reads the stored value.
        /// </summary>
        internal int FAnyagIndex = -1;
        internal int FSzintIndex;
        internal int FRegioId = -1;
        /// <summary>
        /// Null until TransformToGlobal runs at the end of LoadFromStream; GetLowestPoint and
        /// GetHighestPoint iterate it.
        /// </summary>
        internal CurveArrArray FGlobContours;
        /// <summary>
        /// Stays empty unless a version 6 or later stream has FAgyazott set and supplies a
        /// non-empty guid.
        /// </summary>
        internal string TamaszGuid = "";

        /// <summary>
        /// Copies the rows of FMatrix into BasisX, BasisY and BasisZ; the origin stays at zero from
        /// Transform.Identity.
        /// </summary>
        [Obsolete("TORLENIA")]
        public Transform GetTransForm()
        {
            Transform result = Transform.Identity;
            result.BasisX = new XYZ(FMatrix.fData[0, 0], FMatrix.fData[0, 1], FMatrix.fData[0, 2]);
            result.BasisY = new XYZ(FMatrix.fData[1, 0], FMatrix.fData[1, 1], FMatrix.fData[1, 2]);
            result.BasisZ = new XYZ(FMatrix.fData[2, 0], FMatrix.fData[2, 1], FMatrix.fData[2, 2]);
            return result;
        }

        /// <summary>
        /// For walls only, compares the local Z with the global X and Y axes. It returns true when
        /// Z matches one axis to within 1e-10, or when Z is more than 0.01 away from every aligned
        /// case. A normal inside the 0.01 band but not exactly aligned gives false.
        /// </summary>
        [Obsolete("TORLENIA nem látom semmi értelmét, nincs is használva!")]
        internal bool JoSzogbenAlloFal()
        {
            if (!FIsWall)
                return false;

            Vector3 SkewVector = FMatrix.dirZ();
            var wallNormal = new XYZ(SkewVector.x, SkewVector.y, SkewVector.z);

            double wallXAngle = Math.Abs(XYZ.BasisX.DotProduct(wallNormal));
            double wallYAngle = Math.Abs(XYZ.BasisY.DotProduct(wallNormal));

            double eps = 0.01;

            //A falnormálvektor az X tengellyel kész szöget zár be                                                             
            if (Math.Abs(wallXAngle - 1) < 1e-10 && Math.Abs(wallYAngle) < 1e-10) { return true; }

            //A falnormálvektor az Y tengellyel kész szöget zár be
            if (Math.Abs(wallYAngle - 1) < 1e-10 && Math.Abs(wallXAngle) < 1e-10) { return true; }

            //A falnormálvektor az egyik tengellyel sem zár be közel kész szöget
            return Math.Abs(wallXAngle - 1) > eps && Math.Abs(wallYAngle) > eps
                  && Math.Abs(wallYAngle - 1) > eps && Math.Abs(wallXAngle) > eps;
        }

        /// <summary>
        /// True when local Z has x and y under 1e-5, so both upward and downward facing regions
        /// count as horizontal.
        /// </summary>
        internal bool IsHorizontal()
        {
            Vector3 SkewVector = FMatrix.dirZ();
            return Math.Abs(SkewVector.x) < 0.00001 && Math.Abs(SkewVector.y) < 0.00001 && Math.Abs(SkewVector.z) - 1 < 0.00001;
        }



        /// <summary>
        /// Combines FMatrix with the inverse of the document's project location transform and
        /// rebuilds the section contours at FzKoord. FMatrix, FKontur and FzKoord must already be
        /// read, and the owner must have an active document.
        /// </summary>
        private void TransformToGlobal()
        {
            Transform transform = Utils.GetProjectLocationTransform(FOwner.FActiveDocument).Inverse;

            Matrix3x3 TransformMatrix = FMatrix.MatMatX(new Matrix3x3(transform.BasisX, transform.BasisY, transform.BasisZ));
            FGlobContours = FKontur.ContoursFromSection(TransformMatrix, FzKoord, false, 1.0);
        }




        /// <summary>
        /// The owner supplies the active document and shared import data that the transforms use.
        /// </summary>
        internal AxRegioAdat(ImportFromAxis importobj)
        {
            this.FOwner = importobj;
        }

        /// <summary>
        /// Builds the region and reads it in one step; _importIndex is stored as IndexInImport.
        /// </summary>
        public static AxRegioAdat CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version, int _importIndex)
        {
            AxRegioAdat result = new AxRegioAdat(importobj);
            result.LoadFromStream(reader, prefix, version, _importIndex);
            return result;
        }

        /// <summary>
        /// Field order is the stream layout and must not be rearranged. Version gates add the
        /// workflow guid from version 3 and the support guid from version 6. An empty guid leaves
        /// the existing value in place.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, string prefix, int version, int _importIndex)
        {
            this.IndexInImport = _importIndex;
            this.FIsWall = reader.ReadBoolean(prefix, "FIsWall");
            this.FMatrix = reader.ReadMatrix3x3(prefix, "FMatrix", 0);
            this.FzKoord = reader.ReadDouble(prefix, "FzKoord");
            this.FKp = reader.ReadXYZ(prefix, "FKp");
            this.FVastagsag = reader.ReadDouble(prefix, "FVastagsag");
            this.FAnyagIndex = reader.ReadInt32(prefix, "FAnyagIndex");
            this.FSzintIndex = reader.ReadInt32(prefix, "FSzintIndex");
            this.FRegioId = reader.ReadInt32(prefix, "FRegioId");

            if (version >= 3)
            {
                string guid = reader.ReadString(prefix, "guid");
                if (!string.IsNullOrEmpty(guid))
                {
                    AxisRevitWorkFlowGuid = guid;
                }
            }

            // The contour section is read before the feature flags, so the flags sit between the
            // contour data and the optional records.
            FKontur = new AxSection();
            FKontur.LoadFromStream(reader, prefix + ".FKontur", version, false);
            FKulpontos = reader.ReadBoolean(prefix, "FKulpontos");
            FValtVast = reader.ReadBoolean(prefix, "FValtVast");
            FBordas = reader.ReadBoolean(prefix, "FBordas");
            FUreges = reader.ReadBoolean(prefix, "FUreges");
            FKompozit = reader.ReadBoolean(prefix, "FKompozit");
            // Optional records follow in this fixed order, and each is present only if its flag
            // was true. Skipping one whose flag is set would shift every later read.
            if (FKulpontos)
            {
                FExcRec = new TartomanyExcRec();
                FExcRec.LoadFromStream(reader, prefix + ".FExcRec", version);
            }
            if (FValtVast)
            {
                FVastRec = new TartomanyVastagsagRec();
                FVastRec.LoadFromStream(reader, prefix + ".FVastRec", version);
            }
            if (FBordas)
            {
                FBordaRec = new BordasRegioRec();
                FBordaRec.LoadFromStream(reader, prefix + ".FBordaRec", version);
            }
            if (FUreges)
            {
                FUregRec = new UregesRegioRec();
                FUregRec.LoadFromStream(reader, prefix + ".FUregRec", version);
            }
            if (FKompozit)
            {
                FKompozitRec = new KompozitBordasRegioRec();
                FKompozitRec.LoadFromStream(reader, prefix + ".FUregRec", version);
            }

            // FAgyazott is read for every version; only the guid after it depends on version 6.
            FAgyazott = reader.ReadBoolean(prefix, "FAgyazott");
            if (version >= 6)
            {
                if (FAgyazott)
                {
                    string guid = reader.ReadString(prefix, "guid");
                    if (!string.IsNullOrEmpty(guid))
                    {
                        TamaszGuid = guid;
                    }
                }
            }

            // The shared Utils.Trafo is cleared on every region load, just before the contours are
            // converted.
            Utils.Trafo = null;
            TransformToGlobal();
        }

        internal XYZ GetNormal()
        {
            // Takes the third row of the frame from CalcTransform, so eccentric regions use the
            // tilted normal.
            return (XYZ)CalcTransform().dirZ();
        }

        internal Matrix3x3 CalcTransform()
        {
            // Only regions with FKulpontos set use the eccentricity record; all others return
            // their stored matrix as is.
            if (!FKulpontos) return FMatrix;
            return FExcRec.CalcTransform(FMatrix);
        }

        /// <summary>
        /// Tessellates every contour curve and keeps the point with the smallest Z. On ties the
        /// first point found wins, and null is returned when there are no curves or points.
        /// </summary>
        internal XYZ GetLowestPoint()
        {
            double lowestZ = double.PositiveInfinity;
            XYZ lowestPoint = null;

            foreach (CurveArray lCv in FGlobContours)
            {
                foreach (Curve curve in lCv)
                {
                    var pts = curve.Tessellate();
                    foreach (XYZ p in pts)
                    {
                        // The null test makes the first point the candidate even if its Z does not
                        // compare below the infinite start value, such as NaN.
                        if (p.Z < lowestZ || lowestPoint == null)
                        {
                            lowestPoint = p;
                            lowestZ = p.Z;
                        }
                    }
                }
            }
            return lowestPoint;
        }

        /// <summary>
        /// Mirror of GetLowestPoint: keeps the first point with the greatest Z, or null when
        /// nothing is tessellated.
        /// </summary>
        internal XYZ GetHighestPoint()
        {
            double highestZ = double.NegativeInfinity;
            XYZ highestPoint = null;

            foreach (CurveArray lCv in FGlobContours)
            {
                foreach (Curve curve in lCv)
                {
                    var pts = curve.Tessellate();
                    foreach (XYZ p in pts)
                    {
                        if (p.Z > highestZ || highestPoint == null)
                        {
                            highestPoint = p;
                            highestZ = p.Z;
                        }
                    }
                }
            }
            return highestPoint;
        }

        /// <summary>
        /// Produces the line where the region plane meets the horizontal plane through its lowest
        /// point, and the region's slope against the horizontal.
        /// </summary>
        [Obsolete("TORLENIA eleve miért a viszinteshez képest számol????, mert csak ezt tudja a revit Floor esetén.")]
        internal void CalcSlopeAndAxis(ref Plane plane, ref double slope, ref XYZ lowestPoint)
        {
            Vector3 normal = FMatrix.dirZ();
            if (FKulpontos)
            {
                normal = FExcRec.CalcTransform(FMatrix).dirZ();
            }
            lowestPoint = GetLowestPoint();

            // For non-eccentric regions the axis is the third row of FMatrix. For eccentric ones
            // it is replaced below by the tilted normal.
            XYZ faxis = new XYZ(FMatrix.fData[2, 0], FMatrix.fData[2, 1], FMatrix.fData[2, 2]);
            if (!FKulpontos)
            {
                // A non-eccentric region facing straight up or down gets a horizontal plane
                // through FKp and slope 0, and returns before any intersection.
                if (Math.Abs(normal.z - 1) < 0.00001)
                {
                    plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, FKp);
                    slope = 0;
                    return;
                }
                else if (Math.Abs(normal.z - -1) < 0.00001)
                {
                    plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ.Negate(), FKp);
                    slope = 0;
                    return;
                }
            }
            else
            {
                faxis = new XYZ(normal.x, normal.y, normal.z);

            }

            // The tilted plane passes through FKp; the horizontal plane passes through the lowest
            // contour point.
            Plane plane1 = Plane.CreateByNormalAndOrigin(faxis, FKp);
            Plane plane2 = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, lowestPoint);
            plane = plane1.IntersectWith(plane2);

            // An axis with no Z part means a vertical region, reported as positive infinity
            // instead of dividing by zero.
            if (Math.Abs(faxis.Z) < 0.00001)
            {
                slope = double.PositiveInfinity;                //Absolute vertical!
                return;
            }

            // Horizontal length over vertical part of the axis gives the tangent of its tilt. For
            // example, axis (0.6, 0, 0.8) gives 0.75, and a downward Z gives a negative slope.
            slope = Math.Sqrt(faxis.X * faxis.X + faxis.Y * faxis.Y) / faxis.Z; // meredekség
        }

    }

    /// <summary>
    /// Wraps a document and keeps a name-keyed cache of its materials, so repeated requests for the
    /// same material reuse one element.
    /// </summary>
    [Obsolete("TORLENIA Még nem használt!")]
    public class AxRevitAdapter
    {
        Document FActiveDocument;
        public Document ActiveDocument
        {
            get => FActiveDocument;
            // Assigning a different document reloads the cache; assigning the same one does
            // nothing.
            private set
            {
                if (FActiveDocument != value)
                {
                    FActiveDocument = value;
                    LoadMaterials();
                }
            }
        }

        public readonly Logger Log = Logger.GetChannel("AxRevitAdapter", eLogLevel.Debug);

        /// <summary>
        /// Sets the field directly, so the setter does not run and Materials stays null until
        /// LoadMaterials is called.
        /// </summary>
        internal AxRevitAdapter(Document doc)
        {
            FActiveDocument = doc;
        }

        /// <summary>
        /// Filled by LoadMaterials and extended by FindOrCreateMaterial after each successful
        /// creation.
        /// </summary>
        public Dictionary<string, Material> Materials { get; private set; }

        /// <summary>
        /// Collects all Material elements by name; ToDictionary throws if two of them share a name.
        /// </summary>
        internal void LoadMaterials()
        {
            Materials = new FilteredElementCollector(FActiveDocument)
                .OfClass(typeof(Material))
                .Cast<Material>()
                .ToDictionary(e => e.Name);
        }

        /// <summary>
        /// Returns the cached material with the derived name, or creates it in a transaction and
        /// fills its physical parameters. LoadMaterials must have run first.
        /// </summary>
        internal Material FindOrCreateMaterial(AxMaterial mat)
        {
            var doc = FActiveDocument;
            Material wMat = null;
            // An empty or null RNev falls back to the index; for example FIndex 3 gives
            // "Material_3".
            string wName = !String.IsNullOrEmpty(mat.RNev) ? mat.RNev : "Material_" + mat.FIndex;

            if (Materials.TryGetValue(wName, out wMat))
                return wMat;

            string wMaterialsNode = mat.TipKodStr();

            try
            {
                doc.InTransaction((trans) =>
                {
                    // Material.Create returns an element id, which is resolved back to the
                    // Material before its parameters are set.
                    wMat = FActiveDocument.GetElement(Material.Create(doc, wName)) as Material;

                    // Descriptions
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.ALL_MODEL_DESCRIPTION, "Material is created based on imported data from AxisVM");
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, "Material is created based on imported data from AxisVM");

                    #region General
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_BEHAVIOR, "Isotropic");
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD1, mat._rE1);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD2, mat._rE2);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD3, mat._rE3);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD1, mat._rPo1);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD2, mat._rPo2);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD3, mat._rPo3);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD1, mat._rG1);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD2, mat._rG2);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD3, mat._rG3);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF1, mat._rHe1);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF2, mat._rHe2);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF3, mat._rHe3);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_UNIT_WEIGHT, mat._rFs);
                    #endregion

                    #region Material specials
                    // Steel, concrete and wood get extra strength parameters; any other type keeps
                    // only the general set above.
                    switch (mat.RTipKod)
                    {
                        case AxisMaterialType.amtSteel:
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_YIELD_STRESS, mat.get_FolyFesz());
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_TENSILE_STRENGTH, mat.get_TorFesz());
                            break;
                        case AxisMaterialType.amtConcrete:
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_CONCRETE_COMPRESSION, mat.get_NyomoFesz());
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_LIGHT_WEIGHT, "false");
                            break;
                        case AxisMaterialType.amtWood:
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_PARALLEL, mat._rfvk);
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_TENSION_PARALLEL, mat._rft0K);
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_TENSION_PERPENDICULAR, mat._rft90K);
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_COMPRESSION_PARALLEL, mat._rfc0K);
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_COMPRESSION_PERPENDICULAR, mat._rfc90K);
                            break;
                    }
                }, "TR", null);
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure inside the transaction is rethrown with the material name, keeping
                // the original exception as the inner one.
                throw new ArgumentException("Material create problem. Material:" + wName, ex);
            }
            // Only reached on success, so a failed creation is not cached and will be tried again
            // on the next call.
            Materials.Add(wName, wMat);
            return wMat;
        }
    }


    public class AxTamaszAdatList : DataList<AxTamaszAdat>
    {
        public AxTamaszAdatList()
        {
        }
    }

    /// <summary>
    /// One imported support. Its stream layout depends on Tipus and version, and a point support
    /// with associated geometry also yields a column element.
    /// </summary>
    public class AxTamaszAdat
    {
        internal ImportFromAxis FOwner;
        internal int CspIndex = -1;
        internal eTamaszTipus Tipus; //Csomóponti típus
        internal int VonalIndex; //Szerkezeti elem (vonalmerev elem) index
        internal int FeluletIndex1; //Felület index 1
        internal int FeluletIndex2; //Felület index 2
        internal int RegioIndex1; //Régió index 1
        internal int RegioIndex2; //Régió index 2
        internal int RefIndex; //csomóponti referencia indexe
        internal int RefX; //csomóponti referencia x irányú indexe
        /// <summary>
        /// Keeps -1 unless a trieder support is read from a version 6 or later stream.
        /// </summary>
        internal int RefZ = -1; //csomóponti referencia z irányú indexe

        internal TalajParam Alapozas;
        internal AsszocGeomRec AsszocGeom;
        internal SzerkelemAdat AsszocSzerkelem;
        internal string AxisRevitWorkFlowGuid;
        // REVIT API TAMASZ WALL
        public Wall WallRepresentation { get; protected set; }
        public AnalyticalElement AnalyticalWallRepresentation { get; protected set; }

        public AxTamaszAdat(ImportFromAxis importobj)
        {
            FOwner = importobj;
        }

        public static AxTamaszAdat CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version)
        {
            AxTamaszAdat result = new AxTamaszAdat(importobj);
            result.LoadFromStream(reader, prefix, version);
            return result;
        }

        /// <summary>
        /// CspIndex and the type byte always come first; the type then decides which index fields
        /// follow. CsptGlob and Izolator read no extra indices here.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            CspIndex = reader.ReadInt32(prefix, "CspIndex");
            Tipus = (eTamaszTipus)reader.ReadByte(prefix, "Tipus");
            switch (Tipus)
            {
                case eTamaszTipus.CsptRudlok:
                case eTamaszTipus.CsptElrelativ:
                case eTamaszTipus.ElmentiGlob:
                case eTamaszTipus.ElmentiLok:
                case eTamaszTipus.ElmentiRef:
                    VonalIndex = reader.ReadInt32(prefix, "VonalIndex");
                    FeluletIndex1 = reader.ReadInt32(prefix, "FeluletIndex1");
                    FeluletIndex2 = reader.ReadInt32(prefix, "FeluletIndex2");
                    RegioIndex1 = reader.ReadInt32(prefix, "RegioIndex1");
                    RegioIndex2 = reader.ReadInt32(prefix, "RegioIndex2");
                    // Line supports carry RefIndex only from version 6 on; older streams leave it
                    // 0.
                    if (version >= 6)
                    {
                        RefIndex = reader.ReadInt32(prefix, "RefIndex");
                    }
                    break;
                case eTamaszTipus.CsptReferencia:
                    RefIndex = reader.ReadInt32(prefix, "RefIndex");
                    break;
                case eTamaszTipus.CsptTrieder:
                    if (version >= 6)
                    {
                        RefX = reader.ReadInt32(prefix, "RefX");
                        RefZ = reader.ReadInt32(prefix, "RefZ");
                    }
                    break;
            }

            // From version 6, a guid follows for the nine listed types; any other type has no guid
            // in the stream.
            if (version >= 6)
            {
                eTamaszTipus[] ids = new eTamaszTipus[]
                {
                                  eTamaszTipus.CsptGlob,
                                  eTamaszTipus.CsptRudlok,
                                  eTamaszTipus.CsptElrelativ,
                                  eTamaszTipus.CsptReferencia,
                                  eTamaszTipus.CsptTrieder,
                                  eTamaszTipus.Izolator,
                                  eTamaszTipus.ElmentiLok,
                                  eTamaszTipus.ElmentiGlob,
                                  eTamaszTipus.ElmentiRef
                };
                if (ids.Contains(Tipus))
                {
                    string guid = reader.ReadString(prefix, "guid");
                    if (!string.IsNullOrEmpty(guid))
                    {
                        AxisRevitWorkFlowGuid = guid;
                    }
                }
            }

            // Associated geometry must be read before AtalakitasSzerkelemme, which depends on it.
            // The foundation parameters follow in the stream after it.
            AsszocGeom = new AsszocGeomRec();
            AsszocGeom.LoadFromStream(reader, prefix, version);

            AsszocSzerkelem = AtalakitasSzerkelemme();

            Alapozas = new TalajParam();
            Alapozas.LoadFromStream(reader, prefix, version);
        }

        /// <summary>
        /// True for the five node support types; line supports and Izolator are excluded.
        /// </summary>
        internal bool isPontSzeruTamasz
        {
            get
            {
                return Tipus == eTamaszTipus.CsptRudlok || Tipus == eTamaszTipus.CsptGlob || Tipus == eTamaszTipus.CsptReferencia || Tipus == eTamaszTipus.CsptElrelativ || Tipus == eTamaszTipus.CsptTrieder;            
            }
        }
        /// <summary>
        /// Turns a point support with defined lower geometry into a vertical column element below
        /// its node.
        /// </summary>
        internal SzerkelemAdat AtalakitasSzerkelemme()
        {
            // Returns null for line supports, undefined lower geometry, or CspIndex 0 or less.
            if (!isPontSzeruTamasz || !AsszocGeom.RDef || CspIndex <= 0) return null;

            XYZ Kp = FOwner.FVertices[CspIndex];
            double csMagasság = AsszocGeom.RAlsoGeom.RMagassag;
            // Example: node (2, 3, 10) with RMagassag 0.6 gives (2, 3, 9.4).
            XYZ NewKp = Kp.Add(new XYZ(0, 0, -csMagasság));
            // Each call appends a new vertex to the owner's list, so converting the same support
            // twice adds two vertices.
            int NewKpIndex = FOwner.FVertices.Add(NewKp);

            VonalGeomRec vonalGeom = new VonalGeomRec(FOwner)
            {
                R1 = this.CspIndex,
                RVonalGeomTip = eVonalGeomTip.VgtEgyenes,
                R2 = NewKpIndex
            };

            // Uses the same section at both ends, an identity frame, and an id built from the
            // node. For example, CspIndex 5 gives FSzerkelemId -6.
            SzerkelemAdat szerk = new SzerkelemAdat(FOwner)
            {
                FAnyagSz = AsszocGeom.RAlsoGeom.RAnyagIndex,
                FSzelv1 = AsszocGeom.RAlsoGeom.RSzelvenyIndex,
                FSzelv2 = AsszocGeom.RAlsoGeom.RSzelvenyIndex,
                FLokX = 1,
                FIsColumn = true,
                FVonalGeomRec = vonalGeom,
                FMatrix = new Matrix3x3(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ),
                FKellTamaszAla = true,
                FSzerkelemId = -CspIndex - 1 // -1 indexnél kezdődjön mert nem lehet -0, talán ez a legegyszerűbb hogy outofrange indexet csináljuk amivel búbajok nem lehetnek
            };

            return szerk;
        }
    }

    public class AxVasalasAdatList : DataList<AxVasalasAdat>
    {
        public AxVasalasAdatList()
        {
        }
    }
}
