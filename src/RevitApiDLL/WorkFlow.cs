/*
 * Tracks a workflow ID stored in one shared text parameter, found by a fixed GUID, so that Revit
 * structural elements can be matched between an export and a later import. The export side counts
 * and writes each element's ID to a binary stream. The import side reads the imported ID records,
 * collects project elements that already carry an ID, and sorts them in JobsAfterImport as Modify,
 * Unchanged or Delete. It then runs geometry and material comparisons, deletes the chosen elements
 * and writes IDs onto newly created representations. The shared-parameter helpers swap the
 * application's shared-parameter file to load the definition, bind it to the document and later
 * restore the former file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using RevitApiDLL;
using APIObject = Autodesk.Revit.DB.APIObject;
using Curve = Autodesk.Revit.DB.Curve;
using Element = Autodesk.Revit.DB.Element;
using ForgeTypeId = Autodesk.Revit.DB.ForgeTypeId;
using UIApplication = Autodesk.Revit.UI.UIApplication;
using UIDocument = Autodesk.Revit.UI.UIDocument;

namespace RevitApiDLL
{
    /// <summary>
    /// Runs in export or import mode, chosen by which of the two constructor objects is given; the
    /// import-side dictionaries and JobsAfterImport are created only in import mode.
    /// </summary>
    public class WorkFlow
    {
        /// <summary>
        /// Set only in export mode; it is the source of StaticalModels for SaveExportedGuids and
        /// supplies the application object when present.
        /// </summary>
        private readonly ExportToAxis _exportObj;
        /// <summary>
        /// Set only in import mode; it owns the document, the FAxSzerkelemek and FAxRegiok arrays
        /// whose Representation and Skipped fields this class reads and sets, and the application
        /// used for selection.
        /// </summary>
        private readonly ImportFromAxis _importObj;

        /// <summary>
        /// Filled by TryToInjectWorkFlowParamsToProject only when the opened shared-parameter file
        /// contains the workflow group; null otherwise.
        /// </summary>
        private DefinitionGroup _workflowGroup;
        /// <summary>
        /// The workflow-ID definition inside _workflowGroup; TryToInjectProjectParameters returns
        /// false while it is null.
        /// </summary>
        private Definition _workflowDefinition;
        /// <summary>
        /// Holds the application's shared-parameter file name saved before the swap; null means
        /// RestoreFormerSharedParamsFile has already put it back.
        /// </summary>
        private string _formerSharedParametersFile;

        /// <summary>
        /// Workflow ID to project element, filled by CollectExistingElements only from elements
        /// whose shared parameter is writable and non-empty; if two elements carry the same ID, the
        /// one visited later wins.
        /// </summary>
        private readonly Dictionary<string, Element> _existingElements;
        /// <summary>
        /// Workflow ID to the imported record (ElemTipus plus the Indexek array into the import
        /// object's element arrays), filled by LoadImportedGuids.
        /// </summary>
        private readonly Dictionary<string, RWorkFlowHelpRec> _importedElements;

        /// <summary>
        /// Keyed by Revit element: project elements for Modify, Unchanged and Delete jobs, and new
        /// representations for jobs added by SetElementsWorkFlowGuid; Importindex points into
        /// FAxSzerkelemek when Szerkelem is true, otherwise into FAxRegiok.
        /// </summary>
        public readonly Dictionary<Element, JobAfterImport> JobsAfterImport;
        /// <summary>
        /// Collects records the user has to decide on: curved walls found during classification and
        /// elements whose comparison returned DontKnow.
        /// </summary>
        public readonly AmbiguousElements AmbiguousElements;
        /// <summary>
        /// When KeepOld, ambiguous elements are turned to Unchanged and their imported counterparts
        /// are marked Skipped; any other value leaves them as Modify.
        /// </summary>
        public TaskAtAmbiguousCase AmbiguousCase;
        public NotFoundElementTask NotFoundElement;

        /// <summary>
        /// Read by the comparers, which receive this instance; defaults to comparing geometry and
        /// material.
        /// </summary>
        public WorkFlowCompareType CompareType = WorkFlowCompareType.GeometryAndMaterial;

        /// <summary>
        /// Used both to filter the project's structural elements in CollectExistingElements and as
        /// the category set that the shared parameter is bound to.
        /// </summary>
        public List<BuiltInCategory> WorkFlowCategories;

        /// <summary>
        /// Set when classification finds a Delete job or a curved wall that will be replaced, so
        /// callers can tell whether deletion steps are needed.
        /// </summary>
        public bool HasElementsToDelete;

        /// <summary>
        /// Requires exactly one of the two objects; in export mode the import dictionaries,
        /// JobsAfterImport and AmbiguousElements stay null, so the import-side methods only work on
        /// an import-mode instance.
        /// </summary>
        public WorkFlow(ExportToAxis exportObj, ImportFromAxis importObj)
        {
            _exportObj = exportObj;
            _importObj = importObj;

            _workflowGroup = null;
            _workflowDefinition = null;
            _formerSharedParametersFile = "";

            // Both set or both null leaves the mode undecided, so construction fails before any
            // state is built.
            if ((_exportObj != null && _importObj != null) ||
                (_exportObj == null && _importObj == null))
            {
                throw new Exception("Unhandled case");
            }

            //Minden BuiltIn Categoria amit tortenetesen szerkezetinek lehet majd sorolni
            FillWorkFlowCategories();

            //Import
            if (_importObj != null)
            {
                _existingElements = new Dictionary<string, Element>();
                _importedElements = new Dictionary<string, RWorkFlowHelpRec>();
                JobsAfterImport = new Dictionary<Element, JobAfterImport>();
                AmbiguousElements = new AmbiguousElements();

                HasElementsToDelete = false;
            }
        }

        /// <summary>
        /// Writes workflow IDs onto the representations of imported Member or None records in one
        /// transaction whose warnings go to WarningSwallowerImport. Any exception rolls the whole
        /// transaction back, so either all writes land or none do.
        /// </summary>
        public void SetNewElemenetsWorkFlowGuid()
        {
            Transaction trans = new Transaction(_importObj.FActiveDocument);
            try
            {
                FailureHandlingOptions failureHandlingOptions = trans.GetFailureHandlingOptions();
                failureHandlingOptions.SetFailuresPreprocessor(new WarningSwallowerImport());
                trans.SetFailureHandlingOptions(failureHandlingOptions);

                trans.Start("Injecting workflow parameters");

                foreach (KeyValuePair<string, RWorkFlowHelpRec> importedElement in _importedElements)
                {
                    // Only records of type Member or None are handled here, matching the filter in
                    // ClassifyExistingElements.
                    if (importedElement.Value.ElemTipus != EWorkFlowElementType.Member &&
                        importedElement.Value.ElemTipus != EWorkFlowElementType.None)
                    {
                        continue;
                    }

                    RWorkFlowHelpRec helpRec = importedElement.Value;
                    foreach (int index in helpRec.Indexek)
                    {
                        // Szerkelem() picks the array: FAxSzerkelemek when true, FAxRegiok
                        // otherwise; the same index selects both the Representation and its
                        // IndexInImport.
                        var elem = helpRec.Szerkelem()
                            ? _importObj.FAxSzerkelemek[index].Representation
                            : _importObj.FAxRegiok[index].Representation;
                        var indexInImport = helpRec.Szerkelem()
                            ? _importObj.FAxSzerkelemek[index].IndexInImport
                            : _importObj.FAxRegiok[index].IndexInImport;

                        // IndexInImport is passed rather than the loop index, so
                        // SetElementsWorkFlowGuid looks it up again in the Indexek arrays of all
                        // records with the same Szerkelem value.
                        SetElementsWorkFlowGuid(indexInImport, elem, helpRec.Szerkelem());
                    }
                }

                trans.Commit();
            }
            catch (Exception e)
            {
                // An error in any single element, including a duplicate key in
                // JobsAfterImport.Add, discards every parameter written in this transaction.
                trans.RollBack();
            }
        }

        /// <summary>
        /// Finds the ID of the first imported record with matching Szerkelem whose Indexek contains
        /// index. It writes that ID onto elem only if the shared parameter exists, is writable, is
        /// shared and is still empty. It then records elem in JobsAfterImport as New, or as Modify
        /// when a job with the same ID and kind was already there. Needs an open transaction, which
        /// SetNewElemenetsWorkFlowGuid provides.
        /// </summary>
        public void SetElementsWorkFlowGuid(int index, Element elem, bool linear)
        {
            string workFlowGuid = "";
            // Example: with records A{Indexek=[3,4]} and B{Indexek=[7]}, both with Szerkelem()
            // true, index 7 and linear true yields B's key; index 5 matches nothing and the method
            // returns.
            foreach (KeyValuePair<string, RWorkFlowHelpRec> importData in _importedElements.Where((importData) => { return importData.Value.Szerkelem() == linear && Array.IndexOf(importData.Value.Indexek, index) > -1; }))
            {
                workFlowGuid = importData.Key;
                break;
            }
            if (workFlowGuid == "")
                return;

            //Shared Guid
            Guid sharedGuid = new Guid("f40c8803-b270-4587-8fea-8a3388d2315f");
            var parameter = elem.get_Parameter(sharedGuid);
            //Nem megfelelő
            if (parameter == null || parameter.IsReadOnly || !parameter.IsShared)
                return;

            //Ha nem üres nem írjuk felül
            var paramStr = parameter.AsString();
            // An element that already has an ID keeps it, and no job is added for it.
            if (!String.IsNullOrEmpty(paramStr))
                return;

            parameter.Set(workFlowGuid);

            WorkFlowType workflowType = WorkFlowType.New;
            // Looks for a job of the same kind carrying the same ID; its old element key is
            // replaced by elem so that one ID maps to one job.
            Element oldElem = JobsAfterImport.Where((jobAfterImport) => { return jobAfterImport.Value.Szerkelem == linear && jobAfterImport.Value.WorkFlowGuid == workFlowGuid; })
                                              .Select((jobAfterImport) => { return jobAfterImport.Key; })
                                              .FirstOrDefault();

            //Ha volt már a kategóriába ugyan ilyen (ha pl levágtuk egy elem végét, akkor a töröltben volt, most pedig ez a új, ugyan azzal a GUID-val)
            //Ez itt a töröltból kiveszi, megváltoztatja hogy biztosan hozzá legyen adva később
            if (oldElem != null)
            {
                JobsAfterImport.Remove(oldElem);
                workflowType = WorkFlowType.Modify;
            }

            //Biztosan ez az új index!
            JobsAfterImport.Add(elem,
                new JobAfterImport
                {
                    Importindex = index,
                    Jobtype = workflowType,
                    Szerkelem = linear,
                    WorkFlowGuid = workFlowGuid
                });
        }

        /// <summary>
        /// Reads guidCount records, each made of a key string, an element type, an index count and
        /// that many indices, and adds each to _importedElements. Add throws on a repeated key, and
        /// that exception is not caught here.
        /// </summary>
        public void LoadImportedGuids(System.IO.BinaryReader reader, string prefix, int version)
        {
            uint guidCount = reader.ReadUInt32(prefix, "guidCount");

            string key;
            RWorkFlowHelpRec helpRec;
            for (uint i = 0; i < guidCount; i++)
            {
                key = reader.ReadString(prefix, "guid");

                // Before format version 6 the type was stored as a bool, so only the values 0 and
                // 1 can result; from version 6 it is a byte cast to EWorkFlowElementType.
                if (version < 6)
                {
                    bool elemTip = reader.ReadBoolean(prefix, "ElemTipus");
                    // Example: a stored true becomes Convert.ToInt32(true) = 1, then the enum
                    // value 1.
                    helpRec.ElemTipus = (EWorkFlowElementType)Convert.ToInt32(elemTip);
                }
                else
                {
                    helpRec.ElemTipus = (EWorkFlowElementType)reader.ReadByte(prefix, "ElemTipus");
                }

                uint elemszam = reader.ReadUInt32(prefix, "elemszam");

                // A new array on every pass, so records added earlier keep their own indices even
                // though helpRec itself is reused.
                helpRec.Indexek = new int[elemszam];
                for (int k = 0; k < elemszam; k++)
                {
                    try
                    {
                        uint helprec_Indexek = reader.ReadUInt32(prefix, $"helprec.Indexek[{k}]");
                        // The value is read as uint; anything above int.MaxValue cannot be used as
                        // an array index and is rejected.
                        if (helprec_Indexek > int.MaxValue)
                        {
                            throw new IndexOutOfRangeException($"Index {k} is out of range!");
                        }

                        helpRec.Indexek[k] = (int)helprec_Indexek;
                    }
                    catch (Exception e)
                    {
                        // A failed read is logged and the loop goes on, leaving that slot at its
                        // default 0 and the stream position wherever the failed read left it.
                        reader.LogException("LoadImportedGuids", e);
                    }
                }

                _importedElements.Add(key, helpRec);
            }
        }

        /// <summary>
        /// Writes a count and then, for each ElementData whose shared parameter is shared and has a
        /// non-null string, its FId, the ID and whether it is a LinearElementData. When the export
        /// is not WorkFlowCompatible, only a zero count is written.
        /// </summary>
        public void SaveExportedGuids(System.IO.BinaryWriter writer, VersionRec version, string prefix)
        {
            var sharedGuid = new Guid("f40c8803-b270-4587-8fea-8a3388d2315f");
            // The first pass uses the same conditions as the writing loop, so the count matches
            // the number of records that follow.
            int counter = _exportObj.WorkFlowCompatible
                ? _exportObj.StaticalModels.OfType<ElementData>().Select((elem) => { return elem.FElem.get_Parameter(sharedGuid); }).Count((param) => { return param != null && param.IsShared && param.AsString() != null; })
                : 0;

            writer.WriteInt32(counter, prefix, "Count");

            if (counter == 0)
            {
                return;
            }

            // The counter restarts as a 1-based label index and advances for every ElementData,
            // including ones skipped, so labels can have gaps (for example [1], [3] when the
            // second element has no value).
            counter = 0;
            foreach (var elemData in _exportObj.StaticalModels.OfType<ElementData>())
            {
                var currPrefix = $"{prefix}[{++counter}]";

                var parameter = elemData.FElem.get_Parameter(sharedGuid);
                if (parameter != null && parameter.IsShared)
                    if (parameter.AsString() is { } val)
                    {
                        writer.WriteString(elemData.FId, currPrefix, "FId");
                        writer.WriteString(val, currPrefix, "val");
                        // Written with the plain BinaryWriter.Write(bool), without a prefix or
                        // label.
                        writer.Write(elemData is LinearElementData);
                    }
            }
        }

        /// <summary>
        /// Scans the project's structural elements in WorkFlowCategories and keeps those whose
        /// shared parameter is writable, shared and non-empty, keyed by that value; then classifies
        /// them against the imported records. Needs LoadImportedGuids to have run first for the
        /// classification to be meaningful.
        /// </summary>
        public void CollectExistingElements()
        {
            // Shared Guid
            var sharedGuid = new Guid("f40c8803-b270-4587-8fea-8a3388d2315f");

            // Getting all exist projects' structural elements
            var freColl = Utils.GetStructuralElements(_importObj.FActiveDocument, WorkFlowCategories.ToArray());

            // With no collection, nothing is classified and JobsAfterImport stays as it was.
            if (freColl == null) return;

            /*
             * Checking if the element has the workflow shared parameter with a value, if yes, guid will be added to the dictionary
             */
            foreach (var element in freColl)
            {
                var parameter = element.get_Parameter(sharedGuid);
                if (parameter == null || parameter.IsReadOnly || !parameter.IsShared)
                    continue;

                var paramStr = parameter.AsString();
                if (String.IsNullOrEmpty(paramStr))
                    continue;

                _existingElements[paramStr] = element;
            }

            // Determine all of the imported elements what's happened with them
            ClassifyExistingElements();
        }

        /// <summary>
        /// Adds a job for each imported Member or None record whose ID exists in the project, then
        /// a Delete job for each project ID not present in the import. Imported IDs absent from the
        /// project get no job here; SetElementsWorkFlowGuid adds them later as New.
        /// </summary>
        private void ClassifyExistingElements()
        {
            var refSharedGuid = new Guid("f40c8803-b270-4587-8fea-8a3388d2315f");

            /* 
             * First cycle adds all of the modification types (for the element which will be modified, kept,etc.)
             * Second adds all of the existing elements which are not in the imported data, these will be deleted from the project (actual Revit project)
             */

            // Első az imáportált elemeken végigmegyünk, itt vagy Modify vagy Unchanged lesz a JabType. A NEW-t majd később fogjuk beállítani!
            foreach (KeyValuePair<string, RWorkFlowHelpRec> importData in _importedElements)
            {
                // Only members yet! It will be the 'Assembly' which will behave like one element
                if (importData.Value.ElemTipus != EWorkFlowElementType.Member &&
                    importData.Value.ElemTipus != EWorkFlowElementType.None)
                    continue;

                //Ha benne van
                if (!_existingElements.TryGetValue(importData.Key, out Element value))
                    continue;

                // Default
                WorkFlowType jobType = WorkFlowType.Modify;

                //Ambiguous esetek vizsgálata, ha Ívelt falelem
                Wall wall = value as Wall;
                // A wall whose location curve is an Arc cannot be compared reliably, so it is
                // handled by the AmbiguousCase setting rather than by the comparers.
                bool isAmbiguous = false;
                if (wall != null)
                {
                    LocationCurve locCurve = wall.Location as LocationCurve;
                    if (locCurve != null)
                    {
                        Arc arc = locCurve.Curve as Arc;
                        if (arc != null)
                        {
                            isAmbiguous = true;
                            // KeepOld keeps the project wall (Unchanged) and marks each of the
                            // record's imported elements Skipped so they are not recreated;
                            // otherwise the wall stays Modify and will be replaced.
                            jobType = AmbiguousCase == TaskAtAmbiguousCase.KeepOld ? WorkFlowType.Unchanged : WorkFlowType.Modify;
                            if (AmbiguousCase == TaskAtAmbiguousCase.KeepOld)
                                foreach (var index in importData.Value.Indexek)
                                {
                                    var h = importData.Value;
                                    if (h.Szerkelem())
                                    {
                                        _importObj.FAxSzerkelemek[index].Skipped = true;
                                    }
                                    else
                                    {
                                        _importObj.FAxRegiok[index].Skipped = true;
                                    }
                                }
                            else
                            {
                                HasElementsToDelete = true;
                            }
                        }
                    }
                }

                // The key came from this same parameter, so paramStr is normally equal to
                // importData.Key.
                var parameter = value.get_Parameter(refSharedGuid);
                if (parameter == null || !parameter.IsShared)
                    continue;

                var paramStr = parameter.AsString();

                // Only the first index of the record is kept, so a record with an empty Indexek
                // array throws here.
                JobAfterImport jobData = new JobAfterImport
                {
                    Importindex = importData.Value.Indexek[0],
                    Jobtype = jobType,
                    Szerkelem = importData.Value.Szerkelem(),
                    WorkFlowGuid = paramStr
                };

                JobsAfterImport.Add(value, jobData);

                //ha ambiguous esetben stratégiát kell választani, felhasználn
                if (isAmbiguous)
                {
                    AmbiguousElements.Data.Add(new AmbiguousElementRec { Element = jobData, Reason = AmbiguityReason.CurvedWall });
                }
            }

            //A másodikhoz csak az existből kikeressük azt ami nem szerepel benne az importdata-ban, csak Azokat fogjuk
            //hozzáadni mint törlendő elem
            foreach (KeyValuePair<string, Element> exist in _existingElements.Where((exist) => { return !_importedElements.ContainsKey(exist.Key); }))
            {
                //Amit majd later törölni fogunk
                JobsAfterImport.Add(exist.Value, new JobAfterImport { Importindex = 0, Jobtype = WorkFlowType.Delete, Szerkelem = false });
                // The flag is raised once for each existing ID that has no imported counterpart.
                HasElementsToDelete = true;
            }
        }

        /// <summary>
        /// Szerkelem chooses the linear comparer over FAxSzerkelemek, otherwise the planar comparer
        /// over FAxRegiok; in both cases the element at Importindex is compared with the existing
        /// Revit element.
        /// </summary>
        private ElementComparer CreateComparer(Element elemOrig, JobAfterImport jobData)
        {
            return jobData.Szerkelem ? new LinearElementComparer(elemOrig, _importObj.FAxSzerkelemek[jobData.Importindex], _importObj, _importObj.FActiveDocument, this)
                                     : new PlanarElementComparer(elemOrig, _importObj.FAxRegiok[jobData.Importindex], _importObj, _importObj.FActiveDocument, this) as ElementComparer;
        }

        /// <summary>
        /// Runs a comparer for every Modify job. Equal turns it to Unchanged and marks the imported
        /// element Skipped; DontKnow does the same only under KeepOld and always adds an ambiguity
        /// record. Any other result leaves the job as Modify.
        /// </summary>
        public void CompareModifiedElements()
        {
            //Végigmegyünk és hasonlítjuk ez az elem megegyezik e az eredetivel! (amivel exportáltunk)
            foreach (Element modifiedElem in JobsAfterImport.Keys.ToList())
            {
                // The keys were copied with ToList so the loop can write records back into
                // JobsAfterImport while iterating.
                JobAfterImport element = JobsAfterImport[modifiedElem];
                if (element.Jobtype != WorkFlowType.Modify)
                    continue;

                ElementComparer comparer = CreateComparer(modifiedElem, element);
                var compareResult = comparer.Compare();

                switch (compareResult)
                {
                    //Ha azonos az elem akkor kiveszem az újból importálandók közül és Unchanged-ként hagyom meg
                    case CompareResult.Equal:
                        {
                            if (element.Szerkelem)
                            {
                                _importObj.FAxSzerkelemek[element.Importindex].Skipped = true;
                            }
                            else
                            {
                                _importObj.FAxRegiok[element.Importindex].Skipped = true;
                            }

                            //Változtatunk a JobTípuson
                            element.Jobtype = WorkFlowType.Unchanged;
                            // The changed record is written back so the dictionary entry carries
                            // the new job type.
                            JobsAfterImport[modifiedElem] = element;
                            break;
                        }
                    // DontKnow still records the ambiguity under KeepOld, so the user sees the
                    // element in either case.
                    case CompareResult.DontKnow:
                        {
                            if (AmbiguousCase == TaskAtAmbiguousCase.KeepOld)
                            {
                                if (element.Szerkelem)
                                {
                                    _importObj.FAxSzerkelemek[element.Importindex].Skipped = true;
                                }
                                else
                                {
                                    _importObj.FAxRegiok[element.Importindex].Skipped = true;
                                }

                                //Változtatunk a JobTípuson
                                element.Jobtype = WorkFlowType.Unchanged;
                                JobsAfterImport[modifiedElem] = element;
                            }

                            // The stored record is the job data read at the start of this
                            // iteration, including a job type changed just above.
                            AmbiguousElementRec ambiguousRec =
                                new AmbiguousElementRec { Element = element, Reason = comparer.AmbiguityReason };
                            AmbiguousElements.Data.Add(ambiguousRec);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// With false, deletes every element whose job is Delete; with true, deletes the existing
        /// project elements whose IDs match the ambiguity records. Elements are unpinned and
        /// deleted in one transaction; any exception rolls it back and returns false.
        /// </summary>
        public bool DeleteEverything(bool fromAmbiguousElements)
        {
            List<ElementId> IdsTobeDel = new List<ElementId>(JobsAfterImport.Keys.Count);

            if (!fromAmbiguousElements)
            {
                IdsTobeDel.AddRange(JobsAfterImport
                    .Where((jobAfterImport) => { return jobAfterImport.Value.Jobtype == WorkFlowType.Delete; })
                    .Select((jobAfterImport) => { return jobAfterImport.Key; })
                    .Select((elem) => { return elem.Id; }));
            }
            else
            {
                foreach (AmbiguousElementRec rec in AmbiguousElements.Data)
                {
                    AmbiguousElementRec r = rec;
                    // Ambiguity records whose ID is not among the collected existing elements are
                    // passed over.
                    if (_existingElements.TryGetValue(r.Element.WorkFlowGuid, out Element elem))
                    {
                        IdsTobeDel.Add(elem.Id);
                    }
                }
            }

            Transaction transaction = new Transaction(_importObj.FActiveDocument);
            try
            {
                transaction.Start("Deleting objects from project");

                // Unpinning comes first, inside the same transaction, so pinned elements can be
                // deleted.
                Utils.Unpin(IdsTobeDel, _importObj.FActiveDocument);
                _importObj.FActiveDocument.Delete(IdsTobeDel);

                transaction.Commit();
                return true;
            }
            catch
            {
                transaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Turns every Delete job into Unchanged, so those project elements are kept. The keys are
        /// gathered first and the records are then written back one by one.
        /// </summary>
        public void ChangeAllFromDeleteToUnchanged()
        {
            List<Element> deletes = JobsAfterImport
                .Where((jobAfterImport) => { return jobAfterImport.Value.Jobtype == WorkFlowType.Delete; })
                .Select((jobAfterImport) => { return jobAfterImport.Key; })
                .ToList();

            foreach (Element elem in deletes)
            {
                JobAfterImport rec = JobsAfterImport[elem];
                rec.Jobtype = WorkFlowType.Unchanged;
                JobsAfterImport[elem] = rec;
            }
        }

        /// <summary>
        /// Deletes every element with a Modify job and stores its current parameter value as the
        /// job's WorkFlowGuid, so the ID can later be written onto the new representation. Returns
        /// true without a transaction when nothing is queued; otherwise a failure rolls back and
        /// returns false.
        /// </summary>
        public bool DeleteElementsToBeModified()
        {
            List<ElementId> IdsTobeDel = new List<ElementId>(JobsAfterImport.Keys.Count);

            //Shared Guid
            Guid sharedGuid = new Guid("f40c8803-b270-4587-8fea-8a3388d2315f");

            List<Tuple<Element, JobAfterImport>> modifiedJobsWithObsolete = new List<Tuple<Element, JobAfterImport>>(JobsAfterImport.Keys.Count);
            foreach (Element elem in JobsAfterImport.Keys)
            {
                JobAfterImport jobData = JobsAfterImport[elem];
                if (jobData.Jobtype != WorkFlowType.Modify)
                    continue;

                var parameter = elem.get_Parameter(sharedGuid);

                // The element is queued for deletion even when its parameter is missing or empty.
                IdsTobeDel.Add(elem.Id);

                if (parameter == null || !parameter.IsShared)
                    continue;

                var paramStr = parameter.AsString();
                if (!String.IsNullOrEmpty(paramStr))
                {
                    //A Modifynál a JobAfterImport-ban ObsoleteWorkflow-t tárolunk
                    //Feltételezzük, hogy nem számozzunk újra a modellbe már beimportált elemeket. Az új számozás minden szerkezeti típushoz 0-tól kezdődik.
                    jobData.WorkFlowGuid = paramStr;
                    // Updates are collected and applied after the loop, because the loop is
                    // enumerating JobsAfterImport.Keys.
                    modifiedJobsWithObsolete.Add(new Tuple<Element, JobAfterImport>(elem, jobData));
                }
            }

            //A JobsAfterImport-ot nem lehet változtatni a ciklus közben, de az Element-key-ek maradnak
            foreach (Tuple<Element, JobAfterImport> tuple in modifiedJobsWithObsolete)
            {
                JobsAfterImport[tuple.Item1] = tuple.Item2;
            }

            // No transaction is opened when there is nothing to delete.
            if (IdsTobeDel.Count == 0)
            {
                return true;
            }

            Transaction transaction = new Transaction(_importObj.FActiveDocument);
            try
            {
                transaction.Start("Deleting objects from project");
                
                Utils.Unpin(IdsTobeDel, _importObj.FActiveDocument);
                _importObj.FActiveDocument.Delete(IdsTobeDel);

                transaction.Commit();
                return true;
            }
            catch
            {
                transaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// For each New or Modify job, writes the job's WorkFlowGuid onto the imported
        /// representation at Importindex if its shared parameter is writable and empty. Opens no
        /// transaction of its own; the first exception stops the loop and returns false without
        /// undoing earlier writes.
        /// </summary>
        public bool InjectWorkFlowGuidOfNewElements()
        {
            try
            {
                //A Shared Guid
                Guid sharedGuid = new Guid("f40c8803-b270-4587-8fea-8a3388d2315f");
                foreach (JobAfterImport element in JobsAfterImport.Values)
                {
                    // Unchanged elements keep their existing element, and Delete jobs have no
                    // imported representation.
                    if (element.Jobtype == WorkFlowType.Unchanged || element.Jobtype == WorkFlowType.Delete)
                        continue;

                    //Az elemet megkeresem
                    Element revitElem = element.Szerkelem
                        ? _importObj.FAxSzerkelemek[element.Importindex].Representation
                        : _importObj.FAxRegiok[element.Importindex].Representation;

                    // A representation that was never created is passed over.
                    if (revitElem == null) continue;

                    var parameter = revitElem.get_Parameter(sharedGuid);
                    if (parameter == null || parameter.IsReadOnly || !parameter.IsShared)
                        continue;

                    var paramStr = parameter.AsString();
                    if (String.IsNullOrEmpty(paramStr))
                        parameter.Set(element.WorkFlowGuid);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Eight built-in categories; the same list limits which elements are scanned on import and
        /// which categories the shared parameter is bound to.
        /// </summary>
        private void FillWorkFlowCategories()
        {
            //Ezek azok a kategóriák amik rendben vannak a workflow-hoz!
            //Azért csak BuiltInCategory mert a TransLog export valamilyen direkt builtin cat-ot fog használni, az alap szerkezetit
            //Ezzel fogjuk majd szűrni, hogy ezekből a kategóriákból lehessen szerkezeti elemet felvenni
            WorkFlowCategories = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_Roofs,
                BuiltInCategory.OST_Ramps,
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_StructuralFoundation,
                BuiltInCategory.OST_StructuralTruss,
            };
        }

        /// <summary>
        /// Points the application at the shared-parameter file next to this assembly and looks up
        /// the workflow group and its ID definition by name. Returns false when the directory or
        /// file is missing or the group is absent, and throws NotSupportedException when the group
        /// exists without the definition. From the file switch on, the application keeps the new
        /// file name until RestoreFormerSharedParamsFile.
        /// </summary>
        public bool TryToInjectWorkFlowParamsToProject()
        {
            UIApplication uiApp = _exportObj != null ? _exportObj.GetApplication() : _importObj.GetApplication();

            // Saved before any early return, so RestoreFormerSharedParamsFile can always put the
            // former name back.
            _formerSharedParametersFile = uiApp.Application.SharedParametersFilename;
            string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            if (path == null)
                return false;

            string sharedFile = System.IO.Path.Combine(path, "SharedParameters.txt");
            if (!System.IO.File.Exists(sharedFile))
                return false;

            // The application setting is changed here, before the group check can fail.
            uiApp.Application.SharedParametersFilename = sharedFile;
            DefinitionFile openFile = uiApp.Application.OpenSharedParameterFile();

            //Ha a WorkflowGroup megvan!
            if (openFile.Groups.Any((group) => { return group.Name == "Axis_WorkFlow"; }))
            {
                // Only the first definition with the matching name is taken.
                _workflowGroup = openFile.Groups["Axis_WorkFlow"];
                //Aztán a WorkflowParam
                var enumerator = _workflowGroup.Definitions.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Name != "AxisRevitWorkflowID")
                        continue;

                    _workflowDefinition = enumerator.Current;
                    break;
                }
            }

            //Ha nincs workflow Group
            if (_workflowGroup == null)
                return false;

            //Ha nincs workflow Defin
            if (_workflowDefinition == null)
                throw new NotSupportedException();

            return true;
        }

        /// <summary>
        /// Puts back the saved shared-parameter file name and clears it, so a second call does
        /// nothing.
        /// </summary>
        public void RestoreFormerSharedParamsFile()
        {
            if (_formerSharedParametersFile == null)
            {
                return;
            }

            UIApplication uiApp = _exportObj != null ? _exportObj.GetApplication() : _importObj.GetApplication();
            uiApp.Application.SharedParametersFilename = _formerSharedParametersFile;
            _formerSharedParametersFile = null;
        }

        /// <summary>
        /// Binds the workflow definition as an instance parameter, under the text group, to the
        /// existing WorkFlowCategories of the active document. Returns true without changes when it
        /// is already bound or no category exists, and false when the document is read-only or
        /// anything throws. In export mode a successful bind is followed by saving the document.
        /// </summary>
        public bool TryToInjectProjectParameters()
        {
            //Ha nincs deF
            if (_workflowDefinition == null)
                return false;

            try
            {
                //Binding
                UIApplication uiApp = _exportObj != null ? _exportObj.GetApplication() : _importObj.GetApplication();
                // The transaction targets the active UI document, which may not be the import
                // object's FActiveDocument.
                Transaction paramTransaction = new Transaction(uiApp.ActiveUIDocument.Document);

                try
                {
                    paramTransaction.Start("Injecting project parameters");

                    //Insert
                    BindingMap bind = uiApp.ActiveUIDocument.Document.ParameterBindings;

                    //Ha megvan
                    if (bind.Contains(_workflowDefinition))
                    {
                        // An existing binding counts as success; the empty transaction is rolled
                        // back.
                        paramTransaction.RollBack();
                        return true;
                    }

                    if (uiApp.ActiveUIDocument.Document.IsReadOnlyFile)
                    {
                        paramTransaction.RollBack();
                        return false;
                    }

                    //Kategoriák
                    Categories cats = uiApp.ActiveUIDocument.Document.Settings.Categories;

                    // Map the workflow categories to actual categories, check that the map is not null
                    // After that add them to our Catset
                    var mapped = from workFlowCategory in WorkFlowCategories select cats[workFlowCategory];
                    // Categories the document does not provide come back null and are dropped.
                    var notnull = from cat in mapped where cat != null select cat;

                    // CategorySet
                    CategorySet categorySet = uiApp.Application.Create.NewCategorySet();
                    foreach (Category cat in notnull)
                    {
                        categorySet.Insert(cat);
                    }
                    //Ha üres akkor nem raktam bele "jó" categoriát, ekkor is sikerülnek az inject-ok, csak egyben visszafelé is,
                    //A GUID-ot nem tudjuk a shared paraméterhez ráadni, ami egyben lehetetlenné teszi később az élő betöltést
                    if (categorySet.Size == 0)
                    {
                        // With no category to bind, the method reports success without adding the
                        // parameter.
                        paramTransaction.RollBack();
                        return true;
                    }

                    //Csak Instance Paraméter legyen bele injectálva
                    InstanceBinding bindingInstance = uiApp.Application.Create.NewInstanceBinding(categorySet);

                    // Insert returns false without throwing when the binding is not added, and
                    // that value becomes the result.
                    bool bBind = bind.Insert(_workflowDefinition, bindingInstance, GroupTypeId.Text);

                    paramTransaction.Commit();

                    // Only the export side saves, so the new binding is stored before the export
                    // reads the parameter; a never-saved document goes through SaveAs.
                    if (bBind && _exportObj != null)
                    {
                        if (!uiApp.ActiveUIDocument.Document.IsReadOnlyFile)
                        {
                            if (string.IsNullOrEmpty(uiApp.ActiveUIDocument.Document.PathName))
                            {
                                uiApp.ActiveUIDocument.SaveAs();
                            }
                            else
                            {
                                uiApp.ActiveUIDocument.Document.Save();
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                    return bBind;
                }
                catch (Exception e)
                {
                    paramTransaction.RollBack();
                    return false;
                }
            }
            catch (Exception e)
            {
                // Reached for failures outside the inner try, such as creating the transaction,
                // and for anything the inner catch throws, including from RollBack.
                return false;
            }
        }

        /// <summary>
        /// Replaces the Revit selection with either the imported representations of the ambiguous
        /// records or the JobsAfterImport keys whose job type matches selectAfter.
        /// </summary>
        private void Select(SelectAfter selectAfter)
        {
            //Kiíratjuk a változásokat! Szeretné azt a halmazt amit meg tudunk mutatni nekik és rá tudnak nézni, hová kellene beilleszteni kb, hogy max győzződjön meg önteletleg
            //Kiválasztjuk az ambiguos elemeket! (nem tudom hány van közöttük, és KEEP_NEW miatt lehet törölni)
            UIApplication uiApp = _importObj.GetApplication();
            Selection sel = uiApp.ActiveUIDocument.Selection;

            List<ElementId> elementIds = new List<ElementId>();
            // For ambiguity records the imported representation is selected, not the existing
            // project element; missing representations are passed over.
            if (selectAfter == SelectAfter.Ambiguous)
            {
                foreach (AmbiguousElementRec element in AmbiguousElements.Data)
                {
                    JobAfterImport elem = element.Element;
                    Element curr = elem.Szerkelem ? _importObj.FAxSzerkelemek[elem.Importindex].Representation : _importObj.FAxRegiok[elem.Importindex].Representation;
                    if (curr == null) continue;
                    elementIds.Add(curr.Id);
                }
            }
            else // Types here 
            {
                // Matching is done on the numeric value, so every SelectAfter value other than
                // Ambiguous and Nothing must equal the WorkFlowType value it stands for.
                uint stype = (uint)selectAfter;
                elementIds.AddRange(JobsAfterImport
                    .Select((jobAfterImport) => { return new { jobAfterImport, id = (uint)jobAfterImport.Value.Jobtype }; })
                    .Where((a) => { return (stype == a.id); })
                    .Select((a) => { return a.jobAfterImport.Key.Id; })
                );
            }

            //Ha valamelyik törölni való (modify, törlés, ness. esetén szerepel itt), akkor seteljük
            if (elementIds.Any())
            {
                // An empty result leaves the current selection untouched.
                sel.SetElementIds(elementIds);
            }
        }

        /// <summary>
        /// Shows the result dialog modally; after it closes, the selection is changed unless the
        /// dialog's SelectType is Nothing.
        /// </summary>
        public void ShowWorkFlowResults()
        {
            WorkFlowResult results = new WorkFlowResult(this);
            results.ShowDialog();

            if (results.SelectType == SelectAfter.Nothing)
            {
                return;
            }

            Select(results.SelectType);
        }
    }
}
