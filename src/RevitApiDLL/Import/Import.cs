/*
 * Logs Revit failure messages and decides whether a transaction continues, and indexes
 * single-layer wall, foundation and floor types by their only layer's material and width.
 * WarningSwallowerImport logs each failure message together with its failing element ids. It
 * deletes warnings and asks for a rollback when the severity is anything else. WallAndFloorTypeKey
 * is the lookup key. WallAndFloorTypes is a dictionary that its three subclasses fill from a
 * document's element types when they are constructed; callers then query, add or remove entries
 * through its internal helpers.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
  public class WarningSwallowerImport : IFailuresPreprocessor
  {
    readonly Logger Log = Logger.GetChannel("WarningSwallowerImport", eLogLevel.Debug);
    /// <summary>
    /// Outcome of the most recent PreprocessFailures call. Within one call it stays
    /// ProceedWithRollBack once any non-warning message has been seen.
    /// </summary>
    internal FailureProcessingResult Result;
    public FailureProcessingResult PreprocessFailures(FailuresAccessor a)
    {
      Result = FailureProcessingResult.Continue;
      var failList = a.GetFailureMessages();
      Result = FailureProcessingResult.Continue;
      foreach (var failure in failList)
      {
        // The severity comes from the accessor, not from the single message, so every message in
        // one call takes the same branch below.
        var severity = a.GetSeverity();
        string actFailList = $"Caption:{failure.GetDefaultResolutionCaption()} Desc:{failure.GetDescriptionText()} FailureID:{failure.GetFailureDefinitionId()}";
        var failingElements = failure.GetFailingElementIds();
        // For failing ids 5, 8 and 13 this appends " elementID:5, 8, 13". When no elements are
        // reported, nothing is appended.
        var enumerator = failingElements.GetEnumerator();
        if (enumerator.MoveNext())
        {
          actFailList += $" elementID:{enumerator.Current.Value}";
          while (enumerator.MoveNext())
          {
            actFailList += $", {enumerator.Current.Value}";
          }
        }

        if (severity == FailureSeverity.Warning)
        {
          Log.Warning(actFailList);
          // Removes the warning so it is not reported, and the result stays Continue.
          a.DeleteWarning(failure);
        }
        else
        {
          Log.Critical(actFailList);
          // One non-warning message makes the whole call roll back, even if the other messages
          // were warnings.
          Result = FailureProcessingResult.ProceedWithRollBack;
        }
      }//foreach
      return Result;
    }
  }

  public struct WallAndFloorTypeKey
  {
    public double Width;
    public long MaterialId;
    public bool IsFoundation;

    /// <summary>
    /// XOR of the three field hashes, so keys that are equal by Equals always get equal hash codes.
    /// </summary>
    public override int GetHashCode()
    {
      return Width.GetHashCode()
             ^ MaterialId.GetHashCode()
             ^ IsFoundation.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      if (obj is WallAndFloorTypeKey)
      {
        var other = (WallAndFloorTypeKey)obj;
        // Widths are compared exactly with no tolerance, so 0.3 and 0.30000000001 produce two
        // separate keys.
        return (Width == other.Width)
               && (MaterialId == other.MaterialId)
               && (IsFoundation == other.IsFoundation);
      }

      return false;
    }

    public override string ToString()
    {
      return ToString("WallAndFloorTypeKey");
    }

    public string ToString(string prefix)
    {
      return $"{prefix} matId={MaterialId}, layerWidth={Width:F}m ,isFoundation={IsFoundation}";
    }
  }

  public abstract class WallAndFloorTypes : Dictionary<WallAndFloorTypeKey, HostObjAttributes>
  {
    protected void CollectTypes(FilteredElementCollector collector)
    {
      foreach (var t in collector)
      {
        var hostObjAttributes = (HostObjAttributes)t;
        var comp  = hostObjAttributes.GetCompoundStructure();
        // Only compound structures with exactly one layer are indexed. Types with no compound
        // structure, or with several layers, are skipped. Keys built here always have IsFoundation
        // set to false.
        if (comp != null && comp.LayerCount == 1)
        {
          var key = Key(comp.GetMaterialId(0).Value, comp.GetLayerWidth(0), false);
          // When two types share material and width, the first one the collector yields is kept
          // and later ones are ignored.
          if (!ContainsKey(key))
          {
            Add(key, hostObjAttributes);
          }
        }
      }
    }

    internal WallAndFloorTypeKey Key(long materialId, double width, bool isFoundation)
    {
      return new WallAndFloorTypeKey
      {
        Width = width,
        MaterialId = materialId,
        IsFoundation = isFoundation


      };
    }

    internal bool HasTypeOf(WallAndFloorTypeKey key, out HostObjAttributes type)
    {
      return TryGetValue(key, out type);
    }

    /// <summary>
    /// Unlike CollectTypes, this calls Add directly, so adding a key that already exists throws
    /// ArgumentException.
    /// </summary>
    internal void AddTypeOf(WallAndFloorTypeKey key, HostObjAttributes type)
    {
      Add(key, type);
    }

    internal void RemoveTypeOf(WallAndFloorTypeKey key)
    {
      Remove(key);
    }
  }


  public class WallTypes : WallAndFloorTypes
  {
    internal WallTypes(Document doc)
    {
      // A null document leaves the dictionary empty instead of throwing; the two sibling
      // constructors below do the same.
      if (doc == null)
      {
        return;
      }

      var collector = new FilteredElementCollector(doc).OfClass(typeof(WallType));

      CollectTypes(collector);
    }
  }

  internal class WallFoundationTypes : WallAndFloorTypes
  {
    internal WallFoundationTypes(Document doc)
    {
      if (doc == null)
      {
        return;
      }

      var collector = new FilteredElementCollector(doc).OfClass(typeof(WallFoundationType));
      CollectTypes(collector);
    }
  }

  internal class FloorTypes : WallAndFloorTypes
  {
    internal FloorTypes(Document doc)
    {
      if (doc == null)
      {
        return;
      }

      var collector = new FilteredElementCollector(doc).OfClass(typeof(FloorType));

      CollectTypes(collector);
    }
  }

  public class XYZList : DataList<XYZ>
  {
  }

  public class LineList : DataList<VonalGeomRec>
  {
    
  }

}
