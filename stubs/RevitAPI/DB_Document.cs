// Stand-in for Autodesk Revit API (RevitAPI.dll): the document (an element store), transactions and failures, parameter bindings, image export.
using System.Collections;
using System.Drawing.Imaging;
using Autodesk.Revit.ApplicationServices;
namespace Autodesk.Revit.DB
{
    #region Document

    /// <summary>
    /// Holds its elements in memory by id. A project document saved with SaveAs stays in memory under its path
    /// (UIApplication.OpenAndActivateDocument finds it there); a family document is written as a family file
    /// (format: see FamilyFile in DB_Families.cs).
    /// </summary>
    public class Document : IDisposable
    {
        internal SortedDictionary<long, Element> FElements = new SortedDictionary<long, Element>();
        internal long FNextId = 1;
        internal readonly Dictionary<ElementTypeGroup, ElementId> FDefaultTypes = new Dictionary<ElementTypeGroup, ElementId>();
        internal ElementId FDefaultFoundationSlabType = ElementId.InvalidElementId;
        internal readonly List<(ElementId Analytical, ElementId Physical)> FAssociations = new List<(ElementId, ElementId)>();

        internal Document(Application application, bool isFamilyDocument, string title)
        {
            Application = application;
            IsFamilyDocument = isFamilyDocument;
            Title = title;
            Settings = new Settings(this);
            Create = new Autodesk.Revit.Creation.Document(this);
            ParameterBindings = new BindingMap();
            if (isFamilyDocument)
            {
                FamilyCreate = new Autodesk.Revit.Creation.FamilyItemFactory(this);
                FamilyManager = new FamilyManager();
            }
            ActiveView = AddElement(new View { Name = "{3D}" });
        }

        public Application Application { get; }
        public Autodesk.Revit.Creation.Document Create { get; }
        public Autodesk.Revit.Creation.FamilyItemFactory FamilyCreate { get; }
        public FamilyManager FamilyManager { get; }
        public Family OwnerFamily { get; internal set; }
        public bool IsFamilyDocument { get; }
        public bool IsReadOnlyFile { get; internal set; }
        public string PathName { get; internal set; } = "";
        public string Title { get; internal set; }
        public Settings Settings { get; }
        public BindingMap ParameterBindings { get; }
        public ProjectInfo ProjectInformation { get; private set; }
        public ProjectLocation ActiveProjectLocation { get; private set; }
        public View ActiveView { get; internal set; }

        /// <summary>A new project: a material, default wall, floor, foundation slab and wall foundation types, a floor plan view type.</summary>
        internal static Document NewProject(Application application, string title)
        {
            var doc = new Document(application, false, title);
            doc.ProjectInformation = doc.AddElement(new ProjectInfo { Name = "Project Information" });
            doc.ActiveProjectLocation = doc.AddElement(new ProjectLocation { Name = "Internal" });
            var material = doc.AddElement(new Material { Name = "Default", MaterialClass = "Generic", MaterialCategory = "Generic" });
            HostObjAttributes Type(HostObjAttributes type, string name, double width)
            {
                type.Name = name;
                type.FStructure = CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, width, material.Id);
                return doc.AddElement(type);
            }
            doc.FDefaultTypes[ElementTypeGroup.WallType] = Type(new WallType(), "Generic - 200mm", 0.2 / 0.3048).Id;
            doc.FDefaultTypes[ElementTypeGroup.FloorType] = Type(new FloorType(), "Generic 300mm", 0.3 / 0.3048).Id;
            doc.FDefaultTypes[ElementTypeGroup.WallFoundationType] = Type(new WallFoundationType(), "Bearing Footing - 900 x 300", 0.9 / 0.3048).Id;
            doc.FDefaultFoundationSlabType = Type(new FloorType { IsFoundationSlab = true }, "Foundation Slab 300mm", 0.3 / 0.3048).Id;
            doc.AddElement(new ViewFamilyType { Name = "Floor Plan", ViewFamily = ViewFamily.FloorPlan });
            return doc;
        }

        internal T AddElement<T>(T element) where T : Element
        {
            element.Id = new ElementId(FNextId++);
            element.UniqueId = $"{Guid.NewGuid()}-{element.Id.Value:x8}";
            element.Document = this;
            element.IsValidObject = true;
            FElements[element.Id.Value] = element;
            return element;
        }

        public Element GetElement(ElementId id) => id != null && FElements.TryGetValue(id.Value, out var element) ? element : null;

        public Units GetUnits() => new Units();

        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId)
            => FDefaultTypes.TryGetValue(defaultTypeId, out var id) ? id : ElementId.InvalidElementId;

        /// <summary>Deletes the elements and what they host; returns all deleted ids.</summary>
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            var pending = new Queue<ElementId>(elementIds);
            while (pending.Count > 0)
            {
                var id = pending.Dequeue();
                if (!FElements.TryGetValue(id.Value, out var element))
                    continue;
                FElements.Remove(id.Value);
                element.IsValidObject = false;
                deleted.Add(id);
                foreach (var dependent in element.GetDependentElements(null))
                    pending.Enqueue(dependent);
            }
            return deleted;
        }

        /// <summary>
        /// Does nothing in this stub, whereas Revit's Regenerate updates the model's geometry and
        /// derived parameter values after edits.
        /// </summary>
        public void Regenerate() { }

        public void Save() => SaveAs(PathName, new SaveAsOptions { OverwriteExistingFile = true });

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            PathName = Path.GetFullPath(filepath);
            Title = Path.GetFileNameWithoutExtension(filepath);
            if (IsFamilyDocument)
                FamilyFile.Write(this, PathName);
            else
                File.WriteAllText(PathName, "# Revit stand-in project document, kept in memory: " + Title + Environment.NewLine);
            Application.FDocuments[PathName] = this;
        }

        public bool Close(bool saveModified)
        {
            if (saveModified && PathName != "")
                Save();
            return true;
        }

        public void Dispose() { }

        #region Families

        public bool LoadFamily(string filename, out Family family)
        {
            string name = Path.GetFileNameWithoutExtension(filename);
            family = null;
            if (new FilteredElementCollector(this).OfClass(typeof(Family)).Any(f => f.Name == name))
                return false;
            var familyDocument = FamilyFile.Read(Application, filename, name);
            familyDocument.PathName = Path.GetFullPath(filename);
            family = familyDocument.LoadFamily(this);
            return true;
        }

        /// <summary>Called on a family document: brings the family into the target as a Family with one FamilySymbol.</summary>
        public Family LoadFamily(Document targetDocument)
        {
            var family = targetDocument.AddElement(new Family
            {
                Name = Title,
                FFamilyCategory = OwnerFamily.FFamilyCategory,
                FPathName = PathName,
            });
            foreach (var fp in FamilyManager.FParameters.Where(p => p.FIsInstance))
                family.FInstanceParams.Add(fp.FParameter.Copy());
            var symbol = new FamilySymbol { Name = Title, Family = family, FCategory = family.FFamilyCategory };
            symbol.FParams.AddRange(FamilyManager.FParameters.Where(p => !p.FIsInstance).Select(p => p.FParameter.Copy()));
            targetDocument.AddElement(symbol);
            return family;
        }

        /// <summary>A family document of the loaded family: its name, category and file path.</summary>
        public Document EditFamily(Family loadedFamily)
        {
            var familyDocument = FamilyFile.NewFamilyDocument(Application, loadedFamily.Name, loadedFamily.FFamilyCategory);
            familyDocument.PathName = loadedFamily.FPathName;
            return familyDocument;
        }

        #endregion

        /// <summary>No rendering: writes a plain white PNG at FilePath (".png" is appended when the path lacks it).</summary>
        public void ExportImage(ImageExportOptions options)
        {
            string path = options.FilePath;
            if (!path.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                path += ".png";
            int width = options.PixelSize > 0 ? options.PixelSize : 512;
            using (var bitmap = new System.Drawing.Bitmap(width, width * 3 / 4))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                    graphics.Clear(System.Drawing.Color.White);
                bitmap.Save(path, ImageFormat.Png);
            }
        }

        #region Undo

        internal SortedDictionary<long, Element> Snapshot() => new SortedDictionary<long, Element>(FElements);

        internal void Restore(SortedDictionary<long, Element> snapshot)
        {
            foreach (var element in FElements.Values)
                element.IsValidObject = false;
            FElements = new SortedDictionary<long, Element>(snapshot);
            foreach (var element in FElements.Values)
                element.IsValidObject = true;
        }

        #endregion
    }

    public class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }
    }

    public class ProjectInfo : Element
    {
        public string Address { get; set; } = "";
        public string Author { get; set; } = "";
        public string BuildingName { get; set; } = "";
        public string ClientName { get; set; } = "";
        public string IssueDate { get; set; } = "";
        public string Number { get; set; } = "";
        public string OrganizationDescription { get; set; } = "";
        public string OrganizationName { get; set; } = "";
        public string Status { get; set; } = "";
    }

    public class ProjectLocation : Element
    {
        /// <summary>The project sits at the survey origin: no offset, no rotation.</summary>
        public ProjectPosition GetProjectPosition(XYZ point) => new ProjectPosition();
    }

    public class ProjectPosition : APIObject
    {
        public double Angle { get; set; }
        public double EastWest { get; set; }
        public double Elevation { get; set; }
        public double NorthSouth { get; set; }
    }

    public enum ElementTypeGroup
    {
        WallType,
        FloorType,
        WallFoundationType,
    }

    #endregion

    #region Image export

    public class ImageExportOptions
    {
        public ExportRange ExportRange { get; set; }
        public string FilePath { get; set; }
        public FitDirectionType FitDirection { get; set; }
        public ImageFileType HLRandWFViewsFileType { get; set; }
        public ImageResolution ImageResolution { get; set; }
        public int PixelSize { get; set; }
        public ImageFileType ShadowViewsFileType { get; set; }
        public ZoomFitType ZoomType { get; set; }
    }

    public enum ExportRange
    {
        CurrentView,
    }

    public enum FitDirectionType
    {
        Horizontal,
    }

    public enum ImageFileType
    {
        PNG,
    }

    public enum ImageResolution
    {
        DPI_600,
    }

    public enum ZoomFitType
    {
        FitToPage,
    }

    #endregion

    #region Transactions and failures

    public enum TransactionStatus
    {
        Uninitialized = 0,
        Started = 1,
        RolledBack = 2,
        Committed = 3,
    }

    public enum FailureProcessingResult
    {
        Continue = 0,
        ProceedWithCommit = 1,
        ProceedWithRollBack = 2,
    }

    public enum FailureSeverity
    {
        None = 0,
        Warning = 1,
        Error = 2,
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureHandlingOptions
    {
        internal IFailuresPreprocessor FPreprocessor;

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            FPreprocessor = preprocessor;
            return this;
        }

        /// <summary>
        /// Ignores its argument and stores nothing, whereas Revit records whether failures are
        /// cleared after a rollback.
        /// </summary>
        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback) => this;
    }

    /// <summary>The stand-in checks no model rules, so a transaction raises no failure messages.</summary>
    public class FailuresAccessor
    {
        public IList<FailureMessageAccessor> GetFailureMessages() => new List<FailureMessageAccessor>();
        public void DeleteWarning(FailureMessageAccessor failure) { }
        public FailureSeverity GetSeverity() => FailureSeverity.None;
    }

    public class FailureMessageAccessor
    {
        public string GetDescriptionText() => "";
        public string GetDefaultResolutionCaption() => "";
        public FailureSeverity GetSeverity() => FailureSeverity.Warning;
        public ICollection<ElementId> GetFailingElementIds() => new List<ElementId>();
        public FailureDefinitionId GetFailureDefinitionId() => new FailureDefinitionId();
    }

    /// <summary>
    /// Start takes a snapshot of the document's element list; RollBack of a started transaction puts it back (element
    /// edits are not undone). Transactions may nest.
    /// </summary>
    public class Transaction : UndoScope
    {
        private FailureHandlingOptions FOptions = new FailureHandlingOptions();

        public Transaction(Document document) : base(document) { }
        public Transaction(Document document, string name) : base(document) { }

        /// <summary>
        /// The name is ignored here, as it is in the two-argument constructor; Revit uses it as the
        /// transaction's undo name.
        /// </summary>
        public TransactionStatus Start(string name) => Start();

        public TransactionStatus Commit() => Commit(FOptions);

        /// <summary>Calls the failures preprocessor; ProceedWithRollBack undoes the transaction.</summary>
        public TransactionStatus Commit(FailureHandlingOptions options)
        {
            // Commits whatever the status, even for a transaction that was never started. Revit
            // throws when Commit is called on a transaction that has not been started.
            if (options.FPreprocessor?.PreprocessFailures(new FailuresAccessor()) == FailureProcessingResult.ProceedWithRollBack)
                return RollBack();
            return FStatus = TransactionStatus.Committed;
        }

        public TransactionStatus GetStatus() => FStatus;
        public FailureHandlingOptions GetFailureHandlingOptions() => FOptions;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => FOptions = options;
    }

    /// <summary>
    /// What transactions, sub-transactions and groups share: Start takes a snapshot of the document's element list;
    /// RollBack of a started scope puts it back (element edits are not undone). Scopes may nest.
    /// </summary>
    public abstract class UndoScope : IDisposable
    {
        private readonly Document FDocument;
        private SortedDictionary<long, Element> FSnapshot;
        protected TransactionStatus FStatus = TransactionStatus.Uninitialized;

        protected UndoScope(Document document) { FDocument = document; }

        public TransactionStatus Start()
        {
            FSnapshot = FDocument.Snapshot();
            return FStatus = TransactionStatus.Started;
        }

        public TransactionStatus RollBack()
        {
            if (FStatus != TransactionStatus.Started)
                return FStatus;
            FDocument.Restore(FSnapshot);
            return FStatus = TransactionStatus.RolledBack;
        }

        public bool HasStarted() => FStatus != TransactionStatus.Uninitialized;
        public bool HasEnded() => FStatus == TransactionStatus.Committed || FStatus == TransactionStatus.RolledBack;

        public void Dispose()
        {
            if (FStatus == TransactionStatus.Started)
                RollBack();
        }
    }

    public class SubTransaction : UndoScope
    {
        public SubTransaction(Document document) : base(document) { }
        /// <summary>
        /// Sets Committed without checking that Start was called, unlike Revit, which throws.
        /// </summary>
        public TransactionStatus Commit() => FStatus = TransactionStatus.Committed;
    }

    public class TransactionGroup : UndoScope
    {
        public TransactionGroup(Document document, string name) : base(document) { }
        public TransactionStatus Assimilate() => FStatus = TransactionStatus.Committed;
    }

    /// <summary>
    /// Only tracks IsActive: no sketch is opened, the document and name are ignored, and Commit
    /// ignores the failures preprocessor. Revit enters sketch-edit mode for the element's sketch.
    /// </summary>
    public class SketchEditScope : IDisposable
    {
        public SketchEditScope(Document document, string transactionName) { }
        public bool IsActive { get; private set; }
        public void Start(ElementId sketchId) => IsActive = true;
        public void Commit(IFailuresPreprocessor failuresPreprocessor) => IsActive = false;
        public void Cancel() => IsActive = false;
        public void Dispose() => IsActive = false;
    }

    #endregion

    #region Parameter bindings and shared parameter files

    public class Binding : APIObject
    {
    }

    public class ElementBinding : Binding
    {
        internal CategorySet FCategories = new CategorySet();
    }

    public class InstanceBinding : ElementBinding
    {
    }

    /// <summary>Definitions bound to categories: elements of those categories get the parameter (Element.get_Parameter(Guid), LookupParameter).</summary>
    public class BindingMap : APIObject
    {
        internal readonly Dictionary<Definition, Binding> FBindings = new Dictionary<Definition, Binding>();

        public bool Contains(Definition key) => FBindings.Keys.Any(d => d == key || (key.FGuid != Guid.Empty && d.FGuid == key.FGuid));

        /// <summary>
        /// The group id is ignored, where Revit places the bound parameter in that group.
        /// </summary>
        public bool Insert(Definition key, Binding item, ForgeTypeId groupTypeId)
        {
            if (Contains(key))
                return false;
            FBindings[key] = item;
            return true;
        }
    }

    public class DefinitionFile : APIObject
    {
        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }

    public class DefinitionGroups : APIObject, IEnumerable<DefinitionGroup>
    {
        internal readonly List<DefinitionGroup> FItems = new List<DefinitionGroup>();
        public DefinitionGroup this[string name] => FItems.FirstOrDefault(g => g.Name == name);
        public IEnumerator<DefinitionGroup> GetEnumerator() => FItems.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DefinitionGroup : APIObject
    {
        internal DefinitionGroup(string name) { Name = name; }
        public string Name { get; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public class Definitions : APIObject, IEnumerable<Definition>
    {
        internal readonly List<Definition> FItems = new List<Definition>();
        public IEnumerator<Definition> GetEnumerator() => FItems.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    #endregion
}
