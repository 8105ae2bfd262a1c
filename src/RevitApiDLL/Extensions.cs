/*
 * Extension methods for Revit (whose internal length unit is feet) covering meter, inch and feet
 * conversion, writing a count-prefixed list, scaling a transform, document queries for materials,
 * levels and rebar containers, and wrappers that run an action inside a Transaction,
 * SubTransaction or sketch edit scope. InSketchEdit opens a SketchEditScope and runs its action
 * through InTransaction, and both use the shared DefaultFailuresPreprocessor when none is given.
 * The transaction wrappers commit only if the action leaves the transaction open. On any failure
 * they roll back what is still open and rethrow a new Exception that wraps the original. The
 * remaining methods read binary XYZ values and show sample rebar, color, rotate and move
 * operations.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace RevitApiDLL;

/// <summary>
/// Revit.Unit = Feet
/// Extensions.cs
/// </summary>
public static class RevitExtensionClass
{
    /// <summary>
    /// Public and writable, so a change affects every inch conversion in both directions; 1 m gives
    /// 39.37007874 in.
    /// </summary>
    public static double cMeterToInch = 39.37007874;
    /// <summary>
    /// Factor used by Convert_MeterToFeet, Convert_FeetToMeter and the Transform conversion; for
    /// example, 2.5 m becomes 8.2021 ft.
    /// </summary>
    public static double cMeterToFeet = 3.2808399;

    public static void RebarTeszt()
    {
    }

    #region Transform

    public static double Convert_MeterToInch(this double meter)
    {
        return meter * cMeterToInch;
    }

    /// <summary>
    /// The argument is divided by the meter-to-inch factor, so it is taken as inches whatever its
    /// name says; 39.37007874 returns 1.0.
    /// </summary>
    public static double Convert_InchToMeter(this double feet)
    {
        return feet / cMeterToInch;
    }

    public static double Convert_MeterToFeet(this double meter)
    {
        return meter * cMeterToFeet;
    }

    /// <summary>
    /// For example, 10 ft / 3.2808399 gives about 3.048 m.
    /// </summary>
    public static double Convert_FeetToMeter(this double feet)
    {
        return feet / cMeterToFeet;
    }
    /// <summary>
    /// Function to write a list of data elements.
    /// </summary>
    /// <typeparam name="D">Item type.</typeparam>
    /// <param name="items">List to convert to an array.</param>
    /// <param name="writer">Binary writer.</param>
    /// <param name="FileVersion">Version number of data content.</param>
    /// <param name="loop">Delegate</param>
    public delegate void WriterDelegate<D>(BinaryWriter writer, VersionRec FileVersion, int index, D item, string prefix);

    /// <summary>
    /// The stream layout is the item count first, then each item in index order, each written by
    /// the caller's delegate, so a reader must read the count and then exactly that many items in
    /// the same order.
    /// </summary>
    public static void WriteData<D>(this IList<D> items, BinaryWriter writer, VersionRec FileVersion, WriterDelegate<D> loop, string prefix = null)
    {
        int count = items.Count();
        writer.WriteInt32(count, prefix, "Count");
        for (int I = 0; I < items.Count; I++)
        {
            D v = items[I];
            // Each item gets an indexed prefix: prefix "Bars" at index 2 gives "Bars[2]", and a
            // null prefix gives just "[2]".
            loop(writer, FileVersion, I, v, $"{prefix}[{I}]");
        }
    }
    #endregion
}

/// <summary>
/// Revit.Transform extension funtions.
/// </summary>
public static class RevitTransformExtension
{
    /// <summary>
    /// Converts the transform from meter to feet
    /// </summary>
    /// <param name="transform"></param>
    public static Transform Convert_MeterToFeet(this Transform transform)
    {
        // Starts from identity and replaces all three basis vectors and the origin. Each basis
        // vector is scaled by the factor as well, so the result stretches lengths instead of only
        // moving the origin: BasisX (1,0,0) becomes (3.2808399,0,0).
        Transform tr = Transform.Identity;
        tr.BasisX = transform.BasisX * RevitExtensionClass.cMeterToFeet;
        tr.BasisY = transform.BasisY * RevitExtensionClass.cMeterToFeet;
        tr.BasisZ = transform.BasisZ * RevitExtensionClass.cMeterToFeet;
        tr.Origin = transform.Origin * RevitExtensionClass.cMeterToFeet;
        return tr;
    }
}

/// <summary>
/// Revit.Document extension funtions.
/// Extensions.cs
/// </summary>
public static class RevitDocumentExtension
{
    /// <summary>
    /// One logging channel at Debug level shared by every method of this class.
    /// </summary>
    public static Logger Log = Logger.GetChannel("RevitDocExt.", eLogLevel.Debug);
    /// <summary>
    /// One shared preprocessor instance that InTransaction and InSketchEdit use whenever the caller
    /// passes null.
    /// </summary>
    public static readonly IFailuresPreprocessor DefaultFailuresPreprocessor = new WarningSwallowerImport();

    /// <summary>
    /// Collect materials from revit document
    /// </summary>
    public static IList<Material> AxisVM_GetMaterials(this Document doc)
    {
        // Takes only non-type elements of class Material and copies them into a new list that the
        // caller owns.
        var collector = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfClass(typeof(Material))
          .ToElements()
          .Cast<Material>();
        return new List<Material>(collector);
    }

    /// <summary>
    /// Collect material by name from revit document
    /// </summary>
    public static Material AxisVM_GetMaterial(this Document doc, string _materialName)
    {
        // Lists every material again on each call and compares names exactly and case-sensitively;
        // it returns the first match, or null when none matches.
        var _materials = doc.AxisVM_GetMaterials();
        var _material = _materials.Where(m => m.Name == _materialName).FirstOrDefault();
        return _material;
    }

    /// <summary>
    /// Collect levels from revit document
    /// </summary>
    public static List<Level> AxisVM_GetLevels(this Document doc)
    {
        // Returns every Level element in collector order as a new list.
        var collector = new FilteredElementCollector(doc).OfClass(typeof(Level))
          .ToElements()
          .Cast<Level>();
        return new List<Level>(collector);
    }

    /// <summary>
    /// Runs the action on the sketch's elements inside a SketchEditScope plus an inner transaction,
    /// and commits the scope only after that transaction has committed.
    /// </summary>
    public static void InSketchEdit(this Document document, ElementId elementId, Action<Transaction, Autodesk.Revit.DB.Sketch> action, string name = "SketchEdit", IFailuresPreprocessor failurePreprocessor = null)
    {
        if (document is null)
        {
            throw new ArgumentNullException("Document parameter can't be null!");
        }

        var sk = document.GetElement(elementId);
        // An id that does not resolve to a Sketch, including a missing element, throws
        // NullReferenceException with the id, and no scope is opened.
        if (sk is Autodesk.Revit.DB.Sketch sketch)
        {
            using (var t = new SketchEditScope(document, name))
            {
                // Resolved once so that the inner transaction and the scope commit use the same
                // preprocessor.
                failurePreprocessor ??= DefaultFailuresPreprocessor;
                // The scope is started before InTransaction opens its transaction, so those
                // changes belong to this sketch edit and are kept or cancelled with it.
                t.Start(elementId);
                // Call down to the base Start method, with the element ID to identify the sketch
                try
                {
                    document.InTransaction((trans) => {
                        Log.Debug("Start SketchEdit:" + name);
                        action(trans, sketch);
                    }, "Transaction of " + name, failurePreprocessor);
                    // Reached only when InTransaction returned normally; an exception from it
                    // skips the scope commit and goes to the catch.
                    t.Commit(failurePreprocessor);
                } catch (Exception e)
                {
                    Log.Warning("Cancel SketchEdit:" + name);
                    // Cancels only a scope still active, so a scope that already ended is not
                    // cancelled again before the wrapped exception is thrown.
                    if (t.IsActive)
                    {
                        Log.Warning("IsActive SketchEdit:" + name);
                        t.Cancel();
                    }
                    throw new Exception("Cancel SketchEdit:" + name, e);
                } finally { Log.Info("Commited SketchEdit:" + name); }
            }
        } else { throw new NullReferenceException($"Invalid sketchId:{elementId}"); }
    }

    /// <summary>
    /// Transaction esetén meghívandó metódus visszavonás esetén <br />
    /// 1. csak annyit kell hívni, hogy    document.InTransaction(...) <br />
    /// 2. majd átadni neki a tennivalókat rollback esetén: A()           </summary>
    /// <param name="document"></param>
    /// Sample: doc.InTransaction(()=>{ do sun thing }, "TR_NAME");
    /// <param name="action"></param>
    /// <param name="name"></param>
    /// <param name="failurePreprocessor">"WarningSwallower"</param>
    public static void InTransaction(this Document document, Action<Transaction> action, string name = "TR", IFailuresPreprocessor failurePreprocessor = null)
    {
        if (document is null)
        {
            throw new ArgumentNullException("Document parameter can't be null!");
        }

        // Keeps the reference passed in; after the action and again in finally, the parameter is
        // compared against it.
        var refDocNdx = document;

        // The using block disposes the transaction on every path, including the rethrows in the
        // catch.
        using (Transaction t = new Transaction(document, name))
        {
            try
            {
                Log.Debug("Init Transaction:" + name);
                failurePreprocessor ??= DefaultFailuresPreprocessor;
                FailureHandlingOptions failOptions = t.GetFailureHandlingOptions();
                // The preprocessor is attached before Start, and the same options object is passed
                // to Commit.
                failOptions.SetFailuresPreprocessor(failurePreprocessor);
                Log.Debug("Start Transaction:" + name);
                t.Start();
                Log.Debug("Invoke Transaction:" + name);
                // Any exception from the action goes to the catch below, which rolls back the
                // still-open transaction.
                action(t);
                if (document != refDocNdx)
                {
                    throw new ArgumentException("Not allowed to change of document parameter!");
                }

                Log.Debug("Committing Transaction:" + name);
                // Commits only a transaction that is still open. If the action committed or rolled
                // back itself, or Commit returns a status other than Committed, the exception
                // thrown below is caught by this method's own catch. Because the transaction has
                // then ended, that catch takes its no-rollback branch.
                if (t.HasStarted() && !t.HasEnded() && t.Commit(failOptions) == TransactionStatus.Committed)
                {
                    Log.Debug("Committed Transaction:" + name);
                } else
                {
                    throw new Exception($"Problem at commit transaction State:{t.GetStatus()}");
                }
            }
            catch (Exception e)
            {
                Log.Debug($"Error Transaction:{name}  State:{t.GetStatus()}");
                // Rolls back only what is still open, and keeps the original exception as the
                // inner exception of the one rethrown.
                if (t.HasStarted() && !t.HasEnded())
                {
                    Log.Debug("RollBack Transaction:" + name + " ");
                    t.RollBack();
                    throw new Exception("RollBacked Transaction:" + name, e);
                } else { throw new Exception($"Error Transaction:{name}  State:{t.GetStatus()}", e); }
            }
            finally
            {
                if (refDocNdx != document)
                {
                    Log.Warning($"Unexpected change of argumentum document:{document}");
                    document = refDocNdx;
                }
            } // RestoreOriginalDocument
        }
    }

    /// <summary>
    /// Same pattern as InTransaction, but with no failure preprocessor. The name only labels log
    /// messages. Revit requires an open Transaction on the document, for example inside an
    /// InTransaction action.
    /// </summary>
    public static void InSubTransaction(this Document document, Action<SubTransaction> action, string name = "TR")
    {
        if (document is null)
        {
            throw new ArgumentNullException("Document parameter can't be null!");
        }

        var refDocNdx = document;

        using (SubTransaction t = new SubTransaction(document))
        {
            try
            {
                Log.Debug("Start SubTransaction:" + name);
                t.Start();
                Log.Debug("Invoke SubTransaction:" + name);
                action(t);
                if (document != refDocNdx)
                {
                    throw new ArgumentException("Not allowed to change document parameter!");
                }

                Log.Debug("Comminting SubTransaction:" + name);
                // As in InTransaction, a subtransaction the action already ended, or any result
                // other than Committed, is sent to the catch as an error.
                if (t.HasStarted() && !t.HasEnded() && t.Commit() == TransactionStatus.Committed)
                {
                    Log.Debug("Commit SubTransaction:" + name);
                } else
                {
                    throw new Exception("Problem at commit subtransaction");
                }
            }
            catch (Exception e)
            {
                // A subtransaction still open is rolled back before the wrapped exception is
                // rethrown; one already ended is only reported.
                if (t.HasStarted() && !t.HasEnded())
                {
                    t.RollBack();
                    Log.Debug("RollBack SubTransaction:" + name);
                    throw new Exception("RollBack SubTransaction:" + name, e);
                } else
                {
                    Log.Debug("Error SubTransaction:" + name);
                    throw new Exception("Error SubTransaction:" + name, e);
                }
            }
            finally
            {
                if (refDocNdx != document)
                {
                    Log.Warning($"Unexpected change of argumentum document:{document}");
                    document = refDocNdx;
                }
            } // RestoreOriginalDocument
        }
    }

    /// <summary>
    /// Removes the reinforcement system from an AreaReinforcement and converts it into individual rebars.
    /// </summary>
    public static IList<ElementId> ExplodeRebarSystem(this Document doc, AreaReinforcement _areaReinforcement)
    {
        // Revit removes the area system and returns the ids of the rebars created from it; this
        // runs inside an open transaction.
        return AreaReinforcement.RemoveAreaReinforcementSystem(doc, _areaReinforcement);
    }

    /// <summary>
    /// read xyz coords from stream reader
    /// </summary>
    public static XYZ ReadXYZ(this BinaryReader reader, string name = "")
    {
        // Passes an empty prefix; with the default empty name, nothing is logged.
        return ReadXYZ(reader, "", name);
    }

    public static XYZ ReadXYZ(this BinaryReader reader, string prefix, string name)
    {
        // C# evaluates the arguments from left to right, so the stream order is X, then Y, then Z,
        // and three doubles (24 bytes) are consumed.
        XYZ p = new XYZ(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
        // Logs only when a name is given, with each coordinate shown to four decimals.
        if (name.Length > 0)
        {
            Log.Debug($"{prefix}.ReadXYZ({name})=>[ {p.X:f4} ; {p.Y:f4} ; {p.Z:f4} ]");
        }

        return p;
    }

    /// <summary>
    /// Create rebar container for specific model
    /// </summary>
    public static Autodesk.Revit.DB.Structure.RebarContainer CreateRebarContainer(this Document document, Autodesk.Revit.DB.Element element, RebarContainerType rebarContainerType = null)
    {
        // With no type given, a default container type is created first. That step and the
        // container creation both change the document, so this runs inside an open transaction.
        var rebarContainerTypeId = rebarContainerType is null ? RebarContainerType.CreateDefaultRebarContainerType(document) : rebarContainerType.Id;
        var result = Autodesk.Revit.DB.Structure.RebarContainer.Create(document, element, rebarContainerTypeId);
        result.PresentItemsAsSubelements = true;
        return result;
    }

    public static IList<RebarContainer> GetRebarContainer(this Document document, Autodesk.Revit.DB.Element element)
    {
        // Every non-type element in the document is scanned and filtered in memory by host id, so
        // the cost grows with model size; the result is empty when nothing is hosted by the
        // element.
        var _id = element.Id.Value;
        var fec = new FilteredElementCollector(document);
        var rebarContainers = fec.WhereElementIsNotElementType().Where(item =>
            item is RebarContainer rc && rc.GetHostId().Value == _id
        );

        return rebarContainers.Cast<RebarContainer>().ToList();
    }

    [Obsolete("csak egyenes gerendákra működik biztosan!")]
    public static void Test_AddItemsToRebarContainer(this RebarContainer container, FamilyInstance beam, RebarBarType barType, RebarHookType hookType)
    {
        // Assume this family is a simple rectangular beam and that its axis is along the Y direction.
        // The overall height axis is along Z and the cross section of the beam is on the XZ plane.
        LocationCurve locCurve = beam.Location as LocationCurve;
        // Requires a curve-driven beam location; any other location makes locCurve null and this
        // line throws.
        var startPoint = locCurve.Curve.GetEndPoint(0);
        var endPoint = locCurve.Curve.GetEndPoint(1);
        // Create a line along the long axis of the beam
        var line = Line.CreateBound(startPoint, endPoint);
        // Create an offset for a rebar
        var offsetX = new XYZ(1, 0, 0);

        // create a one-segment rebar on each side of the member

        var newCurve = line.CreateOffset(0.5, offsetX);

        // One straight bar offset 0.5 ft from the beam axis, with the X axis given as the offset
        // reference.
        IList<Curve> revitObjectCurves = new List<Curve>() { newCurve };

        RebarBarType firstBarType = barType;
        // The X axis also serves as the bar normal, and the same hook type is used at both ends;
        // the result may be null, which the next check handles.
        var revitObjectItem = container.AppendItemFromCurves(RebarStyle.Standard, firstBarType, hookType, hookType,
            offsetX, revitObjectCurves, RebarHookOrientation.Right, RebarHookOrientation.Left, true, true);
        if (revitObjectItem is not null)
        {
            // Ten bar positions spread over a 1.5 ft array length with first and last bars
            // included, which gives 1.5 / 9 ≈ 0.167 ft between bars.
            revitObjectItem.SetLayoutAsFixedNumber(10, 1.5, true, true, true);
        }
    }

    /// <summary>
    /// Overrides only the projection line color of one element in the active view, in its own
    /// InTransaction with the default preprocessor; other views keep their graphics.
    /// </summary>
    public static void ChangeElementColor(this Document doc, ElementId id, Color color)
    {
        var ogs = new OverrideGraphicSettings();
        ogs.SetProjectionLineColor(color);
        doc.InTransaction((trans) =>
        {

            doc.ActiveView.SetElementOverrides(id, ogs);
        }, "Change Element Color");
    }

    /// <summary>
    /// Pascal XYZ koordinatarendszerben dolgozik
    /// </summary>
    /// <param name="document"></param>
    /// <param name="element"></param>
    public static void Example_RotateColumn(this Document document, Autodesk.Revit.DB.Element element)
    {
        // A fixed vertical axis at x=10, y=20 ft from z=0 to z=30; the element turns π/3 (60°)
        // about it wherever the element lies.
        XYZ pt1 = new XYZ(10, 20, 0);
        XYZ pt2 = new XYZ(10, 20, 30);
        var axisLine = Line.CreateBound(pt1, pt2);
        ElementTransformUtils.RotateElement(document, element.Id, axisLine, Math.PI / 3);
    }
    /// <summary>
    /// Example_MoveColumn
    /// </summary>
    public static void Example_MoveColumn(this Document document, Autodesk.Revit.DB.FamilyInstance column)
    {
        // Expects a point-based location, and the move itself needs a transaction that the caller
        // must already have open.
        var loc = column.Location as LocationPoint;
        var oldLocation = loc.Point;
        XYZ move = new XYZ(10, 20, 30);
        ElementTransformUtils.MoveElement(document, column.Id, move);
        // Location is read again after the move, so newLocation shows the moved point; a column at
        // Z 0 reports 30.
        loc = (column.Location as LocationPoint);
        var newLocation = loc.Point;

        String message = "Original Z location: " + oldLocation.Z.ToString() + "\nNew Z location: " + newLocation.Z.ToString();
        TaskDialog.Show("Revit", message);
    }
}
