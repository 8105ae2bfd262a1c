// Stand-in for Autodesk Revit API (RevitAPI.dll): families, family types and instances, family documents and their file format.
using System.Globalization;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
namespace Autodesk.Revit.DB
{
    /// <summary>A loaded family: its category, the instance parameters its instances get, the file it came from.</summary>
    public class Family : Element
    {
        internal BuiltInCategory FFamilyCategory = BuiltInCategory.OST_GenericModel;
        internal string FPathName = "";
        internal List<Parameter> FInstanceParams = new List<Parameter>();

        public Category FamilyCategory => Document.Settings.Categories[FFamilyCategory];
        /// <summary>
        /// Always true here; Revit reports false for families that cannot be opened for editing.
        /// </summary>
        public bool IsEditable => true;
        public StructuralSectionShape StructuralSectionShape { get; set; } = StructuralSectionShape.NotDefined;

        public bool CanHaveStructuralSection()
            => FFamilyCategory == BuiltInCategory.OST_StructuralColumns || FFamilyCategory == BuiltInCategory.OST_StructuralFraming;

        public ISet<ElementId> GetFamilySymbolIds()
            => new HashSet<ElementId>(Document.FElements.Values.OfType<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id));
    }

    /// <summary>A family type: the family's type parameters and, for beams and columns, a structural section.</summary>
    public class FamilySymbol : InsertableObject
    {
        private StructuralSection FSection;

        public Family Family { get; internal set; }
        public bool IsActive { get; private set; }
        public void Activate() => IsActive = true;
        public StructuralSection GetStructuralSection() => FSection;

        public void SetStructuralSection(StructuralSection structuralSection)
        {
            FSection = structuralSection;
            Family.StructuralSectionShape = structuralSection.StructuralSectionShape;
        }
    }

    public class Instance : Element
    {
        /// <summary>Origin at the location; X along the location line (or turned by the point's rotation), Z up where it can be.</summary>
        public Transform GetTransform()
        {
            var transform = Transform.Identity;
            if (Location is LocationPoint point)
            {
                transform.Origin = point.Point;
                transform.BasisX = new XYZ(Math.Cos(point.Rotation), Math.Sin(point.Rotation), 0);
                transform.BasisY = new XYZ(-Math.Sin(point.Rotation), Math.Cos(point.Rotation), 0);
            }
            else if (Location is LocationCurve curve)
            {
                var x = (curve.Curve.GetEndPoint(1) - curve.Curve.GetEndPoint(0)).Normalize();
                var y = XYZ.BasisZ.CrossProduct(x);
                y = y.GetLength() < 1e-9 ? XYZ.BasisY : y.Normalize();
                transform.Origin = curve.Curve.GetEndPoint(0);
                transform.BasisX = x;
                transform.BasisY = y;
                transform.BasisZ = x.CrossProduct(y);
            }
            return transform;
        }
    }

    public class FamilyInstance : Instance
    {
        public FamilySymbol Symbol
        {
            get => Document.GetElement(FTypeId) as FamilySymbol;
            set => FTypeId = value.Id;
        }

        public override string Name { get => Symbol?.Name ?? ""; set { } }
        public override Category Category => Symbol?.Family.FamilyCategory;
        public StructuralType StructuralType { get; internal set; }
        /// <summary>
        /// Always null here, and the next line always gives an empty list, so nested shared
        /// components are never reported; Revit gives the parent instance and the ids of nested
        /// shared instances.
        /// </summary>
        public Element SuperComponent => null;
        public ICollection<ElementId> GetSubComponentIds() => new List<ElementId>();

        public bool HasSweptProfile() => AxisCurve() != null;
        public SweptProfile GetSweptProfile() => AxisCurve() is Curve curve ? new SweptProfile(curve) : null;

        internal static FamilyInstance Create(Document document, Location location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            var instance = new FamilyInstance { FTypeId = symbol.Id, Location = location, StructuralType = structuralType, LevelId = level?.Id ?? ElementId.InvalidElementId };
            instance.FParams.AddRange(symbol.Family.FInstanceParams.Select(p => p.Copy()));
            document.AddElement(instance);
            if (level != null && structuralType == StructuralType.Column)
                instance.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM).Set(level.Id);
            return instance;
        }

        /// <summary>The location line; for a column placed at a point, from its base to its top level (10 feet high when unconstrained).</summary>
        private Curve AxisCurve()
        {
            if (Location is LocationCurve curve)
                return curve.Curve;
            if (!(Location is LocationPoint point) || StructuralType != StructuralType.Column)
                return null;
            double bottom = Elevation(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM) ?? point.Point.Z;
            double top = Elevation(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM) ?? bottom + 10.0;
            return Line.CreateBound(new XYZ(point.Point.X, point.Point.Y, bottom), new XYZ(point.Point.X, point.Point.Y, top));
        }

        private double? Elevation(BuiltInParameter levelParameter, BuiltInParameter offsetParameter)
            => Document.GetElement(get_Parameter(levelParameter).AsElementId()) is Level level
                ? level.Elevation + get_Parameter(offsetParameter).AsDouble()
                : (double?)null;
    }

    /// <summary>The parameters of a family document; their values are those of its one type.</summary>
    public class FamilyManager : APIObject
    {
        internal List<FamilyParameter> FParameters = new List<FamilyParameter>();

        /// <summary>
        /// The group argument is ignored and a name already in use is added again; Revit puts the
        /// parameter in that group and throws for a duplicate name.
        /// </summary>
        public FamilyParameter AddParameter(string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            var parameter = new FamilyParameter(new Parameter(new Definition(parameterName, specTypeId), Parameter.StorageOf(specTypeId)), isInstance);
            FParameters.Add(parameter);
            return parameter;
        }

        public FamilyParameter get_Parameter(string name) => FParameters.FirstOrDefault(p => p.FParameter.Definition.Name == name);
        /// <summary>
        /// Each parameter holds one value, which these calls overwrite; Revit sets the value for
        /// the family manager's current type, so each type can hold its own.
        /// </summary>
        public void Set(FamilyParameter familyParameter, double value) => familyParameter.FParameter.Set(value);
        public void Set(FamilyParameter familyParameter, int value) => familyParameter.FParameter.Set(value);
        public void Set(FamilyParameter familyParameter, string value) => familyParameter.FParameter.Set(value);
        /// <summary>
        /// Always true, and the association below does nothing, so no element parameter ever
        /// follows a family parameter; Revit checks that the two are compatible and then links
        /// them.
        /// </summary>
        public bool CanElementParameterBeAssociated(Parameter elementParameter) => true;
        public void AssociateElementParameterToFamilyParameter(Parameter elementParameter, FamilyParameter familyParameter) { }
    }

    public class FamilyParameter : APIObject
    {
        internal readonly Parameter FParameter;
        internal readonly bool FIsInstance;
        internal FamilyParameter(Parameter parameter, bool isInstance) { FParameter = parameter; FIsInstance = isInstance; }
    }

    /// <summary>
    /// The one plain-text format of family templates (.rft) and saved families (.rfa): one "key: value" per line,
    /// lines starting with '#' are comments.
    ///   category: OST_StructuralColumns          the family category (a BuiltInCategory name; default OST_GenericModel)
    ///   parameter: StructuralMaterial Material   a family parameter: name, kind (Length, Number, Integer, YesNo, Text,
    ///                                            Material) and, for a type parameter, the word "type" (else instance)
    ///   sketchplane: Ref. Level                  a named SketchPlane (the XY plane through the origin)
    ///   value: b 0.5                             a parameter's value (numbers invariant, lengths in feet); Material
    ///                                            values are not written
    /// A saved family keeps its category, parameters, values and named sketch planes, not its forms.
    /// </summary>
    internal static class FamilyFile
    {
        private static readonly (string Kind, ForgeTypeId Spec)[] s_kinds =
        {
            ("Length", SpecTypeId.Length), ("Number", SpecTypeId.Number), ("Integer", SpecTypeId.Int.Integer),
            ("YesNo", SpecTypeId.Boolean.YesNo), ("Text", SpecTypeId.String.Text), ("Material", null),
        };

        internal static Document NewFamilyDocument(Application application, string title, BuiltInCategory category)
        {
            var document = new Document(application, true, title);
            document.OwnerFamily = document.AddElement(new Family { Name = title, FFamilyCategory = category });
            return document;
        }

        internal static Document Read(Application application, string path, string title)
        {
            var document = NewFamilyDocument(application, title, BuiltInCategory.OST_GenericModel);
            var manager = document.FamilyManager;
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                int colon = line.IndexOf(':');
                string key = line.Substring(0, colon).Trim(), text = line.Substring(colon + 1).Trim();
                switch (key)
                {
                    case "category":
                        document.OwnerFamily.FFamilyCategory = (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), text);
                        break;
                    case "parameter":
                        var words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        bool isInstance = words.Last() != "type";
                        if (words.Last() == "type" || words.Last() == "instance")
                            words.RemoveAt(words.Count - 1);
                        var spec = s_kinds.First(k => k.Kind == words.Last()).Spec;
                        manager.AddParameter(string.Join(" ", words.Take(words.Count - 1)), GroupTypeId.General, spec, isInstance);
                        break;
                    case "sketchplane":
                        document.AddElement(new SketchPlane { Name = text, FPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero) });
                        break;
                    case "value":
                        var parameter = manager.FParameters.Select(p => p.FParameter)
                            .Where(p => text.StartsWith(p.Definition.Name + " ")).OrderByDescending(p => p.Definition.Name.Length).First();
                        string value = text.Substring(parameter.Definition.Name.Length + 1);
                        if (parameter.StorageType == StorageType.Double)
                            parameter.Set(double.Parse(value, CultureInfo.InvariantCulture));
                        else if (parameter.StorageType == StorageType.Integer)
                            parameter.Set(int.Parse(value, CultureInfo.InvariantCulture));
                        else if (parameter.StorageType == StorageType.String)
                            parameter.Set(value);
                        break;
                }
            }
            return document;
        }

        internal static void Write(Document document, string path)
        {
            var lines = new List<string> { "# Revit stand-in family", "category: " + document.OwnerFamily.FFamilyCategory };
            foreach (var fp in document.FamilyManager.FParameters)
            {
                var kind = s_kinds.FirstOrDefault(k => k.Spec == fp.FParameter.Definition.GetDataType()).Kind ?? "Number";
                lines.Add($"parameter: {fp.FParameter.Definition.Name} {kind}{(fp.FIsInstance ? "" : " type")}");
            }
            lines.AddRange(document.FElements.Values.OfType<SketchPlane>().Where(s => s.Name != "").Select(s => "sketchplane: " + s.Name));
            foreach (var p in document.FamilyManager.FParameters.Select(fp => fp.FParameter).Where(p => p.HasValue && p.StorageType != StorageType.ElementId))
                lines.Add($"value: {p.Definition.Name} {(p.FValue is double d ? d.ToString("R", CultureInfo.InvariantCulture) : p.FValue.ToString())}");
            File.WriteAllLines(path, lines);
        }
    }
}
