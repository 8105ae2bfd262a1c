/*
 * Extension helpers over the Revit API: they write built-in parameters on an element, fetch a
 * document's default wall and wall foundation types, build a sphere solid by revolving a half
 * circle, and collect the structural foundations that depend on a wall. The parameter setters look
 * up the parameter and do nothing when it is missing or read-only. GetConnectingFoundations first
 * requires a downward-facing planar face in the element's geometry, then wraps each dependent
 * footing or wall foundation in a ContFootingWrapper.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;

namespace RevitApiDLL
{
    public static class RevitElementExtension
    {
        public static Logger Log = Logger.GetChannel("RevitElementExt.", eLogLevel.Info);

        public static void AxisVm_ModifyParameter(this Element inst, BuiltInParameter param, ElementId value)
        {
            Parameter p = inst.get_Parameter(param);
            // A missing or read-only parameter is skipped without any error, and the result of Set
            // is not checked, so callers cannot tell whether the value was written.
            if (null != p && !p.IsReadOnly)
            {
                p.Set(value);
            }
        }

        public static void AxisVM_ModifyParameter(this Element inst, BuiltInParameter param, string value)
        {
            Parameter p = inst.get_Parameter(param);
            if (null != p && !p.IsReadOnly)
            {
                p.Set(value);
            }
        }

        public static void AxisVM_ModifyParameter(this Element inst, BuiltInParameter param, double value)
        {
            Parameter p = inst.get_Parameter(param);
            if (null != p && !p.IsReadOnly)
            {
                p.Set(value);
            }
        }

        public static void AxisVM_ModifyParameter(this Element inst, BuiltInParameter param, int value)
        {
            Parameter p = inst.get_Parameter(param);
            if (null != p && !p.IsReadOnly)
            {
                p.Set(value);
            }
        }

        public static void AxisVM_ModifyParameter(this Element inst, BuiltInParameter param, bool value)
        {
            Parameter p = inst.get_Parameter(param);
            if (null != p && !p.IsReadOnly)
            {
                // Revit yes/no parameters hold integers, so true is stored as 1 and false as 0.
                p.Set(value ? 1 : 0);
            }
        }

        /// <summary>
        /// The cast gives null when the default type id does not resolve to a WallType.
        /// </summary>
        public static WallType AxisVM_GetDefaultWallType(this Document doc)
            => doc.GetElement(
                doc.GetDefaultElementTypeId(
                    ElementTypeGroup.WallType)) as WallType;

        public static WallFoundationType AxisVM_GetDefaultWallFoundationType(this Document doc)
           => doc.GetElement(
               doc.GetDefaultElementTypeId(
                   ElementTypeGroup.WallFoundationType)) as WallFoundationType;

        /// <summary>
        /// The comparison is strict: with eps 0.00001, a value of exactly 0.00001 is not zero.
        /// </summary>
        private static bool IsZero(double a, double eps)
        { return (eps > Math.Abs(a)); }

        /// <summary>
        /// X and Y both near zero means the vector points along the Z axis, either up or down.
        /// </summary>
        private static bool IsVertical(XYZ v, double eps)
        { return IsZero(v.X, eps) && IsZero(v.Y, eps); }

        [Obsolete("Arc.IsBound check needs!!!")]
        public static Solid CreateSphereAt(XYZ centre, double radius)
        {
            // The frame uses world axes at the centre, so the revolution turns around the vertical
            // line through the centre.
            Frame frame = new Frame(
              centre, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

            // Create a half circle profile:

            Arc arc = Arc.Create(centre - radius * XYZ.BasisZ,
              centre + radius * XYZ.BasisZ, centre + radius * XYZ.BasisX);

            // Close the profile with a diameter line:

            Line diameter = Line.CreateBound(
              arc.GetEndPoint(1), arc.GetEndPoint(0));
            // For centre at the origin and radius 2, the arc runs from (0,0,-2) to (0,0,2) through
            // (2,0,0). The diameter goes from the top back to the bottom, closing the loop.
            CurveLoop halfCircle = new CurveLoop();
            halfCircle.Append(arc);
            halfCircle.Append(diameter);
            List<CurveLoop> loops = new List<CurveLoop>(1);
            loops.Add(halfCircle);

            // Revolve half circle 360 degrees to create sphere:

            return GeometryCreationUtilities.CreateRevolvedGeometry(
              frame, loops, 0, 2 * Math.PI);
        }

        /// <summary>
        /// Returns the first planar face whose normal is vertical and points down, or null if there
        /// is none. Only solids that sit directly in the geometry element are searched.
        /// </summary>
        private static PlanarFace GetBottomFaceOfWall(Element wall, double tolerance)
        {
            Autodesk.Revit.DB.Options op
              = wall.Document.Application.Create.NewGeometryOptions();

            Autodesk.Revit.DB.GeometryElement geo = wall.get_Geometry(op);

            foreach (Autodesk.Revit.DB.GeometryObject obj in geo)
            {
                Autodesk.Revit.DB.Solid s = obj as Autodesk.Revit.DB.Solid;

                if (null != s)
                {
                    foreach (Autodesk.Revit.DB.Face f in s.Faces)
                    {
                        PlanarFace pf = f as PlanarFace;

                        // A negative normal Z separates the bottom face from a top face with the
                        // same vertical normal.
                        if (null != pf
                          && IsVertical(pf.FaceNormal, tolerance)
                          && 0.0 > pf.FaceNormal.Z)
                        {
                            return pf;
                        }
                    }
                }
            }
            return null;
        }

        public static List<ContFootingWrapper> GetConnectingFoundations(this Element item)
        {
            // With no bottom face the method returns null rather than an empty list, so callers
            // must handle both.
            PlanarFace tigaKozepsoFelulet = GetBottomFaceOfWall(item, 0.00001);
            if (tigaKozepsoFelulet == null) return null;
            ElementMulticategoryFilter emf = new ElementMulticategoryFilter(
                new List<ElementId>() { new ElementId(BuiltInCategory.OST_StructuralFoundation) });
            // The category filter limits the dependent elements to the structural foundation
            // category.
            var elementList = item.GetDependentElements(emf);
            List<ContFootingWrapper> foundations = new List<ContFootingWrapper>(); ;
            foreach (var id in elementList)
            {
                var fi = id;
                var alatamaszFoundation = item.Document.GetElement(fi);
                if (alatamaszFoundation != null)
                {
                    // Only footing-type family instances and WallFoundation elements are wrapped;
                    // other elements are skipped. The wall argument is null if the item is not a
                    // Wall.
                    if (alatamaszFoundation is Autodesk.Revit.DB.FamilyInstance &&
                    (alatamaszFoundation as Autodesk.Revit.DB.FamilyInstance).StructuralType == StructuralType.Footing)
                    {
                        ContFootingWrapper dummy = new ContFootingWrapper(item.UniqueId, item as Wall, alatamaszFoundation);
                        foundations.Add(dummy);
                    }
                    else if (alatamaszFoundation is WallFoundation)
                    {
                        ContFootingWrapper dummy = new ContFootingWrapper(item.UniqueId, item as Wall, alatamaszFoundation as WallFoundation);
                        foundations.Add(dummy);
                    }
                }
            }
            // The list is empty when no dependent foundation matches.
            return foundations;
        }
    }

}
