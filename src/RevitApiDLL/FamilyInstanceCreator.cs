/*
 * Builds Revit family files for linear structural members, regions and footings from imported
 * section data, then places instances of them in the active document. An Init overload first sets
 * the current member, region or plain name and derives a family name with unusable path characters
 * replaced. CreateElement_METHOD1 and CreateElement_METHOD2 then either return a prototype family
 * file or open a template copied into a temp working folder, build a sweep, swept blend or
 * extrusion in a transaction, add type parameters, and save an .rfa file.
 * CreateAndInsertLineartItem loads such a file, can duplicate and size a type, and places physical
 * instances linked to analytical members, with material, justification, eccentricity, rotation,
 * foundations and rebar. The creation methods read the fSzerkelem and fRegioAdat state that Init
 * sets, so Init must run before them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitApiDLL.SectionAnalysis.Utilities;
using System;
#region used Revit Namespaces
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
#endregion

namespace RevitApiDLL
{
    internal class FamilyInstanceCreator
    {
        /// <summary>
        /// Extension of the family template files that are copied into the working folder and
        /// opened with NewFamilyDocument.
        /// </summary>
        private const string c_Family_Template_Ext = ".rft";
        /// <summary>
        /// Extension appended both to prototype family names and to the file names of generated
        /// families.
        /// </summary>
        private const string c_Rfa_Ext = ".rfa";
        /// <summary>
        /// Working folder under the temp directory that holds the template copies. Generated
        /// families are saved to the temp root, not to this folder.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), "AxisVM_Revit_Export");
        /// <summary>
        /// Base of the saved file name. Every Init overload overwrites it, so the default is used
        /// only if no Init has run yet.
        /// </summary>
        private string _family_name = "Element";

        /// <summary>
        /// Template base names without extension; c_Family_Template_Ext is appended wherever a path
        /// is built.
        /// </summary>
        private static readonly string c_Family_Template_Name_Wall = StringConst.WallTemplate;
        private static readonly string c_Family_Template_Name_Column = StringConst.ColTemplate;
        private static readonly string c_Family_Template_Name_Beam = StringConst.BeamTemplate;
        private static readonly string c_Family_Template_Name_Found = StringConst.FoundTemplate;

        /// <summary>
        /// Prototype family names, paired as column and beam versions of each shape.
        /// GetPreconstructedFamilyType picks the suffixed variants from the Rr1, Rr2 and Rt values
        /// of the section.
        /// </summary>
        private static readonly string c_Family_Template_Name_Column_Pre_Rect = StringConst.ColPreRect;
        private static readonly string c_Family_Template_Name_Beam_Pre_Rect = StringConst.BeamPreRect;
        private static readonly string c_Family_Template_Name_Column_Pre_I = StringConst.ColPreI;
        private static readonly string c_Family_Template_Name_Beam_Pre_I = StringConst.BeamPreI;
        private static readonly string c_Family_Template_Name_Column_Pre_I_R0 = StringConst.ColPreI_R0;
        private static readonly string c_Family_Template_Name_Beam_Pre_I_R0 = StringConst.BeamPreI_R0;
        private static readonly string c_Family_Template_Name_Column_Pre_Pipe = StringConst.ColPrePipe;
        private static readonly string c_Family_Template_Name_Beam_Pre_Pipe = StringConst.BeamPrePipe;
        private static readonly string c_Family_Template_Name_Column_Pre_L = StringConst.ColPreL;
        private static readonly string c_Family_Template_Name_Beam_Pre_L = StringConst.BeamPreL;
        private static readonly string c_Family_Template_Name_Column_Pre_L_Ri0 = StringConst.ColPreL_Ri0;
        private static readonly string c_Family_Template_Name_Beam_Pre_L_Ri0 = StringConst.BeamPreL_Ri0;
        private static readonly string c_Family_Template_Name_Column_Pre_L_Ri0_Ro0 = StringConst.ColPreL_Ri0_Ro0;
        private static readonly string c_Family_Template_Name_Beam_Pre_L_Ri0_Ro0 = StringConst.BeamPreL_Ri0_Ro0;
        private static readonly string c_Family_Template_Name_Column_Pre_L_Ro0 = StringConst.ColPreL_Ro0;
        private static readonly string c_Family_Template_Name_Beam_Pre_L_Ro0 = StringConst.BeamPreL_Ro0;
        private static readonly string c_Family_Template_Name_Column_Pre_O = StringConst.ColPreO;
        private static readonly string c_Family_Template_Name_Beam_Pre_O = StringConst.BeamPreO;
        private static readonly string c_Family_Template_Name_Column_Pre_Rhss = StringConst.ColPreRhss;
        private static readonly string c_Family_Template_Name_Beam_Pre_Rhss = StringConst.BeamPreRhss;
        private static readonly string c_Family_Template_Name_Column_Pre_Rhss_R0 = StringConst.ColPreRhss_R0;
        private static readonly string c_Family_Template_Name_Beam_Pre_Rhss_R0 = StringConst.BeamPreRhss_R0;
        private static readonly string c_Family_Template_Name_Column_Pre_Rhss_REQT = StringConst.ColPreRhss_Reqt;
        private static readonly string c_Family_Template_Name_Beam_Pre_Rhss_REQT = StringConst.BeamPreRhss_Reqt;
        private static readonly string c_Family_Template_Name_Column_Pre_T = StringConst.ColPreT;
        private static readonly string c_Family_Template_Name_Beam_Pre_T = StringConst.BeamPreT;
        private static readonly string c_Family_Template_Name_Column_Pre_T_R0 = StringConst.ColPreT_R0;
        private static readonly string c_Family_Template_Name_Beam_Pre_T_R0 = StringConst.BeamPreT_R0;

        /// <summary>
        /// The current linear member. Init(SzerkelemAdat) sets it and the other Init overloads
        /// clear it, so after any Init at most one of this field and fRegioAdat is non-null.
        /// </summary>
        private SzerkelemAdat fSzerkelem;
        /// <summary>
        /// The current region. Only Init(AxRegioAdat) sets it, and CreateElement_METHOD1 and
        /// METHOD2 check it to decide whether to build a wall mass.
        /// </summary>
        private AxRegioAdat fRegioAdat;
        /// <summary>
        /// Source of sections, vertices, levels, materials, loaded families and the active document
        /// for every creation step.
        /// </summary>
        private readonly ImportFromAxis fImportObject;
        /// <summary>
        /// Characters from Path.GetInvalidPathChars plus '*' and '/'. Each Init replaces every one
        /// of them with '_' in the family name.
        /// </summary>
        private readonly char[] invalidPathChars;
        private readonly AxisSections axissections;

        protected readonly RevitApiDLL.Logger Log = Logger.GetChannel("FamilyInstanceCreator", eLogLevel.Debug);

        /// <summary>
        /// Takes the name from the start and end sections. With sections "A" and "B" the name is
        /// "A_B". When both indices match, only "A" is used.
        /// </summary>
        public void Init(SzerkelemAdat szerkelem)
        {
            fSzerkelem = szerkelem;
            fRegioAdat = null;
            if (fSzerkelem.FSzelv1 == fSzerkelem.FSzelv2)
                _family_name = fImportObject.FAxSections[fSzerkelem.FSzelv1].Name;
            else
                _family_name = fImportObject.FAxSections[fSzerkelem.FSzelv1].Name + "_" + fImportObject.FAxSections[fSzerkelem.FSzelv2].Name;
            // Each character is replaced in turn, so "IPE 200/a" becomes "IPE 200_a" and can be
            // used as a file name.
            foreach (var c in invalidPathChars)
            {
                _family_name = _family_name.Replace(c, '_');
            }
        }

        /// <summary>
        /// A RSzelvenyRec adatait felhasználva eldönti, hogy a Revitben lévő "prekonstruált" családok közül melyiket lehet majd használni
        /// </summary>
        /// <param name="szelvenyRec"></param>
        /// <param name="tipus"></param>
        /// <param name="fileName"></param>
        private static bool GetPreconstructedFamilyType(RSzelvenyRec szelvenyRec, StructuralType tipus, ref string fileName)
        {
            // Only the start section record and the requested structural type are considered.
            // fileName is changed only on the branches that return true.
            var szelvenyTipus = szelvenyRec.RTipus;
            bool konfTipVan = true;
            if (konfTipVan || szelvenyTipus == eSzelvenyAlak.SzAlak_Egyedi)
                return false;

            // Prototype .rfa files are looked up in Templates/Prototypes beside the executing
            // assembly.
            var TemplatePrototypesPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Templates", "Prototypes");

            // In every case, Beam selects the beam prototype and any other structural type selects
            // the column prototype.
            switch (szelvenyTipus)
            {
                case eSzelvenyAlak.SzAlak_Teglalap:
                    fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_Rect + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_Rect + c_Rfa_Ext);
                    return true;
                case eSzelvenyAlak.SzAlak_I:
                    // An Rr1 smaller than 1e-5 in magnitude counts as zero and selects the _R0
                    // variant.
                    if (Math.Abs(szelvenyRec.Rr1) < 1e-5)
                        fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_I_R0 + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_I_R0 + c_Rfa_Ext);
                    else
                        fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_I + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_I + c_Rfa_Ext);
                    return true;
                case eSzelvenyAlak.SzAlak_T:
                    if (Math.Abs(szelvenyRec.Rr1) < 1e-5)
                        fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_T_R0 + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_T_R0 + c_Rfa_Ext);
                    else
                        fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_T + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_T + c_Rfa_Ext);
                    return true;
                case eSzelvenyAlak.SzAlak_Zart:
                    // The order of the tests matters. With Rr1 = 0 and Rt = 0, the first test
                    // already matches, so the REQT prototype wins over the R0 one.
                    if (Math.Abs(szelvenyRec.Rr1 - szelvenyRec.Rt) < 1e-5)
                        fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_Rhss_REQT + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_Rhss_REQT + c_Rfa_Ext);
                    else if (Math.Abs(szelvenyRec.Rr1) < 1e-5)
                        fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_Rhss_R0 + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_Rhss_R0 + c_Rfa_Ext);
                    else
                        fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_Rhss + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_Rhss + c_Rfa_Ext);
                    return true;
                case eSzelvenyAlak.SzAlak_Kor:
                    fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_O + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_O + c_Rfa_Ext);
                    return true;
                case eSzelvenyAlak.SzAlak_L:
                    // Four combinations are handled. Rr1 and Rr2 both zero gives Ri0_Ro0, only Rr1
                    // zero gives Ro0, only Rr2 zero gives Ri0, and neither zero gives the plain L
                    // prototype.
                    if (Math.Abs(szelvenyRec.Rr1) < 1e-5)
                        if (Math.Abs(szelvenyRec.Rr2) < 1e-5)
                            fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_L_Ri0_Ro0 + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_L_Ri0_Ro0 + c_Rfa_Ext);
                        else
                            fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_L_Ro0 + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_L_Ro0 + c_Rfa_Ext);
                    else if (Math.Abs(szelvenyRec.Rr2) < 1e-5)
                        fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_L_Ri0 + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_L_Ri0 + c_Rfa_Ext);
                    else
                        fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_L + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_L + c_Rfa_Ext);
                    return true;
                case eSzelvenyAlak.SzAlak_Gyuru:
                    fileName = tipus == StructuralType.Beam ? Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Beam_Pre_Pipe + c_Rfa_Ext) : Path.Combine(TemplatePrototypesPath, c_Family_Template_Name_Column_Pre_Pipe + c_Rfa_Ext);
                    return true;
                // Shapes without a prototype (U, C, Z and the others) return false, and the caller
                // then generates a family.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Names the family after the region id, so id 12 gives "Region_12". Clearing fSzerkelem
        /// means later member-specific steps cannot read stale member data.
        /// </summary>
        public void Init(AxRegioAdat regioAdat)
        {
            fRegioAdat = regioAdat;
            fSzerkelem = null;
            _family_name = "Region_" + fRegioAdat.FRegioId.ToString();
            foreach (var c in invalidPathChars)
            {
                _family_name = _family_name.Replace(c, '_');
            }

        }

        /// <summary>
        /// Used by CreateNodalFoundation to give the footing family its width-based name. Both data
        /// fields are cleared.
        /// </summary>
        public void Init(string name)
        {
            fSzerkelem = null;
            fRegioAdat = null;
            _family_name = name;
            foreach (var c in invalidPathChars)
            {
                _family_name = _family_name.Replace(c, '_');
            }
        }

        /// <summary>
        /// Compares the two files by MD5 digest rather than byte by byte. Both files must exist,
        /// because File.OpenRead throws otherwise.
        /// </summary>
        private static bool FilesAreEqual(string fileA, string fileB)
        {
            byte[] hashA;
            byte[] hashB;

            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(fileA))
            {
                hashA = md5.ComputeHash(stream);
            }

            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(fileB))
            {
                hashB = md5.ComputeHash(stream);
            }

            // MD5 digests are always 16 bytes, so this length test passes for any two files.
            if (hashA.Length != hashB.Length)
                return false;

            // The indexed Where compares position i of both digests. The files count as equal only
            // when no position differs.
            return !hashA.Where((t, i) => t != hashB[i]).Any();
        }

        /// <summary>
        /// Brings the column, beam and foundation templates in _path up to date with the copies in
        /// the Templates folder beside the assembly.
        /// </summary>
        private void CopyTemplates()
        {
            var templatesPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Templates");

            if (!Directory.Exists(_path))
            {
                Directory.CreateDirectory(_path);
            }

            foreach (var templateName in new[] { c_Family_Template_Name_Column, c_Family_Template_Name_Beam, c_Family_Template_Name_Found })
            {
                var target = Path.Combine(_path, templateName + c_Family_Template_Ext);
                var source = Path.Combine(templatesPath, templateName + c_Family_Template_Ext);
                // The || short-circuits, so the hash comparison runs only when the target already
                // exists. A stale or changed copy is overwritten with the source.
                if (!File.Exists(target) || !FilesAreEqual(target, source))
                {
                    File.Copy(source, target, true);
                }
            }
        }

        /// <summary>
        /// Only an instance built with First set creates the working folder and copies templates.
        /// Instances built later rely on that earlier copy.
        /// </summary>
        public FamilyInstanceCreator(ImportFromAxis importobject, bool First)
        {
            fImportObject = importobject;
            if (First)
            {
                // This directory is where Revit family files will be created. 
                // Just make sure you have write acess to this directory. 
                if (!Directory.Exists(_path))
                {
                    Directory.CreateDirectory(_path);
                }
                CopyTemplates();
            }

            // Two slots are added to the platform's invalid path characters and filled with '*'
            // and '/'.
            invalidPathChars = Path.GetInvalidPathChars();
            Array.Resize(ref invalidPathChars, invalidPathChars.Length + 2);
            invalidPathChars[invalidPathChars.Length - 2] = '*';
            invalidPathChars[invalidPathChars.Length - 1] = '/';

            axissections = new AxisSections();
        }

        /// <summary>
        /// Never copies templates. It only wires the import object and then runs Init for the given
        /// member.
        /// </summary>
        public FamilyInstanceCreator(SzerkelemAdat szerkelem, ImportFromAxis importobject)
        : this(importobject, false)
        {
            Init(szerkelem);
        }

        /// <summary>
        /// Each line gets its own sketch plane through q with the given normal, so p and q must
        /// both lie in that plane for the curve to be valid on it.
        /// </summary>
        private static ModelCurve MakeLine(Document doc, XYZ p, XYZ q, XYZ norm)
        {
            var curve = Line.CreateBound(p, q);
            var plane = Plane.CreateByNormalAndOrigin(norm, q);
            var sketchPlane = SketchPlane.Create(doc, plane);
            var line = doc.FamilyCreate.NewModelCurve(curve, sketchPlane);
            return line;
        }

        [Obsolete("Nincs tesztelve")]
        private string CreateElementForWall()
        {
            // The method is marked obsolete, and a warning is logged on every call.
            Log.Warning($"CreateElementForWall method should not be used");
            var fams_template_path = Path.Combine(_path, c_Family_Template_Name_Wall + c_Family_Template_Ext);
            var fdoc = fImportObject.FCommandData.Application.Application.NewFamilyDocument(fams_template_path);
            // The region's contours are scaled from meters to feet.
            var curves = fRegioAdat.FGlobContours.Multiply(MathUtils.ConvMToFoot(1.0));

            // Without contours an empty path is returned and nothing is saved.
            if (curves == null || curves.Size == 0)
                return "";

            fdoc.InTransaction(t =>
            {
                ReferenceArray refarr1 = new ReferenceArray();
                // Only the first contour loop is turned into model lines and extruded.
                CurveArray outercurve = curves[0];
                int cc = outercurve.Size;
                var normv = fRegioAdat.FMatrix.dirZ();
                XYZ normalz = new XYZ(normv.x, normv.y, normv.z); ;
                double val = MathUtils.ConvMToFoot(fRegioAdat.FVastagsag);

                // Each curve of that loop becomes a model line, and its reference is collected for
                // the extrusion form.
                for (int i = 0; i < cc; i++)
                {
                    XYZ p = outercurve[i].GetEndPoint(0);
                    XYZ q = outercurve[i].GetEndPoint(1);
                    var line = MakeLine(fdoc, p, q, normalz);
                    refarr1.Append(line.GeometryCurve.Reference);
                }

                // The solid form is extruded along the region normal by its thickness, converted
                // from meters to feet.
                fdoc.FamilyCreate.NewExtrusionForm(true, refarr1, normalz.Multiply(val));
            }, "Create Mass Wall", new WarningSwallowerImport());

            // Saved to the temp root and overwritten if it exists. The document is then closed
            // without saving again.
            var path = Path.Combine(Path.GetTempPath(), _family_name + c_Rfa_Ext);
            fdoc.SaveAs(path, new SaveAsOptions() { OverwriteExistingFile = true });
            fdoc.Close(false);
            return path;
        }

        /// <summary>
        /// Picks the template by structural type. Any type other than Column, Beam or Footing
        /// returns an empty path before a family document is opened.
        /// </summary>
        private string CreateElementFamily(StructuralType structuralType, XYZ startPoint, XYZ endPoint)
        {
            var tipstr = "";
            var fams_template_path = "";
            bool alaptest = false;

            switch (structuralType)
            {
                case StructuralType.Column:
                    fams_template_path = Path.Combine(_path, c_Family_Template_Name_Column + c_Family_Template_Ext);
                    break;
                case StructuralType.Beam:
                    fams_template_path = Path.Combine(_path, c_Family_Template_Name_Beam + c_Family_Template_Ext);
                    break;
                case StructuralType.Footing:
                    fams_template_path = Path.Combine(_path, c_Family_Template_Name_Found + c_Family_Template_Ext);
                    alaptest = true;
                    break;
                default:
                    return "";
            }

            // The using declaration disposes the family document at the end of the method, after
            // SaveAs and Close.
            using var fdoc = fImportObject.FCommandData.Application.Application.NewFamilyDocument(fams_template_path);

            if (structuralType == StructuralType.Footing)
                Log.Info("Create structural footing element" + $" RegioId:{fRegioAdat?.FRegioId}");
            else
                Log.Info("Create structural linear element" + $" SzerkelemId:{fSzerkelem?.FSzerkelemId}");
            tipstr = "";

            // All geometry and parameters are added inside one transaction on the family document.
            fdoc.InTransaction(doc =>
            {
                Element sweep = null;

                // Footings always take the extrusion path. Members of any line geometry type get a
                // sweep, which becomes a swept blend when the start and end sections differ.
                if (alaptest || fSzerkelem.FVonalGeomRec.RVonalGeomTip == eVonalGeomTip.VgtEgyenes)
                {
                    if (!alaptest)
                    {
                        sweep = CreateSweep(fdoc, structuralType == StructuralType.Column);
                        // The suffix keeps column and beam families of the same section in
                        // separate files.
                        tipstr = structuralType == StructuralType.Column ? "_col" : "_beam";
                    }
                    else
                    {
                        // CreateExtrusion reads the thickness in millimeters, so the height is
                        // multiplied by 1000, while both sides stay in meters. For example, height
                        // 0.5 and width 1.2 give a 1.2 by 1.2 m square extruded 500 mm.
                        sweep = CreateExtrusion(fdoc, fImportObject.FDefSupportParameters.RNodalSupportHeight * 1000.0, fImportObject.FDefSupportParameters.RNodalSupportWidth, fImportObject.FDefSupportParameters.RNodalSupportWidth);
                    }
                }
                else
                {
                    sweep = CreateSweep(fdoc, structuralType == StructuralType.Column);
                    tipstr = structuralType == StructuralType.Column ? "_col" : "_beam";
                }
                // Adding Dimensions

                if (!alaptest)
                {
                    // Footings get no section parameters because they have no member sections.
                    CreateDimensions(fdoc, fSzerkelem.FSzelv1, fSzerkelem.FSzelv2);
                }
            }, "Create structural linear element" + $" SzerkelemId:{fSzerkelem?.FSzerkelemId}");

            // For example, member "A" as a column is saved as "A_col.rfa" in the temp root.
            // Footings get no suffix.
            var path = Path.Combine(Path.GetTempPath(), _family_name + tipstr + c_Rfa_Ext);
            Log.Debug("Save NewFamilyDocument: " + path);
            fdoc.SaveAs(path, new SaveAsOptions() { OverwriteExistingFile = true });
            fdoc.Close(false);
            return path;
        }

        /// <summary>
        /// symbolName is always returned empty. Generated families never come from a prototype
        /// here.
        /// </summary>
        public string CreateElement_METHOD1(StructuralType structuralType, XYZ StartPoint, XYZ EndPoint, out string symbolName)
        {
            symbolName = "";

            // A wall mass is built only when a region is set and the type is NonStructural.
            if (fRegioAdat != null && structuralType == StructuralType.NonStructural)
                return CreateElementForWall();

            return CreateElementFamily(structuralType, StartPoint, EndPoint);
        }

        public string CreateElement_METHOD2(StructuralType structuralType, XYZ StartPoint, XYZ EndPoint, out bool preFab, out string symbolName)
        {
            symbolName = "";
            preFab = false;

            if (fRegioAdat != null && structuralType == StructuralType.NonStructural)
                return CreateElementForWall();

            string filename = "";

            // Only beams and columns can use a prototype. Footings go straight to family
            // generation.
            if (structuralType == StructuralType.Beam || structuralType == StructuralType.Column)
            {
                symbolName = "";
                // Only the start section decides the prototype.
                if (GetPreconstructedFamilyType(fImportObject.FAxSections[fSzerkelem.FSzelv1].Szelvenyrec, structuralType, ref filename))
                {
                    // Csak szimmetrikus összetett keresztmetszetet lehet kezelni -> eltéröt nem támogatjuk jelenleg -> FSzelv1
                    var famfound = fImportObject.Families.Where(fam => (fam as Family).Name == Path.GetFileNameWithoutExtension(filename)).Select(fam => fam as Family).FirstOrDefault();

                    // If the family is not loaded, it is loaded from the prototype path. famfound
                    // stays null if loading fails.
                    if (famfound == null)
                    {
                        //Ha papíron benne van, de nincs még betöltve
                        fImportObject.FActiveDocument.LoadFamily(filename, out famfound);
                    }
                    if (famfound != null)
                    {
                        // symbolName becomes the name of the first type in the family, when there
                        // is one.
                        var idset = famfound.GetFamilySymbolIds();
                        if ((idset.Count) > 0)
                        {
                            if ((famfound.Document.GetElement(idset.First()) as FamilySymbol) is FamilySymbol symbol)
                                symbolName = symbol.Name;
                        }
                    }
                    // preFab is set and the prototype path is returned even when no family or type
                    // was found. In that case symbolName stays empty.
                    preFab = true;
                    return filename;
                }
            }
            // Used when no prototype applies.
            return CreateElementFamily(structuralType, StartPoint, EndPoint);
        }

        /// <summary>
        /// Beamnél x kötelezően mindig Z vagy Y irányú
        /// A profil Y irányát Z-fele forgatja
        /// </summary>
        private static Matrix3x3 GetLocalTransform(XYZ sp, XYZ ep, RSzelvenyRec szelveny)
        {
            // Unit direction of the member from sp to ep, in the frame given by the caller.
            var lv = ep.Subtract(sp).Normalize();
            var loc = new Vector3 { x = lv.X, y = lv.Y, z = lv.Z };

            // A direction straight up gets fixed global X and Y axes. The order depends on Rw1T
            // and Rw2T: equal or Rw1T larger keeps (x, y), otherwise the axes become (y, -x).
            if (Math.Abs(loc.z - 1) < 1E-5)
            {
                if (Math.Abs(szelveny.Rw1T - szelveny.Rw2T) < 1.0E-5 || szelveny.Rw1T > szelveny.Rw2T)
                {
                    var y = new Vector3 { x = 0, y = 1, z = 0 };
                    var x = new Vector3 { x = 1, y = 0, z = 0 };
                    return new Matrix3x3(loc, x, y);
                }
                else
                {
                    var y = new Vector3 { x = 0, y = 1, z = 0 };
                    var x = new Vector3 { x = -1, y = 0, z = 0 };
                    return new Matrix3x3(loc, y, x);
                }
            }
            else
            {
                // Projects global Z onto the plane normal to the member. For loc = (1,0,0) this
                // gives y = (0,0,1), and the first branch then yields x × loc = (0,1,0).
                var z = new Vector3 { x = 0, y = 0, z = 1 };
                var y = z.ProjectToPlaneN(loc);
                y.Normalize();
                // The same Rw1T/Rw2T test as the vertical case decides the order and the sign of
                // the cross product.
                if (Math.Abs(szelveny.Rw1T - szelveny.Rw2T) < 1.0E-5 || szelveny.Rw1T > szelveny.Rw2T)
                {
                    var x = y;
                    y = x.Cross(loc);
                    return new Matrix3x3(loc, y, x);
                }
                else
                {
                    var x = y;
                    y = loc.Cross(x);
                    return new Matrix3x3(loc, x, y);
                }
            }
        }

        /// <summary>
        /// Searches every FamilySymbol in the active document, from any family, for an exact name.
        /// The first match is returned through the ref. Without a match it returns false and leaves
        /// the ref unchanged.
        /// </summary>
        private bool VanIlyenNevuSymbol(string nev, ref FamilySymbol symbol)
        {
            var fecsym = new FilteredElementCollector(fImportObject.FActiveDocument).OfClass(typeof(FamilySymbol));
            var symblist = fecsym.Cast<FamilySymbol>().ToList();
            foreach (var symbq in symblist.Where(symbq => symbq.Name == nev))
            {
                symbol = symbq;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A szerkelemAdat lesz a kulcs, amihez a Revit-ben létrehozott FamilyInstance változót hozzákapcsolja
        /// </summary>
        internal void CreateAndInsertLineartItem(StructuralType structuralType, SzerkelemSzotar.RKey adatKey, SzerkelemSzotar.RValue adatValue)
        {
            // A modellben használt SzerkelemAdat-ok, amelyekhez tartozik FamilySymbol
            var szerkelemAdatok = fImportObject.FAxSzerkelemek.Values.Where(szerkelemAdat => szerkelemAdat.FamilyFileName == adatValue.FileName
                    && ((szerkelemAdat.FIsColumn && structuralType == StructuralType.Column) || (!szerkelemAdat.FIsColumn && structuralType == StructuralType.Beam))
                )
                .ToList();

            // No matching member means nothing to place, so only a warning is logged.
            if (szerkelemAdatok.Count == 0)
            {
                Log.Warning($"Missing {structuralType} Instance for {adatKey} Family.");
                return;
            }

            // An already loaded family with the file's base name is reused. Otherwise it is loaded
            // from the file.
            var family = fImportObject.Families.Where(fam => (fam as Family).Name == Path.GetFileNameWithoutExtension(adatValue.FileName)).Select(fam => fam as Family).FirstOrDefault();

            if (family == null)
            {
                Log.Debug($"Load Family for {adatKey} from: {adatValue.FileName}");
                fImportObject.FActiveDocument.LoadFamily(adatValue.FileName, out family);
            }

            if (family == null)
            {
                Log.Warning($"Missing Family for {adatKey} ");
                return;
            }

            // The section shape is taken from the first collected member's start section and
            // applied to the whole family.
            family.StructuralSectionShape = ImportFromAxis.SzelvenyAlak_To_StructuralSectionShape(fImportObject.FAxSections[szerkelemAdatok[0].FSzelv1].Szelvenyrec.RTipus);

            // The first type of the family is the default symbol. It must be active before
            // NewFamilyInstance can place it.
            FamilySymbol symbol = (family.Document.GetElement(family.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol);
            if (symbol != null)
            {
                if (!symbol.IsActive)
                    symbol.Activate();
            }
            else
            {
                Log.Warning($"Missing FamilySymbol for {adatKey} ");
                return;
            }

            foreach (SzerkelemAdat szerkelemAdat in szerkelemAdatok)
            {
                // Skipped members, members that already have a representation, and members that
                // are neither VgtIv nor VgtEgyenes only advance the progress bar.
                if (szerkelemAdat.Skipped)
                {
                    fImportObject.Form.IncActualProgress();
                    continue;
                }

                if (szerkelemAdat.Representation != null)
                {
                    fImportObject.Form.IncActualProgress();
                    continue;
                }

                if (szerkelemAdat.FVonalGeomRec.RVonalGeomTip != eVonalGeomTip.VgtIv
                    && szerkelemAdat.FVonalGeomRec.RVonalGeomTip != eVonalGeomTip.VgtEgyenes)
                {
                    fImportObject.Form.IncActualProgress();
                    continue;
                }
                Log.Info($"CreateAndInsertLineartItem SzerkelemId:{szerkelemAdat.FSzerkelemId}");

                // Always true for the collected members, because the same file-name test filtered
                // them above.
                if (szerkelemAdat.FamilyFileName == adatValue.FileName)
                {
                    /* Prototípus megoldás kezdőeleme */
                    if (adatValue.PreFabricated)
                    {
                        // For example, base "P" with sections 3 and 5 gives the type "P_3_5".
                        // Members with equal section pairs then share one type.
                        var symbolname = adatValue.SymbolBaseName + "_" + szerkelemAdat.FSzelv1.ToString() + "_" + szerkelemAdat.FSzelv2.ToString();

                        // An existing type with that name is reused. Otherwise the default symbol
                        // is duplicated under the new name.
                        if (!VanIlyenNevuSymbol(symbolname, ref symbol))
                        {
                            symbol = symbol.Duplicate(symbolname) as FamilySymbol;
                        }
                        if (!symbol.IsActive)
                            symbol.Activate();

                        var ossze = new SzelvenyPrototipusbol(fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec, fImportObject.FAxSections[szerkelemAdat.FSzelv2].Szelvenyrec, structuralType == StructuralType.Column);
                        var szelvparval = ossze.SzelvenyParameterek();

                        if (szelvparval != null)
                        {
                            foreach (var sz in szelvparval)
                            {
                                // Each returned pair names a type parameter and gives a value in
                                // meters. The value is converted to feet and written to the first
                                // parameter with that name. Names not found on the type are
                                // ignored.
                                var paratomod_search = symbol.GetParameters(sz.Item1);
                                if (paratomod_search.Any())
                                    paratomod_search[0].Set(MathUtils.ConvMToFoot(sz.Item2));
                            }
                        }
                    }

                    /* Prototípus megoldás végeleme */

                    var anyag = fImportObject.FAxMaterials[szerkelemAdat.FAnyagSz];

                    // Endpoint vertex indices, converted from meters to feet for placement.
                    int i1 = szerkelemAdat.FVonalGeomRec.R1;
                    int i2 = szerkelemAdat.FVonalGeomRec.R2;
                    XYZ p0 = MathUtils.ConvMToFootPoint(fImportObject.FVertices[i1]);
                    XYZ q0 = MathUtils.ConvMToFootPoint(fImportObject.FVertices[i2]);
                    FamilyInstance fi = null;
                    Curve curve = null;
                    AnalyticalMember amember = null;
                    Matrix3x3 transf = szerkelemAdat.FMatrix;

                    switch (szerkelemAdat.FVonalGeomRec.RVonalGeomTip)
                    {
                        case eVonalGeomTip.VgtEgyenes:
                            if (structuralType == StructuralType.Column)
                            {
                                // For a non-rib column whose end eccentricities differ, each
                                // endpoint is shifted by its own eccentricity. The values go from
                                // meters to millimeters to feet and from the local to the global
                                // frame. Equal eccentricities are applied later as a single move.
                                if (!szerkelemAdat.FBorda && szerkelemAdat.FVanRudExc && szerkelemAdat.FExc1.IsAlmostEqualTo(szerkelemAdat.FExc2, 1e-5) == false)
                                {
                                    XYZ exc1l = new XYZ(MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.X * 1000.0), MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.Y * 1000.0), MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.Z * 1000.0));
                                    XYZ exc2l = new XYZ(MathUtils.ConvMmToFoot(szerkelemAdat.FExc2.X * 1000.0), MathUtils.ConvMmToFoot(szerkelemAdat.FExc2.Y * 1000.0), MathUtils.ConvMmToFoot(szerkelemAdat.FExc2.Z * 1000.0));
                                    transf.LocToGlob(ref exc1l);
                                    transf.LocToGlob(ref exc2l);

                                    p0 = p0.Add(exc1l);
                                    q0 = q0.Add(exc2l);
                                }
                                // The column curve always runs from the lower to the higher
                                // endpoint.
                                if (p0.Z <= q0.Z)
                                    curve = Line.CreateBound(p0, q0);
                                else
                                    curve = Line.CreateBound(q0, p0);
                            }
                            else
                            {
                                curve = Line.CreateBound(p0, q0);
                            }
                            break;
                        case eVonalGeomTip.VgtIv:
                            curve = fImportObject.CurveFromGeomRec(szerkelemAdat.FVonalGeomRec);
                            break;
                    }

                    // Any X or Y component above 1e-5 marks the member as not vertical. Such
                    // columns are placed by a point instead of a curve.
                    var xydir = q0.Subtract(p0).Normalize();
                    bool notvertical = Math.Abs(xydir.X) > 1E-5 || Math.Abs(xydir.Y) > 1E-5;

                    var level = fImportObject.FAxLevels[0].Level;
                    // Level index 0, or an index beyond the list, falls back to the first level.
                    if (szerkelemAdat.FSzintIndex > 0 && szerkelemAdat.FSzintIndex < fImportObject.FAxLevels.Count)
                        level = fImportObject.FAxLevels[szerkelemAdat.FSzintIndex].Level;

                    var materialid = fImportObject.GetMaterialByAnyagindex(szerkelemAdat.FAnyagSz);

                    if (structuralType == StructuralType.Column)
                    {
                        if (notvertical)
                        {
                            // A slanted column is placed at its lower point. Its curve is assigned
                            // further down, after the slanted type is set.
                            fi = fImportObject.FActiveDocument.Create.NewFamilyInstance(p0.Z <= q0.Z ? p0 : q0, symbol, level, structuralType);
                        }
                        else
                        {
                            fi = fImportObject.FActiveDocument.Create.NewFamilyInstance(curve, symbol, level, structuralType);
                        }

                        szerkelemAdat.Representation = fi;

                        // Each physical instance gets an analytical member on the same curve, with
                        // the same type and material, and the two are linked through the
                        // association manager.
                        amember = AnalyticalMember.Create(fImportObject.FActiveDocument, curve);
                        amember.StructuralRole = AnalyticalStructuralRole.StructuralRoleColumn;
                        amember.SectionTypeId = fi.GetTypeId();
                        amember.MaterialId = materialid;
                        szerkelemAdat.AnalyticalRepresentation = amember;

                        AnalyticalToPhysicalAssociationManager manager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(fImportObject.FActiveDocument);
                        manager.AddAssociation(szerkelemAdat.AnalyticalRepresentation.Id, szerkelemAdat.Representation.Id);
                    }
                    else if (structuralType == StructuralType.Beam)
                    {
                        // Beams use FindByIndex for the level instead of the fallback used for
                        // columns.
                        fi = fImportObject.FActiveDocument.Create.NewFamilyInstance(curve, symbol, fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level, structuralType);

                        szerkelemAdat.Representation = fi;

                        // Joins are disallowed at both ends.
                        StructuralFramingUtils.DisallowJoinAtEnd(fi, 0);
                        StructuralFramingUtils.DisallowJoinAtEnd(fi, 1);

                        amember = AnalyticalMember.Create(fImportObject.FActiveDocument, curve);
                        amember.StructuralRole = AnalyticalStructuralRole.StructuralRoleBeam;
                        amember.SectionTypeId = fi.GetTypeId();
                        amember.MaterialId = materialid;
                        szerkelemAdat.AnalyticalRepresentation = amember;

                        AnalyticalToPhysicalAssociationManager manager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(fImportObject.FActiveDocument);
                        manager.AddAssociation(szerkelemAdat.AnalyticalRepresentation.Id, szerkelemAdat.Representation.Id);
                    }
                    else
                        throw new NotSupportedException($"structuralType:{structuralType}");

                    // Set the structural material
                    if (!anyag.CreateNewMaterial && anyag.AssignedMaterial != null)
                        fi.AxisVm_ModifyParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, anyag.AssignedMaterial.Id);
                    else
                        fi.AxisVm_ModifyParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, anyag.ToMaterial().Id);

                    if (structuralType == StructuralType.Beam)
                    {
                        // The justification codes are written as they are and are not converted.
                        fi.AxisVM_ModifyParameter(BuiltInParameter.BEAM_H_JUSTIFICATION, 1);
                        fi.AxisVM_ModifyParameter(BuiltInParameter.BEAM_V_JUSTIFICATION, 3);
                    }
                    else if (notvertical)
                    {
                        // The slanted type must be set before the location curve is replaced with
                        // the member curve.
                        fi.AxisVM_ModifyParameter(BuiltInParameter.SLANTED_COLUMN_TYPE_PARAM, 2);

                        if (fi.Location is LocationCurve beamLocation)
                            beamLocation.Curve = curve;
                    }
                    else
                    {
                        // Base and top level are both the member's level. The column height then
                        // comes only from the two offsets below.
                        fi.AxisVm_ModifyParameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level.Id);
                        fi.AxisVm_ModifyParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level.Id);
                        double onbase = fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level.Elevation;

                        // The offsets use the original vertices, not the eccentric ones. With
                        // level elevation 3 m and vertices at 3 m and 6 m, the base offset is 0
                        // and the top offset is 3 m in feet.
                        double value1 = (MathUtils.ConvMToFootPoint(fImportObject.FVertices[i1]).Z - onbase);
                        double value2 = (MathUtils.ConvMToFootPoint(fImportObject.FVertices[i2]).Z - onbase);

                        fi.AxisVM_ModifyParameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM, value2 > value1 ? value2 : value1);
                        fi.AxisVM_ModifyParameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, value2 < value1 ? value2 : value1);
                    }

                    Matrix3x3 localTransf;
                    // Columns pass the lower point first, so a vertical column reaches the
                    // straight-up branch of GetLocalTransform.
                    if (structuralType == StructuralType.Column)
                        localTransf = p0.Z <= q0.Z
                            ? GetLocalTransform(p0, q0, fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec)
                            : GetLocalTransform(q0, p0, fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec);
                    else if (curve is Line)
                        localTransf = GetLocalTransform(curve.GetEndPoint(0), curve.GetEndPoint(1), fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec);
                    else
                        throw new NotSupportedException("Only LINE beams supported, yet!");

                    // Ribs use FVanBordaExc, all other members use FVanRudExc. Only the Z
                    // component of the eccentricities is read for beams and ribs.
                    if ((szerkelemAdat.FBorda && szerkelemAdat.FVanBordaExc) || (!szerkelemAdat.FBorda && szerkelemAdat.FVanRudExc))
                    {
                        var exc1 = szerkelemAdat.FExc1.Z;
                        var exc2 = szerkelemAdat.FExc2.Z;

                        if (structuralType == StructuralType.Beam)
                        {
                            // Equal end eccentricities become one Z offset. Unequal ones become
                            // separate start and end offsets, with negated signs unless FLokX is
                            // 1.
                            if (Math.Abs(exc1 - exc2) < 1e-5)
                            {
                                fi.AxisVM_ModifyParameter(BuiltInParameter.YZ_JUSTIFICATION, 0.0);
                                fi.AxisVM_ModifyParameter(BuiltInParameter.Z_OFFSET_VALUE, MathUtils.ConvMToFoot(exc1));
                            }
                            else
                            {
                                fi.AxisVM_ModifyParameter(BuiltInParameter.YZ_JUSTIFICATION, 1);
                                if (szerkelemAdat.FLokX == 1)
                                {
                                    fi.AxisVM_ModifyParameter(BuiltInParameter.START_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(exc1));
                                    fi.AxisVM_ModifyParameter(BuiltInParameter.END_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(exc2));
                                }
                                else
                                {
                                    fi.AxisVM_ModifyParameter(BuiltInParameter.START_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(-exc1));
                                    fi.AxisVM_ModifyParameter(BuiltInParameter.END_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(-exc2));
                                }
                            }
                        }
                        else if (szerkelemAdat.FBorda)
                        {
                            // The rib is moved along the normal of its connected region: the first
                            // region id if positive, otherwise the second. Without a known region
                            // the loop continues, and the rotation, foundation and rebar steps are
                            // not reached for this member.
                            int regioId = szerkelemAdat.FKapcsRegio1 > 0 ? szerkelemAdat.FKapcsRegio1 : szerkelemAdat.FKapcsRegio2;
                            if (regioId == 0 || !fImportObject.FAxRegiok.TryGetValue(regioId, out var regio))
                                continue;

                            var regioDirZ = regio.FMatrix.dirZ();
                            XYZ regioNormal = new XYZ(regioDirZ.x, regioDirZ.y, regioDirZ.z);
                            var ribLocation = fi.Location as LocationCurve;
                            ribLocation.Move(regioNormal.Multiply(MathUtils.ConvMToFoot(exc1)));
                        }
                        else if (szerkelemAdat.FExc1.IsAlmostEqualTo(szerkelemAdat.FExc2, 1e-5))
                        {
                            // Equal column eccentricities move the whole location here. Unequal
                            // ones were already applied to the endpoints before placement.
                            XYZ excl = new XYZ(MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.X * 1000.0), MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.Y * 1000.0), MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.Z * 1000.0));
                            transf.LocToGlob(ref excl);
                            var columnLocation = fi.Location as LocationCurve;
                            columnLocation.Move(excl);
                        }
                    }

                    // The member's Y and Z axes are expressed in the local frame from
                    // GetLocalTransform to find the bend angle.
                    var dirY = transf.dirY();
                    var dirZ = transf.dirZ();
                    localTransf.GlobToLoc(ref dirY);

                    localTransf.GlobToLoc(ref dirZ);

                    // The angle, foundation and rebar steps are all nested in this test, so they
                    // run only when both transformed axes have an x component below 1e-5.
                    if (Math.Abs(dirY.x) < 1e-5 && Math.Abs(dirZ.x) < 1e-5)
                    {
                        double angleval = 0;
                        // The sign and quadrant come from dirY.y and dirY.z. For dirY =
                        // (0,0.6,0.8) the angle is acos(0.6) ≈ 0.927. For (0,0,1) the angle is π −
                        // acos(0) = π/2.
                        if (dirY.y >= 1e-5)
                        {
                            if (dirY.z >= 1e-5)
                            {
                                angleval = Math.Acos(dirY.y);
                            }
                            else
                            {
                                angleval = -Math.Acos(dirY.y);
                            }
                        }
                        else
                        {
                            if (dirY.z >= 1e-5)
                            {
                                angleval = Math.PI - Math.Acos(-dirY.y);
                            }
                            else
                            {
                                angleval = Math.PI + Math.Acos(-dirY.y);
                            }
                        }

                        // The negated angle is written only for line members and only when it
                        // exceeds 1e-5. For dirY = (0,1,0) the angle is 0 and nothing is set.
                        if (Math.Abs(angleval) > 1E-5 && curve is Line)
                        {
                            fi.AxisVM_ModifyParameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE, -angleval);
                        }
                        if (szerkelemAdat.FKellTamaszAla)
                        {
                            // The lower point is converted back to meters, because
                            // CreateNodalFoundation converts to feet itself. Passing false places
                            // the footing at that point without shifting it down by its height.
                            CreateNodalFoundation((p0.Z <= q0.Z ? p0 : q0).AsMeter(), false);
                        }

                        // Rebar is imported only when the analytical member tags node exists and
                        // is checked.
                        var feed = fImportObject.FindNodeOfType(BuiltInCategory.OST_AnalyticalMemberTags);
                        if (feed != null && feed.Checked)
                        {
                            foreach (var v in fImportObject.FAxVasalasok.Where(v => v.ElementType == eElementType.Linear && v.ElementID == szerkelemAdat.FSzerkelemId))
                            {
                                fImportObject.ImportRebar_InSzerkelem(v, true);
                            }
                        }
                    }
                }
                // Advances progress once for each member that runs through to the end of the loop
                // body.
                fImportObject.Form.IncActualProgress();
            } //End foreach
        }

        private CurveArrArray GetStartContours()
        {
            // Contours of the start section, scaled from meters to feet.
            var sectionContours = fImportObject.FAxSections[fSzerkelem.FSzelv1].ContoursFromSection(null, 0.0, false, MathUtils.ConvMToFoot(1.0));

            // A missing contour array or any empty loop throws, because the profile would be
            // unusable for a sweep.
            if (sectionContours.Size == 0)
                throw new Exception("Profil START contour missing!");

            for (int i = 0; i < sectionContours.Size; i++)
            {
                var curvearr = sectionContours[i];
                if (curvearr.Size == 0)
                    throw new Exception($"Profil START contour loop is empty! LoopIndex{i} in array:{sectionContours.Size}");
            }

            return sectionContours;
        }

        private CurveArrArray GetEndContours()
        {
            // Same checks as GetStartContours, but for the end section.
            var sectionContours = fImportObject.FAxSections[fSzerkelem.FSzelv2].ContoursFromSection(null, 0.0, false, MathUtils.ConvMToFoot(1.0));

            if (sectionContours.Size == 0)
                throw new Exception("Profil END contour missing!");

            for (int i = 0; i < sectionContours.Size; i++)
            {
                var curvearr = sectionContours[i];
                if (curvearr.Size == 0)
                    throw new Exception($"Profil END contour loop is empty! LoopIndex{i} in array:{sectionContours.Size}");
            }

            return sectionContours;
        }

        private static Element FindElement(Document doc, Type targetType, string targetName)
        {
            // First() throws when no element of that type has the name.
            return new FilteredElementCollector(doc).OfClass(targetType).Where(e => e.Name.Equals(targetName)).First();
        }

        private SweptBlend CreateBlentSweep(Document doc, bool oszlop)
        {
            // Builds start and end profiles from the two different sections and blends between
            // them.
            var sourceContoursArr = GetStartContours();
            CurveLoopsProfile sourceprofile = doc.Application.Create.NewCurveLoopsProfile(sourceContoursArr);

            var destContoursArr = GetEndContours();
            CurveLoopsProfile destprofile = doc.Application.Create.NewCurveLoopsProfile(destContoursArr);
            Curve curve;
            Plane plane;
            // Beams use a fixed 3000 mm path along X, centred on the origin, in the XY plane. When
            // oszlop is set, the path is 4000 mm up Z in the plane with normal X. Instance length
            // comes from placement, not from this path.
            if (!oszlop)
            {
                curve = Line.CreateBound(
                    new XYZ(-MathUtils.ConvMmToFoot(1500), 0, 0),
                    new XYZ(MathUtils.ConvMmToFoot(1500), 0, 0));
                plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            }
            else
            {
                curve = Line.CreateBound(
                    new XYZ(0, 0, 0),
                    new XYZ(0, 0, MathUtils.ConvMmToFoot(4000)));
                plane = Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero);
            }

            SketchPlane sketchPlane = SketchPlane.Create(doc, plane);
            SweptBlend sweptblend = doc.FamilyCreate.NewSweptBlend(true, curve, sketchPlane, sourceprofile, destprofile);
            Log.Debug($"SweptBlend created as ElementID:{sweptblend.Id}");
            return sweptblend;
        }

        private Element CreateSweep(Document doc, bool oszlop)
        {
            // Differing start and end sections need a swept blend, so the single-profile sweep
            // below only handles equal sections.
            if (fSzerkelem.FSzelv1 != fSzerkelem.FSzelv2)
            {
                return CreateBlentSweep(doc, oszlop);
            }

            var sourceContoursArr = GetStartContours();

            CurveArray curves = new CurveArray();
            Plane plane;
            if (!oszlop)
            {
                plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
                curves.Append(
                    Line.CreateBound(
                        new XYZ(-MathUtils.ConvMmToFoot(1500), 0, 0),
                        new XYZ(MathUtils.ConvMmToFoot(1500), 0, 0)));
            }
            else
            {
                plane = Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero);
                curves.Append(
                    Line.CreateBound(
                        new XYZ(0, 0, 0),
                        new XYZ(0, 0, MathUtils.ConvMmToFoot(4000))));
            }

            Sweep sweep = null;

            // The sweep is created in a sub-transaction of the caller's family transaction.
            doc.InSubTransaction(trans =>
            {
                SketchPlane sketchPlane = SketchPlane.Create(doc, plane);
                CurveLoopsProfile sourceprofile = doc.Application.Create.NewCurveLoopsProfile(sourceContoursArr);
                sweep = doc.FamilyCreate.NewSweep(true, curves, sketchPlane, sourceprofile, 0, ProfilePlaneLocation.Start);
                Log.Debug($"Sweep created as ElementID:{sweep.Id}");
            }, $"CreateSweep RegioId:{fRegioAdat?.FRegioId} SzerkelemId:{fSzerkelem?.FSzerkelemId}");

            return sweep;
        }

        /// <summary>
        /// Sides are in meters and thickness in millimeters. The outline is an a_side by b_side
        /// rectangle centred on the origin, with four lines in order forming a closed loop.
        /// </summary>
        private static Extrusion CreateExtrusion(Document doc, double thickness, double a_side, double b_side)
        {
            var doccre = doc.FamilyCreate;
            SketchPlane sketchPlane = null;
            CurveArrArray xzplane = new CurveArrArray();
            CurveArray outerLoop = new CurveArray();
            XYZ lowerleft = MathUtils.ConvMToFootPoint(new XYZ(-a_side / 2.0, -b_side / 2.0, 0));
            XYZ lowerright = MathUtils.ConvMToFootPoint(new XYZ(a_side / 2.0, -b_side / 2.0, 0));
            XYZ upperright = MathUtils.ConvMToFootPoint(new XYZ(a_side / 2.0, b_side / 2.0, 0));
            XYZ upperleft = MathUtils.ConvMToFootPoint(new XYZ(-a_side / 2.0, b_side / 2.0, 0));
            outerLoop.Append(Line.CreateBound(lowerleft, lowerright));
            outerLoop.Append(Line.CreateBound(lowerright, upperright));
            outerLoop.Append(Line.CreateBound(upperright, upperleft));
            outerLoop.Append(Line.CreateBound(upperleft, lowerleft));
            xzplane.Append(outerLoop);

            // For example, 500 mm gives about 1.64 feet.
            double thicknessinfoot = MathUtils.ConvMmToFoot(thickness);

            //using an existing sketchplane
            sketchPlane = FindElement(doc, typeof(SketchPlane), "Ref. Level") as SketchPlane;
            // The sketch plane named "Ref. Level" must exist in the template, or FindElement
            // throws.
            return doccre.NewExtrusion(true, xzplane, sketchPlane, thicknessinfoot);
        }

        /// <summary>
        /// Uses the default nodal support height and width from the import object.
        /// </summary>
        internal void CreateNodalFoundation(XYZ p, bool eltolassal = true)
        {
            CreateNodalFoundation(p, fImportObject.FDefSupportParameters.RNodalSupportHeight, fImportObject.FDefSupportParameters.RNodalSupportWidth, eltolassal);
        }

        /// <summary>
        /// p is in meters. The footing's top is at p and its bottom is height lower, both converted
        /// to feet.
        /// </summary>
        internal void CreateNodalFoundation(XYZ p, double height, double width, bool eltolassal = true)
        {
            var document = fImportObject.FActiveDocument;
            XYZ startpoint = p.AsFeet();
            XYZ endpoint = p.Add(new XYZ(0, 0, -height)).AsFeet();
            // The width goes into the name in millimeters with N3 formatting in the current
            // culture. Width 1.2 gives "1,200.000" under en-US, so each width gets its own family.
            var namebase = $"def_foundation_ Width={width * 1000.0:N3} mm";

            var fec = new FilteredElementCollector(document).OfClass(typeof(Family));

            // An already loaded family with this name is reused, and no new file is generated.
            Family fam = fec.Where(fam => (fam as Family)?.Name == namebase).Select(fam => fam as Family).FirstOrDefault();
            //If not loaded
            if (fam == null)
            {
                // Init changes this creator's name and clears its member and region. The footing
                // path of CreateElementFamily then builds an extrusion, which needs neither.
                Init(namebase);
                string filename = CreateElement_METHOD2(StructuralType.Footing, startpoint, endpoint, out _, out _);

                document.LoadFamily(filename, out fam);
            }

            // Nothing is placed if the family could not be loaded.
            if (fam == null)
                return;

            FamilySymbol symbol = (fam.Document.GetElement(fam.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol);
            if (symbol != null)
            {
                if (!symbol.IsActive)
                    symbol.Activate();
                // With eltolassal set, the footing goes at the lower endpoint, one height below p.
                // Otherwise it goes at p itself.
                FamilyInstance elem = fImportObject.FActiveDocument.Create.NewFamilyInstance(eltolassal ? endpoint : startpoint, symbol, StructuralType.Footing);
            }
            else
                Log.Warning("Missing family symbol:" + namebase);
        }

        /// <summary>
        /// Maps the section shape to the integer code stored in the AxisSectionType parameters.
        /// Shapes not listed give -1.
        /// </summary>
        private static int SzelvenyAlak_To_FoTipus(eSzelvenyAlak MainType)
        {
            switch (MainType)
            {
                case eSzelvenyAlak.SzAlak_Egyedi:
                    return 29;
                case eSzelvenyAlak.SzAlak_I:
                    return 0;
                case eSzelvenyAlak.SzAlak_U:
                    return 1;
                case eSzelvenyAlak.SzAlak_L:
                    return 2;
                case eSzelvenyAlak.SzAlak_Gyuru:
                    return 3;
                case eSzelvenyAlak.SzAlak_Kor:
                    return 4;
                case eSzelvenyAlak.SzAlak_Teglalap:
                    return 5;
                case eSzelvenyAlak.SzAlak_C:
                    return 6;
                case eSzelvenyAlak.SzAlak_Z:
                    return 7;
                case eSzelvenyAlak.SzAlak_S:
                    return 8;
                case eSzelvenyAlak.SzAlak_J:
                    return 9;
                case eSzelvenyAlak.SzAlak_T:
                    return 10;
                case eSzelvenyAlak.SzAlak_Zart:
                    return 11;
                case eSzelvenyAlak.SzAlak_2L:
                    return 12;
                case eSzelvenyAlak.SzAlak_KiekeltI:
                    return 15;
                case eSzelvenyAlak.SzAlak_2U_Opened:
                    return 18;
                case eSzelvenyAlak.SzAlak_2U_Closed:
                    return 19;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// Adds instance type parameters to the open family document, either for one section or as
        /// _1 and _2 sets for a tapered member.
        /// </summary>
        private void CreateDimensions(Document doc, int szelv1, int szelv2)
        {
            if (szelv1 == szelv2)
            {
                var vals = fImportObject.FAxSections[szelv1].SectionParams();
                if (vals != null)
                {
                    string[] paramnevsor = vals.Value.paramnevsor;
                    double[] vonalszelvertk = vals.Value.vonalszelvertk;

                    // The comma-joined parameter names are stored as text, alongside one Length
                    // parameter per name.
                    var paramlist = doc.FamilyManager.AddParameter("AxisParamsList", GroupTypeId.Text, SpecTypeId.String.Text, true);

                    doc.FamilyManager.Set(paramlist, string.Join(",", paramnevsor));

                    int i = 0;
                    // Select adds each parameter lazily as the loop enumerates it. i keeps the
                    // value array aligned with the name array, which must be at least as long.
                    foreach (var fp in paramnevsor.Select((string paramnev) => doc.FamilyManager.AddParameter(paramnev, GroupTypeId.Geometry, SpecTypeId.Length, true)))
                    {
                        doc.FamilyManager.Set(fp, MathUtils.ConvMToFoot(vonalszelvertk[i]));
                        i++;
                    }
                }

                // The Yes/No parameter is set with 1.
                var impfromax = doc.FamilyManager.AddParameter("ImportedFromAxis", GroupTypeId.General, SpecTypeId.Boolean.YesNo, true);
                doc.FamilyManager.Set(impfromax, 1);//1 TRUE, 0 FALSE

                var secname = doc.FamilyManager.AddParameter("AxisSectionName", GroupTypeId.Text, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(secname, fImportObject.FAxSections[szelv1].Name);

                var sectype = doc.FamilyManager.AddParameter("AxisSectionType", GroupTypeId.General, SpecTypeId.Int.Integer, true);
                doc.FamilyManager.Set(sectype, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus));

                var szelvenyek = fImportObject.FAxSections[szelv1].Szelvenyrec;

                var ax = doc.FamilyManager.AddParameter("Ax", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(ax, szelvenyek.RAx);

                var ix = doc.FamilyManager.AddParameter("Ix", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(ix, szelvenyek.RIx);

                var iy = doc.FamilyManager.AddParameter("Iy", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(iy, szelvenyek.RIy);

                var iz = doc.FamilyManager.AddParameter("Iz", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(iz, szelvenyek.RIz);
            }
            else
            {
                // Parameters are written only when both sections provide values.
                var vals1 = fImportObject.FAxSections[szelv1].SectionParams();
                var vals2 = fImportObject.FAxSections[szelv2].SectionParams();

                if (vals1 != null && vals2 != null)
                {
                    string[] paramnevsor_1 = vals1.Value.paramnevsor;
                    double[] vonalszelvertk_1 = vals1.Value.vonalszelvertk;
                    double[] vonalszelvertk_2 = vals2.Value.vonalszelvertk;

                    // Both sets of names come from the start section. "h" becomes "h_1" and "h_2",
                    // and the end values are indexed by that count.
                    var uj_paramnevsor_1 = new string[paramnevsor_1.Length];
                    var uj_paramnevsor_2 = new string[paramnevsor_1.Length];

                    for (int j = 0; j < paramnevsor_1.Length; j++)
                    {
                        uj_paramnevsor_1[j] = paramnevsor_1[j] + "_1";
                    }

                    for (int j = 0; j < paramnevsor_1.Length; j++)
                    {
                        uj_paramnevsor_2[j] = paramnevsor_1[j] + "_2";
                    }

                    var paramlist = doc.FamilyManager.AddParameter("AxisParamsList_1", GroupTypeId.Text, SpecTypeId.String.Text, true);
                    doc.FamilyManager.Set(paramlist, string.Join(",", uj_paramnevsor_1));

                    int i = 0;
                    foreach (var fp in uj_paramnevsor_1.Select(paramnev => doc.FamilyManager.AddParameter(paramnev, GroupTypeId.Geometry, SpecTypeId.Length, true)))
                    {
                        doc.FamilyManager.Set(fp, MathUtils.ConvMToFoot(vonalszelvertk_1[i]));
                        i++;
                    }

                    paramlist = doc.FamilyManager.AddParameter("AxisParamsList_2", GroupTypeId.Text, SpecTypeId.String.Text, true);
                    doc.FamilyManager.Set(paramlist, string.Join(",", uj_paramnevsor_2));

                    i = 0;
                    foreach (var fp in uj_paramnevsor_2.Select(paramnev => doc.FamilyManager.AddParameter(paramnev, GroupTypeId.Geometry, SpecTypeId.Length, true)))
                    {
                        doc.FamilyManager.Set(fp, MathUtils.ConvMToFoot(vonalszelvertk_2[i]));
                        i++;
                    }
                }

                var impfromax = doc.FamilyManager.AddParameter("ImportedFromAxis", GroupTypeId.General, SpecTypeId.Boolean.YesNo, true);
                doc.FamilyManager.Set(impfromax, 1); //1 TRUE, 0 FALSE

                // Only differing sections get the TaperingElement flag.
                var taperelem = doc.FamilyManager.AddParameter("TaperingElement", GroupTypeId.General, SpecTypeId.Boolean.YesNo, true);
                doc.FamilyManager.Set(taperelem, 1); //1 TRUE, 0 FALSE


                var secname_1 = doc.FamilyManager.AddParameter("AxisSectionName_1", GroupTypeId.Text, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(secname_1, fImportObject.FAxSections[szelv1].Name);

                var sectype_1 = doc.FamilyManager.AddParameter("AxisSectionType_1", GroupTypeId.General, SpecTypeId.Int.Integer, true);
                doc.FamilyManager.Set(sectype_1, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus));

                var szelvenyek = fImportObject.FAxSections[szelv1].Szelvenyrec;

                var ax = doc.FamilyManager.AddParameter("Ax_1", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(ax, szelvenyek.RAx);

                var ix = doc.FamilyManager.AddParameter("Ix_1", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(ix, szelvenyek.RIx);

                var iy = doc.FamilyManager.AddParameter("Iy_1", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(iy, szelvenyek.RIy);

                var iz = doc.FamilyManager.AddParameter("Iz_1", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(iz, szelvenyek.RIz);

                // The end section's name, type code and section values follow under _2 names. The
                // local variables of the start section are reused for them.
                secname_1 = doc.FamilyManager.AddParameter("AxisSectionName_2", GroupTypeId.Text, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(secname_1, fImportObject.FAxSections[szelv2].Name);
                sectype_1 = doc.FamilyManager.AddParameter("AxisSectionType_2", GroupTypeId.General, SpecTypeId.Int.Integer, true);
                doc.FamilyManager.Set(sectype_1, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv2].Szelvenyrec.RTipus));

                var szelvenyek2 = fImportObject.FAxSections[szelv2].Szelvenyrec;

                ax = doc.FamilyManager.AddParameter("Ax_2", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(ax, szelvenyek2.RAx);

                ix = doc.FamilyManager.AddParameter("Ix_2", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(ix, szelvenyek2.RIx);

                iy = doc.FamilyManager.AddParameter("Iy_2", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(iy, szelvenyek2.RIy);

                iz = doc.FamilyManager.AddParameter("Iz_2", GroupTypeId.General, SpecTypeId.Number, true);
                doc.FamilyManager.Set(iz, szelvenyek2.RIz);
            }
        }

    }
}
