/*
 * Gathers structural elements, supports and loads from the active Revit document, wraps them as
 * export records, checks sections and materials with the user, and writes everything as a
 * sectioned binary stream. Export drives the run: GetElements fills per-category element arrays,
 * GetStaticalModels turns them into StaticalModels and load wrappers, StorePoints fills the shared
 * Points list, and GetSectionData and the material check may stop it. SaveToFile then writes to
 * FileName, or to a temporary file passed to AxisVMModelBuilder for import. Setup, run by both
 * constructors, must come before Export because it prepares levels, Points, the selection and the
 * workflow helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using RevitApiDLL;
using RevitApiDLL.SectionAnalysis;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.SectionDataBase;
using RevitApiDLL.SectionMapping.Interfaces;
using REX.ContentGenerator.Converters;
using DialogResult = System.Windows.Forms.DialogResult;
using Exception = System.Exception;
using File = System.IO.File;

// ReSharper disable LocalizableElement

namespace RevitApiDLL
{
    /// <summary>
    /// One instance carries the state of an export run. The element arrays filled by the Get*
    /// methods are read by GetStaticalModels, and the lists that method fills are what SaveToFile
    /// serializes, so the methods only work in the order Export calls them.
    /// </summary>
    public class ExportToAxis
    {
        /// <summary>
        /// Called once per run from GetSectionData after every linear element has been analysed; a
        /// false result from its mapping call is treated as the user cancelling and ends the
        /// export.
        /// </summary>
        private readonly ISectionMappingService _sectionMappingService;

        /// <summary>
        /// Each value is written as an Int32 tag before its block in SaveToFile. The members take
        /// the implicit values 0 to 5 in declaration order, so inserting or reordering members
        /// changes the tags written to the file.
        /// </summary>
        private enum EFileSection
        {
            efsHeader,
            efsPoints,
            efsLevels,
            efsStructuralModels,
            efsSupports,
            efsLoads,
        }

        /// <summary>
        /// Only efsRevit (0) is written by this class; the value goes into the header right after
        /// the version record.
        /// </summary>
        private enum EFileSource
        {
            efsRevit,
            efsTekla,
        }

        /// <summary>
        /// Written into the header directly after the efsHeader tag, ahead of VersionInfo.
        /// </summary>
        private const int c_FileVersion = 15;

        /// <summary>
        /// Set in Setup; GetApplication and every SectionAnalysisService created in GetSectionData
        /// read it.
        /// </summary>
        private ExternalCommandData _commandData;
        public UIDocument ActiveDocument;
        public Command     CommandInterFace;

        public List<Autodesk.Revit.DB.BuiltInCategory> Exportables;
        /// <summary>
        /// Set by Export from the caller's array and walked by GetElements; any category that has
        /// no case in that switch makes GetElements throw.
        /// </summary>
        private Autodesk.Revit.DB.BuiltInCategory[]     _exportCategories;
        /// <summary>
        /// Passed to every WriteToStream and WriteData call in SaveToFile, so all records in one
        /// file are written against the same 17.3 version record.
        /// </summary>
        public  VersionRec                              VersionInfo = new VersionRec { MajorVersion = 17, MinorVersion = 3 };

        /// <summary>
        /// Collects one message per requested category that produced no elements and per element
        /// whose export record has no usable model; AddError appends to the same list.
        /// </summary>
        private readonly ArrayList _errors = new ArrayList();

        private Logger Log = Logger.GetChannel("ExportToAxis", eLogLevel.Debug);

        /// <summary>
        /// Tolerance given to the Vector3List built in Setup, which is why both constructors assign
        /// it before calling Setup.
        /// </summary>
        public double          Epsilon;
        public ExportResult    ExportStatus;
        /// <summary>
        /// The initializer value does not survive construction: Setup resets it to an empty string,
        /// and only the file-saving constructor or the temporary-file path in Export assigns a real
        /// name.
        /// </summary>
        public string          FileName { get; private set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AxisVM", "test.rae");
        /// <summary>
        /// True only after the constructor that takes a filename; Export uses it to choose between
        /// writing FileName and the AxisVMModelBuilder route.
        /// </summary>
        public bool            FileSaving { get; private set; }
        public MyMainForm Form;
        public bool ExportSupportsToo = true;
        public bool ExportLoadsToo = true;
        /// <summary>
        /// Each element field stays null until its Get* method runs for a requested category, and
        /// GetStaticalModels skips null fields, so categories left out of the request produce no
        /// records.
        /// </summary>
        private IEnumerable<Element> _walls;
        private IEnumerable<Element> _floors;
        private IEnumerable<Element> _roofs;
        private IEnumerable<Element> _ramps;
        private IEnumerable<Element> _columns;
        private IEnumerable<Element> _beams;
        private IEnumerable<Element> _trusses;
        private IEnumerable<Element> _nodalSupports;
        /// <summary>
        /// Filled from the footings connected to collected walls, so it stays null when walls were
        /// not requested.
        /// </summary>
        private IEnumerable<ContFootingWrapper> _linearSupports;
        private IEnumerable<Element> _surfaceSupports;
        private IEnumerable<Element> _loads;
        /// <summary>
        /// Unlike the other element fields, _loadCases and _loadCombinations hold the collectors
        /// themselves, so GetStaticalModels enumerates them once for Count and again for the loop.
        /// </summary>
        private IEnumerable<Element> _loadCases;
        private IEnumerable<Element> _loadCombinations;
        /// <summary>
        /// Created anew in GetStaticalModels; holds the records that passed AddElement, in category
        /// order walls, floors, roofs, ramps, columns, beams, trusses, then supports.
        /// </summary>
        public List<ExportData> StaticalModels;

        /// <summary>
        /// The Revit selection at construction time, extended in Setup with physical elements
        /// linked to selected analytical elements and with group members.
        /// </summary>
        private ICollection<ElementId> _selection;
        /// <summary>
        /// True only when the form asks for selected elements and the selection is non-empty;
        /// AddElement then drops every record whose element id is not in _selection.
        /// </summary>
        private bool _hasSelection;

        /// <summary>
        /// Can be switched to false inside SaveToFile when the workflow parameters cannot be
        /// injected; its final value is the one written to the header.
        /// </summary>
        public  bool          WorkFlowCompatible;
        private WorkFlow      _workFlow;
        /// <summary>
        /// Read from the document in Setup and written as the efsLevels block.
        /// </summary>
        private List<Level>   _levels;
        
        /// <summary>
        /// These three lists are created in Export only when ExportLoadsToo is set. SaveToFile
        /// writes a count of 0 for any list that is still null.
        /// </summary>
        public  List<LoadAction>        LoadWrappers;
        public  List<LoadCase>          LoadCaseWrappers;
        /// <summary>
        /// Filled with the subcategories of the load case category by GetLoadCaseCategories.
        /// </summary>
        public  List<Category>          LoadCaseCategories = new List<Category>();
        public  List<LoadCombination>   LoadCombWrappers;
        /// <summary>
        /// Shared point list created in Setup with Epsilon; each ElementData adds its points in
        /// StorePoints, and the list is written as the efsPoints block.
        /// </summary>
        public  Vector3List             Points;
        public  RVTFamilyConverter      RexSectionConverter;
        /// <summary>
        /// Created in Setup; saved when the material dialog returns OK, and again after a
        /// successful file save if Changed is set.
        /// </summary>
        public  MaterialRecognitionData MaterialRecognitionUserPrefs;
        public bool          UseRevitAnalyticalLines;
        /// <summary>
        /// Filled by GetProjectData at the start of file writing, then written at the end of the
        /// header block.
        /// </summary>
        internal ProjectInfo ProjectData;
        /// <summary>
        /// Checked at the end of GetStaticalModels; when set, a single LoadError message is added
        /// to the error list.
        /// </summary>
        public bool          LoadError;
        /// <summary>
        /// One database shared by the SectionAnalysisService created for each linear element in
        /// GetSectionData.
        /// </summary>
        public RevitApiDLL.SectionAnalysis.Models.SectionDataBase.SectionDataBase SectionDb = new RevitApiDLL.SectionAnalysis.Models.SectionDataBase.SectionDataBase();

        /// <summary>
        /// Both paths point into the AxisVM folder under the user's application data, the same
        /// folder Setup creates when missing.
        /// </summary>
        public static string SectionRecognitionDbFile  = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AxisVM", "SectRecognition.json");
        public static string MaterialRecognitionDbFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AxisVM", "MaterialRecognition.json");

        /// <summary>
        /// Builds an exporter for the AxisVMModelBuilder route: FileSaving is left false by Setup,
        /// so Export hands the data to the builder instead of writing FileName.
        /// </summary>
        public ExportToAxis(ISectionMappingService sectionMappingService, ExternalCommandData command, Command revitCommandIntf, UIDocument document, double epsilon, bool useRevitLines, MyMainForm form, 
            bool workFlowCompatible)
        {
            _sectionMappingService = sectionMappingService;
            Form              = form;
            // Epsilon must be assigned before Setup, because Setup creates Points with it.
            Epsilon           = epsilon;
            UseRevitAnalyticalLines = useRevitLines;
            WorkFlowCompatible = workFlowCompatible;
            Setup(command, revitCommandIntf, document);
        }

        /// <summary>
        /// Builds an exporter that writes the stream to filename.
        /// </summary>
        public ExportToAxis(ISectionMappingService sectionMappingService, ExternalCommandData command, Command revitCommandIntf, UIDocument document, string filename, double epsilon, bool useRevitLines, MyMainForm form, bool workFlowCompatible)
        {
            _sectionMappingService = sectionMappingService;
            Form              = form;
            Epsilon           = epsilon;
            UseRevitAnalyticalLines = useRevitLines;
            Setup(command, revitCommandIntf, document);
            // FileSaving and FileName are set after Setup, because Setup resets them to false and
            // an empty string.
            FileSaving = true;
            WorkFlowCompatible = workFlowCompatible;
            FileName          = filename;
        }
        
        /// <summary>
        /// Gives each element of the workflow categories an id in the shared parameter found by the
        /// GUID below. Only writable shared parameters that are empty get a new random GUID string,
        /// so ids written by earlier runs stay unchanged. The transaction is committed, and the
        /// document saved, only when at least one value was set; otherwise it is rolled back. Any
        /// exception rolls the transaction back and is swallowed, so the caller cannot tell a
        /// failed injection from a run with nothing to inject.
        /// </summary>
        private void InjectWorkFlowIDs()
        {
            FilteredElementCollector elements;
            Guid injectedGuid = new Guid("f40c8803-b270-4587-8fea-8a3388d2315f");
            bool changed = false;
            Transaction t = new Transaction(ActiveDocument.Document);
            
            // The element set comes from the categories the workflow helper lists, not from the
            // categories chosen for export.
            elements = Utils.GetStructuralElements(ActiveDocument.Document, _workFlow.WorkFlowCategories.ToArray());

            try
            {
                using (t)
                {
                    t.Start("Injecting workflow parameters");
                    foreach (var element in elements)
                    {
                        Parameter param = element.get_Parameter(injectedGuid);
                        if (param != null && !param.IsReadOnly && param.IsShared)
                        {
                            string strOld = param.AsString();
                            if (string.IsNullOrEmpty(strOld))
                            {
                                // The |= form evaluates param.Set for every element, and changed
                                // ends up true if any single Set reported success.
                                changed |= param.Set(Guid.NewGuid().ToString());
                            }
                        }
                    }

                    if (changed)
                    {
                        t.Commit();
                        // Saves the document of the application's active UI document, reached
                        // through GetApplication, after the commit.
                        GetApplication().ActiveUIDocument.Document.Save();
                    }
                    else
                        t.RollBack();
                }
            }
            catch
            {
                t.RollBack();
            }
        }

        public void AddError(string s)
        {
            _errors.Add(s);
        }

        public UIApplication GetApplication()
        {
            return _commandData.Application;
        }

        /// <summary>
        /// Fills ProjectData with a length scale, the project information texts and a preview image
        /// path. The scale is the number of millimetres in one display length unit: 1 for mm, 10
        /// for cm, 100 for dm, 1000 for m and 304.8 for feet. Any other unit, such as inches, falls
        /// back to 1. For example, a document shown in feet gets LengthScale 304.8.
        /// </summary>
        private void GetProjectData()
        {
            Autodesk.Revit.DB.ProjectInfo projInfo = ActiveDocument.Document.ProjectInformation;
            Units       docUnits = ActiveDocument.Document.GetUnits();
            FormatOptions formatOptions = docUnits.GetFormatOptions(SpecTypeId.Length);

            if (formatOptions.GetUnitTypeId().Equals(UnitTypeId.Millimeters))
                ProjectData.LengthScale = 1.0d;
            else if (formatOptions.GetUnitTypeId().Equals(UnitTypeId.Centimeters))
                ProjectData.LengthScale = 10.0d;
            else if (formatOptions.GetUnitTypeId().Equals(UnitTypeId.Decimeters))
                ProjectData.LengthScale = 100.0d;
            else if (formatOptions.GetUnitTypeId().Equals(UnitTypeId.Meters))
                ProjectData.LengthScale = 1000.0d;
            else if (formatOptions.GetUnitTypeId().Equals(UnitTypeId.Feet))
                ProjectData.LengthScale = 304.8d;
            else
                ProjectData.LengthScale = 1.0d;

            // All nine reads share one try block, so when Revit throws InvalidOperationException
            // for one property, the properties after it are not copied. The null checks leave
            // earlier ProjectData values in place for missing texts.
            try
            {
                if (projInfo.Address != null)
                    ProjectData.Address = projInfo.Address;
                if (projInfo.Author != null)
                    ProjectData.Author = projInfo.Author;
                if (projInfo.BuildingName != null)
                    ProjectData.BuildingName = projInfo.BuildingName;
                if (projInfo.ClientName != null)
                    ProjectData.ClientName = projInfo.ClientName;
                if (projInfo.IssueDate != null)
                    ProjectData.IssueDate = projInfo.IssueDate;
                if (projInfo.OrganizationDescription != null)
                    ProjectData.OrganizationDescription = projInfo.OrganizationDescription;
                if (projInfo.OrganizationName != null)
                    ProjectData.OrganizationName = projInfo.OrganizationName;
                if (projInfo.Status != null)
                    ProjectData.Status = projInfo.Status;
                if (projInfo.Number != null)
                    ProjectData.Number = projInfo.Number;
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                // ignore value, if its an invalid one
            }

            // CreateDirectory does nothing when the folder already exists, so reruns reuse the
            // same temporary folder.
            string tempFolder = Path.Combine(Path.GetTempPath(), @"Revit_AxisVM_Export");
            Directory.CreateDirectory(tempFolder);

            // A random name without extension is passed by ref; ExportToImage replaces it with the
            // .png path it actually wrote, and the path is cleared when the export does not report
            // success.
            ProjectData.PreviewPath = Path.Combine(tempFolder, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            if (ExportToImage(ActiveDocument.Document, ref ProjectData.PreviewPath) != Result.Succeeded)
                ProjectData.PreviewPath = "";
        }

        /// <summary>
        /// Exports the current view as a PNG 640 pixels wide, fitted horizontally, into fileName
        /// with its extension changed to png. The export runs inside a transaction that is rolled
        /// back, so nothing is committed to the document, and the method returns Succeeded whenever
        /// ExportImage does not throw.
        /// </summary>
        private static Result ExportToImage(Document doc, ref string fileName)
        {
            using(Transaction t = new Transaction(doc) )
            {
                t.Start("Export Image");
                fileName = Path.ChangeExtension(fileName, "png");
                ImageExportOptions exp = new ImageExportOptions
                                             {
                                                 ZoomType = ZoomFitType.FitToPage,
                                                 PixelSize = 640,
                                                 ImageResolution = ImageResolution.DPI_600,
                                                 FitDirection = FitDirectionType.Horizontal,
                                                 ExportRange = ExportRange.CurrentView,
                                                 HLRandWFViewsFileType = ImageFileType.PNG,
                                                 FilePath = fileName,
                                                 ShadowViewsFileType = ImageFileType.PNG
                                             };
                doc.ExportImage(exp);
                t.RollBack();
                return Result.Succeeded;
            }
        }

        /// <summary>
        /// Shared setup for both constructors. It resets FileSaving and FileName, reads the levels,
        /// creates Points from Epsilon, makes sure the AxisVM application-data folder exists, and
        /// fills the exportable category list. It then expands the captured selection and creates
        /// the material preferences and the workflow helper.
        /// </summary>
        private void Setup(ExternalCommandData command, Command revitCommandIntf, UIDocument document)
        {
            _commandData      = command;
            CommandInterFace  = revitCommandIntf;
            ActiveDocument    = document;
            FileSaving        = false;
            FileName          = "";
            _levels            = ActiveDocument.Document.AxisVM_GetLevels();
            Points            = new Vector3List(Epsilon);
            string folder     = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"AxisVM");
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            FillExportables();
            _selection         = ActiveDocument.Selection.GetElementIds();
            AnalyticalToPhysicalAssociationManager analyticalToPhysicalAssociationManager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(ActiveDocument.Document);
            // When an association manager exists, each selected analytical element is replaced by
            // the physical elements associated with it, so the selection filter in AddElement
            // matches the physical elements that are exported.
            if (analyticalToPhysicalAssociationManager != null)
            {
                IEnumerable<AnalyticalElement> analyticalElements = _selection
                    .Select(a => ActiveDocument.Document.GetElement(a)).OfType<AnalyticalElement>();
                // The query over _selection is turned into an array first because the loop body
                // adds to and removes from _selection; enumerating the lazy query while the
                // collection changes would fail.
                foreach (AnalyticalElement analyticalElement in analyticalElements.ToArray())
                {
                    foreach (ElementId linked in analyticalToPhysicalAssociationManager.GetAssociatedElementIds(analyticalElement.Id))
                        _selection.Add(linked);
                    _selection.Remove(analyticalElement.Id);
                }
            }
            // Members of selected groups are added while the group id itself stays in the
            // selection. The groups are taken once from a snapshot, so groups nested inside a
            // selected group are added as ids but their own members are not.
            IEnumerable<Group> groups = _selection.Select(a => ActiveDocument.Document.GetElement(a)).OfType<Group>();
            foreach (Group group in groups.ToArray())
            foreach (ElementId containedElement in group.GetMemberIds())
                _selection.Add(containedElement);

            MaterialRecognitionUserPrefs = new MaterialRecognitionData();
            _workFlow         = new WorkFlow(this, null);
        }

        /// <summary>
        /// The commented indices mark the first eight entries; the load and load case categories
        /// follow them.
        /// </summary>
        private void FillExportables()
        {
            Exportables = new List<Autodesk.Revit.DB.BuiltInCategory> {
                                                 BuiltInCategory.OST_Walls, // 0
                                                 BuiltInCategory.OST_Roofs, // 1
                                                 BuiltInCategory.OST_Floors, // 2
                                                 BuiltInCategory.OST_Ramps, // 3
                                                 BuiltInCategory.OST_StructuralColumns, // 4
                                                 BuiltInCategory.OST_StructuralFraming, // 5
                                                 BuiltInCategory.OST_StructuralTruss, // 6
                                                 BuiltInCategory.OST_Loads, // 7
                    BuiltInCategory.OST_PointLoads,
                    BuiltInCategory.OST_LineLoads,
                    BuiltInCategory.OST_AreaLoads,
                    BuiltInCategory.OST_LoadCases,
                    BuiltInCategory.OST_LoadCasesAccidental,
                    BuiltInCategory.OST_LoadCasesDead,
                    BuiltInCategory.OST_LoadCasesLive,
                    BuiltInCategory.OST_LoadCasesRoofLive,
                    BuiltInCategory.OST_LoadCasesSeismic,
                    BuiltInCategory.OST_LoadCasesSnow,
                    BuiltInCategory.OST_LoadCasesTemperature,
                    BuiltInCategory.OST_LoadCasesWind
                                             };
        }

        /// <summary>
        /// Appends every subcategory of the load case category to the given list without clearing
        /// it, so repeated calls on the same list add the subcategories again.
        /// </summary>
        private void GetLoadCaseCategories(ref List<Category> loadCaseCategories)
        {
            Categories categories = ActiveDocument.Document.Settings.Categories;
            Category lCaseCat = categories[BuiltInCategory.OST_LoadCases];
            CategoryNameMap subCats = lCaseCat.SubCategories;
            IEnumerator r = subCats.GetEnumerator();
            r.Reset();
            while (r.MoveNext())
            {
                Category c = r.Current as Category;
                if (c != null)
                {
                    loadCaseCategories.Add(c);
                }
            }
        }

        /// <summary>
        /// Linear search of LoadCaseWrappers for the wrapper whose Revit load case has this id. It
        /// returns the wrapper's position in the list and sets lc on a match; it returns -1 and
        /// leaves lc unchanged otherwise. The position counts every wrapper, including those whose
        /// element is not a Revit LoadCase. LoadCaseWrappers must not be null.
        /// </summary>
        public int IndexOfLoadCase(ElementId id, ref LoadCase lc)
        {
            int idx = 0;
            foreach (LoadCase l in LoadCaseWrappers)
            {
                Autodesk.Revit.DB.Structure.LoadCase revitLoadCase = l.FElem as Autodesk.Revit.DB.Structure.LoadCase;
                if (revitLoadCase != null && revitLoadCase.Id == id)
                {
                    lc = l;
                    return idx;
                }
                idx++;
            }
            return -1;
        }

        /// <summary>
        /// Same search keyed by name: comparison is exact and case-sensitive, and with duplicate
        /// names the first wrapper in the list wins.
        /// </summary>
        public int IndexOfLoadCaseName(string name, ref LoadCase lc)
        {
            int idx = 0;
            foreach (LoadCase l in LoadCaseWrappers)
            {
                Autodesk.Revit.DB.Structure.LoadCase revitLoadCase = l.FElem as Autodesk.Revit.DB.Structure.LoadCase;
                if (revitLoadCase != null && revitLoadCase.Name == name)
                {
                    lc = l;
                    return idx;
                }
                idx++;
            }
            return -1;
        }

        /// <summary>
        /// Each of these collectors copies the structural elements of one category into an array
        /// and reports whether any were found; an empty result makes GetElements add that
        /// category's message.
        /// </summary>
        private bool GetWalls()
        {
            FilteredElementCollector collector = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_Walls);
            _walls                              = collector.ToArray();
            return (_walls != null) && _walls.Any();
        }

        private bool GetFloors()
        {
            FilteredElementCollector collector = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_Floors);
            _floors                            = collector.ToArray();
            return (_floors != null) && _floors.Any();
        }

        /// <summary>
        /// Merges structural foundation elements into _floors. With no foundations it only makes
        /// sure floors are loaded and returns whether there are any. Otherwise floors are loaded
        /// first if needed and the foundations are appended after them, and the result is true. For
        /// example, 3 floors and 2 foundations give a five-element _floors, in that order. _floors
        /// then holds a lazy Concat that is evaluated on each enumeration.
        /// </summary>
        private bool GetStructFloors()
        {
            FilteredElementCollector collector  = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_StructuralFoundation);
            IEnumerable<Element>     structFloors = collector.ToArray();
            if (!structFloors.Any())
            {
                if (_floors == null)
                    GetFloors();
                return (_floors != null) && _floors.Any();
            }

            if (_floors != null)
            {
                IEnumerable<Element> tmp = _floors.Concat(structFloors);
                _floors = tmp;
            }
            else
            {
                if (_floors == null)
                    GetFloors();
                if (_floors != null)
                {
                    IEnumerable<Element> tmp = _floors.Concat(structFloors);
                    _floors = tmp;
                }
                else
                    _floors = structFloors;
            }

            return true;
        }

        private bool GetRoofs() {
            FilteredElementCollector collector = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_Roofs);
            _roofs                              = collector.ToArray();
            return (_roofs != null) && _roofs.Any();
        }

        private bool GetRamps()
        {
            FilteredElementCollector collector = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_Ramps);
            _ramps                             = collector.ToArray();
            return (_ramps != null) && _ramps.Any();
        }

        private bool GetColumns()
        {
            FilteredElementCollector collector = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_StructuralColumns);
            _columns                           = collector.ToArray();
            return (_columns != null) && _columns.Any();
        }

        private bool GetBeams()
        {
            FilteredElementCollector collector = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_StructuralFraming);
            _beams                             = collector.ToArray();
            return (_beams != null) && _beams.Any();
        }

        private bool GetTrusses()
        {
            FilteredElementCollector collector = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_StructuralTruss);
            _trusses                           = collector.ToArray();
            return (_trusses != null) && _trusses.Any();
        }
        
        /// <summary>
        /// Collects structural foundation elements as nodal supports. On the first call it takes
        /// them all; later calls append only the elements that Contains reports as absent, so
        /// elements already listed from the floor scan are not listed twice.
        /// </summary>
        private bool GetNodalSupports()
        {
            FilteredElementCollector collector = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_StructuralFoundation);
            if (_nodalSupports == null)
                _nodalSupports = collector.ToArray<Element>();
            else
            {
                // new elements must be appended
                var structFloors = collector.ToList<Element>();
                var newLins = structFloors.Where(element => (!_nodalSupports.Contains(element))).ToList<Element>();
                _nodalSupports = _nodalSupports.Concat(newLins);
            }
            return (_nodalSupports != null) && _nodalSupports.Any();
        }
        
        /// <summary>
        /// Linear supports are the footings connected to each collected wall, so this returns false
        /// when walls were not collected; walls with no connecting footings add nothing.
        /// </summary>
        private bool GetLinearSupports()
        {
            if (_walls == null)
                return false;
            List<ContFootingWrapper> footWrappers = new List<ContFootingWrapper>();
            foreach (Element wall in _walls)
            {
                List<ContFootingWrapper> footings = wall.GetConnectingFoundations();
                if (footings != null)
                    footWrappers.AddRange(footings);
            }
            _linearSupports = footWrappers.ToArray();
            return (_linearSupports != null) && _linearSupports.Any();
        }

        /// <summary>
        /// Splits _floors into supports. Floors whose type is a foundation slab become surface
        /// supports, and family instances of structural type Footing become nodal supports; floors
        /// whose type cannot be read are skipped. Both continue and break in the switch move on to
        /// the next element. GetNodalSupports then appends the remaining structural foundation
        /// elements. The result is true if either list is non-empty, and false straight away when
        /// there are no floors.
        /// </summary>
        private bool GetSurfaceOrNodalSupports()
        {
            List<Element> surfaceSupports = new List<Element>();
            List<Element> nodalSupports = new List<Element>();
            if (_floors == null || (!_floors.Any()))
                return false;
            foreach (Element element in _floors)
                switch (element)
                {
                    case Autodesk.Revit.DB.Floor floor:
                    {
                        FloorType floorType = ActiveDocument.Document.GetElement(floor.GetTypeId()) as FloorType;
                        if (floorType?.IsFoundationSlab != true)
                            continue;
                        surfaceSupports.Add(floor);
                        continue;
                    }
                    case FamilyInstance instance when instance.StructuralType == StructuralType.Footing:
                        nodalSupports.Add(instance);
                        break;
                }

            _surfaceSupports = surfaceSupports.ToArray();
            _nodalSupports   = nodalSupports.ToArray();
            GetNodalSupports();
            return (_surfaceSupports != null && _surfaceSupports.Any()) ||
                   (_nodalSupports   != null && _nodalSupports.Any());
        }

        /// <summary>
        /// Concatenates point, line and area loads. When there are none, it returns false before
        /// the load case and combination collectors are assigned, so those stay null and
        /// GetStaticalModels creates no wrappers for them.
        /// </summary>
        private bool GetLoads()
        {
            FilteredElementCollector collector = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_PointLoads);
            _loads                             = collector.ToArray();
            collector                          = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_LineLoads);
            _loads = _loads.Concat(collector.ToArray());
            collector                          = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_AreaLoads);
            _loads = _loads.Concat(collector.ToArray());
            bool Res = (_loads != null) && _loads.Any();
            if (!Res)
                return false;

            _loadCases = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_LoadCases);
            // Load combinations are read from the OST_Loads category here.
            _loadCombinations = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_Loads);
            return true;
        }
        
        
        /// <summary>
        /// Each ElementData adds its points to the shared Points list; other records are skipped
        /// but still advance the progress bar once each.
        /// </summary>
        private void StorePoints()
        {
            Form.ResetActualProgress(StaticalModels.Count);
            foreach (ExportData data in StaticalModels)
            {
                if (data is ElementData elementData)
                    elementData.StorePoints();
                Form.IncActualProgress();
            }
        }

        /// <summary>
        /// Analyses the section of every linear element that is a FamilyInstance with a new
        /// SectionAnalysisService sharing SectionDb, storing the result on the element. Other
        /// elements are logged and skipped without advancing progress, and they keep whatever
        /// AnalysisResult they had. The elements are then passed to the mapping service. The method
        /// returns false and sets erUserStopAtSections when the mapping is not finished, which
        /// makes Export stop.
        /// </summary>
        private bool GetSectionData(List<LinearElementData> linearElements)
        {
            var logger = Logger.GetChannel("ExportToAxis.GetSectionData", eLogLevel.Debug);
            
            logger.Info($"Starting section data analysis for {linearElements.Count} elements");
            Form.ResetActualProgress(linearElements.Count);
            
            foreach (LinearElementData linElem in linearElements)
            {
                if (!(linElem.FElem is FamilyInstance familyInstance))
                {
                    logger.Warning($"Element named {linElem.FElem.Name}, with ID {linElem.FElem.Id} " +
                                   $"is not mapped because its not an Autodesk.Revit.DB.FamilyInstance!");
                    continue;
                }
                
                var analysisService = new SectionAnalysisService(SectionDb, _commandData);
                linElem.AnalysisResult = analysisService.AnalyzeElement(familyInstance);

                Form.IncActualProgress();
            }
            // Null and FailureAnalysisResult both count as failures. For example, 10 elements with
            // 2 null results and 1 failure result log 7/10 successful and 3 failed.
            int failed   = linearElements.Count(e => e.AnalysisResult == null || e.AnalysisResult is FailureAnalysisResult);
            int total    = linearElements.Count;
            int success  = total - failed;
            
            if (failed > 0)
                logger.Warning($"Section analysis completed: {success}/{total} elements successful, {failed} failed");
            else
                logger.Info($"Section analysis completed: {success}/{total} elements successful");

            logger.Info("Calling the Section Mapping Service during export mode");
            bool finished = _sectionMappingService.MapSectionsForExport(linearElements);
                
            if (!finished) 
            {
                logger.Info("User cancelled section mapping process.");
                ExportStatus = ExportResult.erUserStopAtSections;
                return false;
            }
            
            logger.Info("User finished section mapping process. Elements and preferences were updated.");
            return true;
        }

        /// <summary>
        /// Writes the export stream to FileName and returns false on any exception. Before the file
        /// is opened, a workflow-compatible run must inject the workflow and project parameters and
        /// the element ids; if injection fails, the user sees a message and nothing is written. The
        /// progress bar is reset to five steps: header, points, levels, models, and file closed.
        /// </summary>
        private bool SaveToFile()
        {
            try
            {
                if (WorkFlowCompatible)
                {
                    try
                    {
                        // The && skips the project parameter injection when the workflow parameter
                        // injection already failed.
                        WorkFlowCompatible = _workFlow.TryToInjectWorkFlowParamsToProject() &&
                                             _workFlow.TryToInjectProjectParameters();
                        if (!WorkFlowCompatible)
                        {
                            MessageBox.Show("Project file cannot be modified, so workflow compatible export is not possible.", RevitApiDLL.Resources.strings.Error, MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                            return false;
                        }
                        InjectWorkFlowIDs();
                    }
                    finally
                    {
                        // The finally block restores the shared parameter file whether injection
                        // succeeded, failed or threw.
                        _workFlow.RestoreFormerSharedParamsFile();
                    }
                }
                Form.ResetActualProgress(5);
                
                // File.Create overwrites an existing file. The file is created before
                // GetProjectData runs, so a failure there leaves a truncated file behind while the
                // method returns false.
                using (FileStream fs = File.Create(FileName, 1024))
                {
                    GetProjectData();
                    // Strings written through this writer use UTF-16 little-endian encoding.
                    BinaryWriter writer = new BinaryWriter(fs, Encoding.Unicode);

                    // Header block: tag, file version, version record, source, analytical-line
                    // flag, Revit version, selection flag, workflow flag, the workflow GUIDs, then
                    // project data. A reader must consume them in this order.
                    writer.WriteInt32((int) EFileSection.efsHeader, "EFileSection.efsHeader");
                    writer.WriteInt32(c_FileVersion, "c_FileVersion");
                    VersionInfo.WriteToStream(writer, "VersionInfo");
                    writer.WriteInt32((int) EFileSource.efsRevit, "EFileSource.efsRevit");
                    writer.WriteBoolean(UseRevitAnalyticalLines, "UseRevitAnalyticalLines");
                    const int ver                 = 2025;
                    writer.WriteInt32(ver, "RevitVersion");
                    writer.WriteBoolean(_hasSelection, "_hasSelection");
                    writer.WriteBoolean(WorkFlowCompatible, "WorkFlowCompatible");
                    _workFlow.SaveExportedGuids(writer, VersionInfo, "Guids");
                    ProjectData.WriteToStream(writer, VersionInfo, "ProjectData");
                    writer.Flush();
                    Form.IncActualProgress();
                    Log.Debug($"File.Position:{writer.BaseStream.Position}");
                    
                    writer.WriteInt32((int) EFileSection.efsPoints, "EFileSection.efsPoints");
                    Points.WriteToStream(writer, VersionInfo, "EFileSection");
                    writer.Flush();
                    Form.IncActualProgress();
                    Log.Debug($"File.Position:{writer.BaseStream.Position}");
                    
                    writer.WriteInt32((int) EFileSection.efsLevels, "EFileSection.efsLevels");
                    _levels.WriteData(writer, VersionInfo, (_writer, version, index, level, prefix) =>
                                                               {
                                                                   level.WriteToStream(_writer, version, prefix);
                                                                   _writer.Flush();
                                                               }, "Levels");
                    writer.Flush();
                    Form.IncActualProgress();
                    Log.Debug($"File.Position:{writer.BaseStream.Position}");
                    
                    // Structural model block: a count, then for each record a tag (efsSupports for
                    // SupportData, efsStructuralModels otherwise), an Int64 byte size and the
                    // record bytes.
                    writer.WriteInt32((int) EFileSection.efsStructuralModels, "EFileSection.efsStructuralModels");
                    int count = StaticalModels.Count;
                    writer.WriteInt32(count, "staticalModelsCount");
                    writer.Flush();
                    for (int i = 0; count > i; i++)
                    {
                        string key = $"StructuralModel[{i}]";
                        ExportData data = StaticalModels[i];
                        if (data is SupportData)
                            writer.WriteInt32((int) EFileSection.efsSupports, key, "EFileSection.efsSupports");
                        else
                            writer.WriteInt32((int) EFileSection.efsStructuralModels, key, "EFileSection.efsStructuralModels");
                        writer.Flush();

                        key = key + ":$" + data.GetType().Name;

                        // Each record is written to its own memory stream first so its length is
                        // known before the size field is written; a reader can use the size to
                        // skip a record it cannot parse.
                        using var wri = new BinaryWriter(new MemoryStream(), Encoding.Unicode, true);
                        try
                        {
                            data.WriteData(wri, VersionInfo, "InnerStream-->" + key);
                        }
                        catch (Exception exception)
                        {
                            // A record that throws while writing is only logged; the bytes written
                            // before the exception are still emitted with their measured size, so
                            // the file stays aligned and the record is truncated.
                            Log.Exception($"{key}.Statical", exception);
                        }
                        wri.Flush();
                        writer.WriteLong(wri.BaseStream.Length, $"{key}", "Size");
                        writer.Flush();
                        writer.WriteWriter(wri, key, "InnerStream");
                        writer.Flush();
                    }
                    Form.IncActualProgress();
                    Log.Debug($"File.Position:{writer.BaseStream.Position}");
                    
                    // Loads block: one tag followed by three groups, load combinations, load cases
                    // and loads, each written as a count and then a size and payload per item.
                    writer.WriteInt32((int) EFileSection.efsLoads, "EFileSection.efsLoads");
                    if (LoadCombWrappers != null)
                        writer.WriteInt32(LoadCombWrappers.Count, "LoadCombWrappers.Count");
                    else
                        writer.WriteInt32(0, "LoadCombWrappers.Count");
                    writer.Flush();
                    if (LoadCombWrappers != null)
                    {
                        // One memory stream is reused for every combination; Seek plus
                        // SetLength(0) empties it before each item so no bytes from the previous
                        // combination leak into the next payload.
                        using var s = new MemoryStream();
                        for (int i = 0; LoadCombWrappers.Count > i; i++)
                        {
                            string key = $"LoadCombWrappers[{i}]";
                            s.Seek(0, SeekOrigin.Begin);
                            s.SetLength(0);
                            try
                            {
                                using var bw = new BinaryWriter(s, Encoding.Unicode, true);
                                LoadCombWrappers[i].WriteData(bw, VersionInfo, "InnerStream." + key);
                                bw.Flush();
                            }
                            catch (Exception exception)
                            {
                                Log.Exception($"Statical {key}", exception);
                            }
                            s.Flush();
                            writer.WriteLong(s.Length, $"LoadCombWrappers[{i}]", "Size");
                            writer.Flush();
                            writer.WriteStream(s, key, "InnerStream");
                            writer.Flush();
                        }
                    }
                    Log.Debug($"File.Position:{writer.BaseStream.Position}");

                    if (LoadCaseWrappers != null)
                        writer.WriteInt32(LoadCaseWrappers.Count, "LoadCaseWrappers.Count");
                    else
                        writer.WriteInt32(0, "LoadCaseWrappers.Count");
                    writer.Flush();
                    if (LoadCaseWrappers != null)
                    {
                        // Load cases are written without a try block, so an exception in any load
                        // case ends the whole save through the outer catch and the method returns
                        // false.
                        using var bw = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                        for (int i = 0; LoadCaseWrappers.Count > i; i++)
                        {
                            string key = $"LoadCaseWrappers[{i}]";
                            bw.Seek(0, SeekOrigin.Begin);
                            bw.BaseStream.SetLength(0);
                            LoadCaseWrappers[i].WriteData(bw, VersionInfo, "InnerStream." + key);
                            bw.Flush();
                            writer.WriteLong(bw.BaseStream.Length, $"{key}", "Size");
                            writer.Flush();
                            writer.WriteWriter(bw, key, "InnerStream");
                        }
                    }
                    Log.Debug($"File.Position:{writer.BaseStream.Position}");

                    if (LoadWrappers != null)
                        writer.WriteInt32(LoadWrappers.Count, "LoadWrappers.Count");
                    else
                        writer.WriteInt32(0, "LoadWrappers.Count");
                    writer.Flush();
                    if (LoadWrappers != null)
                    {
                        // Loads follow the same size-then-payload pattern with a reused, emptied
                        // memory stream.
                        using var bw = new BinaryWriter(new MemoryStream(), Encoding.Unicode, true);
                        for (int i = 0; LoadWrappers.Count > i; i++)
                        {
                            string key = $"LoadWrappers[{i}]";
                            bw.Seek(0, SeekOrigin.Begin);
                            bw.BaseStream.SetLength(0);
                            LoadWrappers[i].WriteData(bw, VersionInfo, "InnerStream." + key);
                            bw.Flush();
                            writer.WriteLong(bw.BaseStream.Length, $"{key}", "Size");
                            writer.WriteWriter(bw, key, "InnerStream");
                        }
                    }
                    Log.Debug($"File.Position:{writer.BaseStream.Position}");
                    writer.Flush();
                }
                // The last progress step is counted after the using block has closed the file.
                Form.IncActualProgress();
                return true;
            }
            catch (Exception e)
            {
                Log.Exception("SaveToFile", e);
                return false;
            }
        }

        /// <summary>
        /// Runs the collector for each requested category and records a message for each that found
        /// nothing, without stopping. A category with no case here throws RevitAxisExportException.
        /// Supports are gathered afterwards and depend on earlier results: linear supports need
        /// walls, and surface and nodal supports need floors, so they come out empty when those
        /// categories were not requested.
        /// </summary>
        private void GetElements()
        {
            foreach (Autodesk.Revit.DB.BuiltInCategory bic in _exportCategories)
            {
                Form.ResetActualProgress(_exportCategories.Length);
                switch (bic)
                {
                    case BuiltInCategory.OST_Walls:
                        if (!GetWalls())
                            _errors.Add(RevitApiDLL.Resources.strings.NoWalls);
                        break;
                    case BuiltInCategory.OST_Floors:
                        if (!GetFloors())
                            _errors.Add(RevitApiDLL.Resources.strings.NoFloors);
                        break;
                    case BuiltInCategory.OST_Roofs:
                        if (!GetRoofs())
                            _errors.Add(RevitApiDLL.Resources.strings.NoRoofs);
                        break;
                    case BuiltInCategory.OST_Ramps:
                        if (!GetRamps())
                            _errors.Add(RevitApiDLL.Resources.strings.NoRamps);
                        break;
                    case BuiltInCategory.OST_StructuralColumns:
                        if (!GetColumns())
                            _errors.Add(RevitApiDLL.Resources.strings.NoColumns);
                        break;
                    case BuiltInCategory.OST_StructuralFraming:
                        if (!GetBeams())
                            _errors.Add(RevitApiDLL.Resources.strings.NoBeams);
                        break;
                    case BuiltInCategory.OST_StructuralTruss:
                        if (!GetTrusses())
                            _errors.Add(RevitApiDLL.Resources.strings.NoTrusses);
                        break;
                    case BuiltInCategory.OST_StructuralFoundation:
                        if (!GetStructFloors())
                            _errors.Add(RevitApiDLL.Resources.strings.NoStructFloors);
                        break;
                    case BuiltInCategory.OST_Loads:
                        if (!GetLoads())
                            _errors.Add(RevitApiDLL.Resources.strings.NoLoads);
                        break;
                    default:
                        throw new RevitAxisExportException(RevitApiDLL.Resources.strings.UnhandledElementType + bic);
                }
                Form.IncActualProgress();
            }

            // With ExportSupportsToo off, no support arrays are filled and GetStaticalModels
            // creates no support records.
            if (!ExportSupportsToo)
                return;

            if (!GetLinearSupports())
                _errors.Add(RevitApiDLL.Resources.strings.NoLinearSupports);
            if (!GetSurfaceOrNodalSupports())
                _errors.Add(RevitApiDLL.Resources.strings.NoSurfaceOrNodalSupports);
        }

        /// <summary>
        /// Builds the user message for an element that has no usable model, chosen by its category.
        /// The category id value is cast to BuiltInCategory, which matches for built-in categories.
        /// A Loads element throws instead, and any category not listed returns an empty string.
        /// </summary>
        private static string GetErrorMesage(Element item)
        {
            var bic = (BuiltInCategory) item.Category.Id.Value;
            string name = item.Name;
            switch (bic)
            {
                case BuiltInCategory.OST_Walls:
                    return string.Format(RevitApiDLL.Resources.strings.NoSMForWall, name);
                case BuiltInCategory.OST_Floors:
                    return string.Format(RevitApiDLL.Resources.strings.NoStructFloors, name);
                case BuiltInCategory.OST_Ramps:
                    return string.Format(RevitApiDLL.Resources.strings.NoSMForRamp, name);
                case BuiltInCategory.OST_Roofs:
                    return string.Format(RevitApiDLL.Resources.strings.NoSMForRoof, name);
                case BuiltInCategory.OST_StructuralColumns:
                    return string.Format(RevitApiDLL.Resources.strings.NoSMForColumn, name);
                case BuiltInCategory.OST_StructuralFraming:
                    return string.Format(RevitApiDLL.Resources.strings.NoSMForBeam, name);
                case BuiltInCategory.OST_StructuralTruss:
                    return string.Format(RevitApiDLL.Resources.strings.NoSMForTruss, name);
                case BuiltInCategory.OST_IsolatedFoundationAnalytical:
                    return string.Format(RevitApiDLL.Resources.strings.NoSMForNodSup, name);
                case BuiltInCategory.OST_StructuralFoundation:
                    return string.Format(RevitApiDLL.Resources.strings.NoSMForLinSup, name);
                case BuiltInCategory.OST_FoundationSlabAnalytical:
                    return string.Format(RevitApiDLL.Resources.strings.NoSMForSurfSup, name);
                case BuiltInCategory.OST_Loads:
                    throw new RevitAxisExportException(RevitApiDLL.Resources.strings.LoadsDoNotHaveSM);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Filters a record and adds it to StaticalModels or records an error. Elements outside the
        /// active selection are dropped silently. Foundation wall and floor regions and all area,
        /// nodal and linear supports are always added. Other wall and floor regions need data or a
        /// brep, otherwise an error is recorded. The first switch returns for every wall or floor
        /// region, so the second switch only sees the remaining types.
        /// </summary>
        private void AddElement(ExportData data, Element item)
        {
            if (_hasSelection && !_selection.Contains(item.Id))
                return;

            switch (data)
            {
                case FloorRegionData floorData when floorData.IsFoundation:
                case WallRegionData wallData when wallData.IsFoundation:
                    StaticalModels.Add(data);
                    return;
                case FloorRegionData floorData when floorData.HasData || floorData.HasBrep:
                case WallRegionData wallData when wallData.HasData || wallData.HasBrep:
                    StaticalModels.Add(data);
                    return;
                case FloorRegionData _:
                case WallRegionData _:
                    _errors.Add(GetErrorMesage(item));
                    return;
                case AreaSupportData _ or NodalSupportData _ or LinearSupportData _:
                    StaticalModels.Add(data);
                    return;
            }

            // Remaining types: a null record is ignored, ElementData needs data or a brep, and any
            // other ExportData needs HasData. A failing record only adds an error message, for
            // example a column record with no data and no brep.
            switch (data)
            {
                case null:
                    break;
                case ElementData elementData when elementData.HasData || elementData.HasBrep:
                    StaticalModels.Add(elementData);
                    break;
                case ElementData _:
                    _errors.Add(GetErrorMesage(item));
                    break;
                default:
                {
                    if (data.HasData)
                        StaticalModels.Add(data);
                    else
                        _errors.Add(GetErrorMesage(item));
                    break;
                }
            }
        }
        
        /// <summary>
        /// Turns the collected element arrays into export records and load wrappers. StaticalModels
        /// is rebuilt on each call, but the load wrapper lists are appended to, so they must have
        /// been created beforehand. Each wrapper constructor gets this exporter. The try/finally
        /// advances progress even when a constructor throws, but there is no catch, so such an
        /// exception still ends the method.
        /// </summary>
        private void GetStaticalModels()
        {
            if (Form.OnlySelected)
                _hasSelection = (_selection != null) && _selection.Any();
            else
                _hasSelection = false;

            StaticalModels = new List<ExportData>();
            if (_walls != null)
            {
                Form.ResetActualProgress(_walls.Count());
                foreach (Element wall in _walls)
                {
                    try
                    {
                        WallRegionData data = new WallRegionData(wall, this);
                        AddElement(data, wall);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_floors != null)
            {
                Form.ResetActualProgress(_floors.Count());
                foreach (Element floor in _floors)
                {
                    try
                    {
                        FloorRegionData data = new FloorRegionData(floor, this);
                        AddElement(data, floor);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_roofs != null)
            {
                Form.ResetActualProgress(_roofs.Count());
                foreach (Element roof in _roofs)
                {
                    try
                    {
                        RoofRegionData data = new RoofRegionData(roof, this);
                        AddElement(data, roof);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_ramps != null)
            {
                Form.ResetActualProgress(_ramps.Count());
                foreach (Element ramp in _ramps)
                {
                    try
                    {
                        RampRegionData data = new RampRegionData(ramp, this);
                        AddElement(data, ramp);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_columns != null)
            {
                Form.ResetActualProgress(_columns.Count());
                foreach (Element column in _columns)
                {
                    try
                    {
                        ColumnData data = new ColumnData(column, this);
                        AddElement(data, column);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_beams != null)
            {
                Form.ResetActualProgress(_beams.Count());
                foreach (Element beam in _beams)
                {
                    try
                    {
                        BeamData data = new BeamData(beam, this);
                        AddElement(data, beam);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_trusses != null)
            {
                Form.ResetActualProgress(_trusses.Count());
                foreach (Element truss in _trusses)
                {
                    try
                    {
                        TrussData data = new TrussData(truss, this);
                        AddElement(data, truss);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_nodalSupports != null)
            {
                Form.ResetActualProgress(_nodalSupports.Count());
                foreach (Element support in _nodalSupports)
                {
                    try
                    {
                        NodalSupportData data = new NodalSupportData(support, support.UniqueId, this);
                        AddElement(data, support);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            // Linear support records with no curves are skipped, and the selection check uses the
            // footing element, not the wall it belongs to.
            if (_linearSupports != null)
            {
                Form.ResetActualProgress(_linearSupports.Count());
                foreach (ContFootingWrapper element in _linearSupports)
                {
                    try
                    {
                        LinearSupportData data = new LinearSupportData(element, this);
                        if (data.FCurves == null)
                            continue;
                        AddElement(data, element.Footing);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_surfaceSupports != null)
            {
                Form.ResetActualProgress(_surfaceSupports.Count());
                foreach (Element support in _surfaceSupports)
                {
                    try
                    {
                        AreaSupportData data = new AreaSupportData(support, support.UniqueId, this);
                        AddElement(data, support);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            // Load case and combination wrappers bypass AddElement, so the selection filter does
            // not apply to them.
            if (_loadCases != null)
            {
                Form.ResetActualProgress(_loadCases.Count());
                foreach (Element lc in _loadCases)
                {
                    try
                    {
                        LoadCase wrapper = new LoadCase(lc, this);
                        LoadCaseWrappers.Add(wrapper);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_loadCombinations != null)
            {
                Form.ResetActualProgress(_loadCombinations.Count());
                foreach (Element lc in _loadCombinations)
                {
                    try
                    {
                        LoadCombination wrapper = new LoadCombination(lc, this);
                        LoadCombWrappers.Add(wrapper);
                    }
                    finally { Form.IncActualProgress(); }
                }
            }

            if (_loads == null)
                return;
            Form.ResetActualProgress(_loads.Count());
            // Only point, line and area loads are wrapped, and only loads whose PartOfLoadCase is
            // false go into LoadWrappers.
            foreach (Element load in _loads)
            {
                try {
                    switch (load)
                    {
                        case PointLoad pointLoad:
                        {
                            LoadActionPoint wrapper = new LoadActionPoint(pointLoad, this);
                            if (!wrapper.PartOfLoadCase)
                                LoadWrappers.Add(wrapper);
                            break;
                        }
                        case LineLoad lineLoad:
                        {
                            LoadActionLine wrapper = new LoadActionLine(lineLoad, this);
                            if (!wrapper.PartOfLoadCase)
                                LoadWrappers.Add(wrapper);
                            break;
                        }
                        case AreaLoad areaLoad:
                        {
                            LoadActionArea wrapper = new LoadActionArea(areaLoad, this);
                            if (!wrapper.PartOfLoadCase)
                                LoadWrappers.Add(wrapper);
                            break;
                        }
                    }
                }
                finally { Form.IncActualProgress(); }
            }

            if (LoadError)
                AddError(RevitApiDLL.Resources.strings.LoadError);
        }

        /// <summary>
        /// Checks only ElementData records with HasData true; records that have only a brep are not
        /// checked. Both out sequences are lazy LINQ queries, so HasMaterial is evaluated again
        /// each time they are enumerated, and they reflect materials assigned after this call, for
        /// example in the material dialog.
        /// </summary>
        private bool AllItemsHaveMaterials(out IEnumerable<ExportData> hasmaterial, out IEnumerable<ExportData> lacksmaterial)
        {
            ExportData[] items = StaticalModels.Where(exportData => exportData is ElementData { HasData: true }).ToArray();
            hasmaterial   = items.Where(exportData => exportData is ElementData elementData && elementData.HasMaterial());
            lacksmaterial = items.Except(hasmaterial);
            return !lacksmaterial.Any();
        }

        /// <summary>
        /// Shows the material dialog for the two groups; OK saves the recognition preferences and
        /// returns true, and any other result returns false.
        /// </summary>
        private bool SetMaterials(IEnumerable<ExportData> hasmaterial, IEnumerable<ExportData> lacksmaterial)
        {
            MaterialSetting form = new MaterialSetting(this, hasmaterial, lacksmaterial);
            form.FillListView();
            // ReSharper disable once RedundantNameQualifier
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MaterialRecognitionUserPrefs.SaveData();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs a full export of the given categories, advancing the main progress bar between
        /// stages. It returns false when section mapping or material setting is cancelled, or when
        /// the file save fails, with ExportStatus set to say which. gotErrors is set to false on
        /// the paths that return true and left unchanged on the false paths.
        /// </summary>
        public bool Export(Autodesk.Revit.DB.BuiltInCategory[] bics, ref bool gotErrors)
        {
            _exportCategories = bics;
            // Clears the static Utils.Trafo before any element is collected or wrapped.
            Utils.Trafo = null;

            // The load lists and load case categories are prepared only when loads are exported;
            // otherwise they stay null and SaveToFile writes zero counts.
            if (ExportLoadsToo)
            {
                LoadCaseWrappers = new List<LoadCase>();
                LoadCombWrappers = new List<LoadCombination>();
                LoadWrappers = new List<LoadAction>();
                GetLoadCaseCategories(ref LoadCaseCategories);
            }
            Form.IncMainProgress();
            GetElements();
            Form.IncMainProgress();
            GetStaticalModels();
            Form.IncMainProgress();
            StorePoints();
            Form.IncMainProgress();
            
            if (!GetSectionData(StaticalModels.OfType<LinearElementData>().ToList()))
                return false;
            Form.IncMainProgress();

            // The dialog is shown only when some records lack a material; the run stops if the
            // user does not confirm it.
            if (!AllItemsHaveMaterials(out var hasmaterial, out var lacksmaterial) &&
                !SetMaterials(hasmaterial, lacksmaterial))
            {
                ExportStatus = ExportResult.erUserStopAtMaterials;
                return false;
            }

            Form.IncMainProgress();

            if (FileSaving)
            {
                if (SaveToFile())
                {
                    // The preferences are saved here only when the file was written and the
                    // preferences report a change.
                    if (MaterialRecognitionUserPrefs.Changed)
                        MaterialRecognitionUserPrefs.SaveData();
                    gotErrors = false;
                    Form.IncMainProgress();
                    return true;
                }
                ExportStatus = ExportResult.erFileSave;
                Form.IncMainProgress();
                return false;
            }

            // Builder route: a positive result from OpenAxisVM leads to writing a temporary export
            // file and a settings JSON file for the builder to import.
            AxisVMModelBuilder builder = new AxisVMModelBuilder(this);
            int macroError = builder.OpenAxisVM(3);
            string tmpFile = "";
            string tmpFileSettings = "";
            
            if (macroError > 0)
            {
                builder.CreateTmpFilenames(ref tmpFile, ref tmpFileSettings);
                // SaveToFile writes to FileName, so the temporary path is assigned to it first.
                FileName = tmpFile;
                if (SaveToFile())
                {
                    // The settings record is initialised, filled from the main form and saved as
                    // JSON to the temporary settings path that ImportFile reads.
                    RRevitImportSettings elemn = default;
                    elemn.Init();
                    CommandInterFace.MainForm.FillSettingsRec(ref elemn);
                    elemn.SaveToJson(tmpFileSettings);

                    macroError = builder.ImportFile(tmpFile, tmpFileSettings);
                    // A positive import result shows the application; any other result marks the
                    // run as erCOMserver.
                    if (macroError > 0)
                        builder.ShowAxisVM();
                    else
                        ExportStatus = ExportResult.erCOMserver;
                }
                else
                {
                    ExportStatus = ExportResult.erCOMserver;
                }

                // Both temporary files are deleted whether the import succeeded or not;
                // File.Delete does not throw when a file does not exist.
                File.Delete(tmpFile);
                File.Delete(tmpFileSettings);
            }

            // On erCOMserver the status and the last builder result code are copied to the command
            // object.
            if (ExportStatus == ExportResult.erCOMserver)
            {
                CommandInterFace.ResExp = ExportResult.erCOMserver;
                CommandInterFace.Comservererror = macroError;
            }
            gotErrors = false;
            Form.IncMainProgress();
            return true;
        }
    }
}
