/*
 * Tests that AxisVM regions, written to an in-memory binary stream and parsed back as AxRegioAdat,
 * go through the domain-creation gateway of ImportFromAxis and become a floor, a wall or a family
 * instance, each linked to an analytical panel with the region's outline, thickness and material.
 * The constructor builds the document, the importer and its material store. Each test reads
 * private members of the importer by reflection: the gateway, its selector, or the material store.
 * The tests then check the created elements and outcomes, the strategy the selector names for a
 * hand-built DomainData, or that a refused region leaves the element count unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using RevitApiDLL.DomainCreation.Abstractions;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Data.ContourSegment;
using RevitApiDLL.DomainCreation.Exceptions;
using RevitApiDLL.DomainCreation.Reporting;
using RevitApiDLL.DomainCreation.Strategies.Selection;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace RevitApiDLL.Tests
{
    /// <summary>
    /// AxisVM regions made Revit elements with their analytical panels by the domain creation ImportFromAxis wires;
    /// the strategy selector's rules.
    /// </summary>
    public class DomainCreationTests
    {
        /// <summary>
        /// Revit lengths are in feet, so metres are multiplied by this (about 3.2808); 3 m becomes
        /// about 9.843 ft.
        /// </summary>
        private const double FeetPerMetre = 1 / 0.3048;

        private readonly Document FDoc;
        private readonly ImportFromAxis FImport;
        /// <summary>
        /// The Revit material that AxisVM material index 1 is bound to; the layer, panel and
        /// family-parameter assertions compare against its Id.
        /// </summary>
        private readonly Material FConcrete;

        /// <summary> A project with levels at 0 m and 3 m and one AxisVM material (index 1) bound to "C25/30". </summary>
        public DomainCreationTests()
        {
            var app = new Application();
            FDoc = app.NewProjectDocument(app.DefaultProjectTemplate);
            // Levels and materials are document changes, so they are made inside a transaction
            // that is committed before the importer is built.
            using (var t = new Transaction(FDoc, "Levels and material"))
            {
                t.Start();
                Level.Create(FDoc, 0.0);
                Level.Create(FDoc, 3.0 * FeetPerMetre);
                FConcrete = (Material)FDoc.GetElement(Material.Create(FDoc, "C25/30"));
                t.Commit();
            }
            var commandData = new ExternalCommandData { Application = new UIApplication(app) };
            // The gateway, selector and material store used by the tests are private members of
            // this importer, reached by reflection through Field.
            FImport = new ImportFromAxis(commandData, null, new UIDocument(FDoc), "", 1e-5, null, false, new DefaultSupportParameters());

            var axMaterial = AxMaterial.Create(FImport);
            // AssignedMaterial is a non-public field, so reflection sets it to bind this AxisVM
            // material to FConcrete.
            typeof(AxMaterial).GetField("AssignedMaterial", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(axMaterial, FConcrete);
            var materials = (AxMaterialStore)Field(FImport, "FAxMaterials");
            // The entry left as created is added first, so the bound material lands at index 1,
            // the material number Region writes.
            materials.Add(AxMaterial.Create(FImport));
            materials.Add(axMaterial);
        }

        /// <summary>
        /// GetField returns null for an unknown name, and GetValue on null then throws, so a
        /// renamed field fails the test at this call.
        /// </summary>
        private static object Field(object owner, string name)
            => owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        /// <summary>
        /// A region as the AxisVM file holds it: local x and y axes, the plane at z along the local z, a rectangle
        /// 0..4 m × 0..3 m of line edges (or a circle of one edge about (2, 1.5) through (3.5, 1.5)), 0.25 m thick,
        /// material 1; a hollow-core region when hollow.
        /// </summary>
        private AxRegioAdat Region(int id, XYZ x, XYZ y, double z, bool circle = false, bool hollow = false)
        {
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream, Encoding.Unicode);
            // Nine doubles, row by row: local x, local y and their cross product as local z. For
            // example, x = BasisX and y = BasisZ give z = (0, -1, 0), so the wall's z = -2 puts
            // its plane at y = 2 m.
            double[] matrix = new[] { x, y, x.CrossProduct(y) }.SelectMany(a => new[] { a.X, a.Y, a.Z }).ToArray();
            Action<BinaryWriter> contour = circle ? c => AxisFile.WriteCircle(c, 2.0, 1.5, 1.5) : c => AxisFile.WriteRectangle(c, 0, 0, 4, 3);
            AxisFile.WriteRegion(w, id, 1, matrix, z, 0.25, contour, hollow);

            // Rewinding lets the parser read from the first byte written.
            stream.Position = 0;
            // The reader uses the same Unicode encoding as the writer, so string lengths and
            // characters match.
            return AxRegioAdat.CreateFromStream(FImport, new BinaryReader(stream, Encoding.Unicode), "Regio", 8, 0);
        }

        private static XYZ Feet(double x, double y, double z) => new XYZ(x, y, z) * FeetPerMetre;

        /// <summary> The corners, rounded and sorted. </summary>
        private static List<(double, double, double)> Corners(IEnumerable<XYZ> points)
            => points.Select(p => (Math.Round(p.X, 6), Math.Round(p.Y, 6), Math.Round(p.Z, 6))).OrderBy(p => p).ToList();

        /// <summary> One structural layer of the region's thickness and material. </summary>
        private void AssertLayer(HostObjAttributes type)
        {
            // Single fails unless the compound structure has exactly one layer.
            CompoundStructureLayer layer = type.GetCompoundStructure().GetLayers().Single();
            // Width is in feet: 0.25 m is about 0.8202 ft, compared to nine decimals.
            Assert.Equal(0.25 * FeetPerMetre, layer.Width, 9);
            Assert.Equal(FConcrete.Id, layer.MaterialId);
        }

        private void AssertPanel(DomainOutcome outcome, Element physical, XYZ[] outline)
        {
            var success = Assert.IsType<DomainOutcome.Success>(outcome);
            Assert.Same(physical, success.Physical);
            AnalyticalPanel panel = success.Analytical;
            // Only the start point of each contour curve is taken, so every corner counts once.
            Assert.Equal(Corners(outline), Corners(panel.GetOuterContour().Select(c => c.GetEndPoint(0))));
            Assert.Equal(0.25 * FeetPerMetre, panel.Thickness, 9);
            Assert.Equal(FConcrete.Id, panel.MaterialId);
            // The association manager must link the panel back to the physical element checked
            // above.
            Assert.Equal(physical.Id, AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(FDoc).GetAssociatedElementId(panel.Id));
        }

        [Fact]
        public void RegionsBecomeFloorWallAndCustomFamilyWithTheirAnalyticalPanels()
        {
            var gateway = (IDomainCreationGateway)Field(FImport, "_domainCreationGateway");
            double sin60 = Math.Sin(Math.PI / 3), cos60 = Math.Cos(Math.PI / 3);

            // Horizontal circle at 3 m
            DomainOutcome floorOutcome = gateway.TryCreate(Region(1, XYZ.BasisX, XYZ.BasisY, 3.0, circle: true));
            // Vertical: local y up, the plane at y = 2 m
            DomainOutcome wallOutcome = gateway.TryCreate(Region(2, XYZ.BasisX, XYZ.BasisZ, -2.0));
            // Sloped by 60° about the x axis, through the origin
            DomainOutcome customOutcome = gateway.TryCreate(Region(3, XYZ.BasisX, new XYZ(0, cos60, sin60), 0.0));

            // Single also proves the gateway made exactly one floor.
            Floor floor = new FilteredElementCollector(FDoc).OfClass(typeof(Floor)).Cast<Floor>().Single();
            AssertLayer(floor.FloorType);
            // The circle about (2, 1.5) with radius 1.5 must give a contour whose curves start at
            // (3.5, 1.5) and (0.5, 1.5), at the 3 m plane.
            AssertPanel(floorOutcome, floor, new[] { Feet(3.5, 1.5, 3), Feet(0.5, 1.5, 3) });
            Assert.Equal(AnalyticalStructuralRole.StructuralRoleFloor, ((DomainOutcome.Success)floorOutcome).Analytical.StructuralRole);

            Wall wall = new FilteredElementCollector(FDoc).OfClass(typeof(Wall)).Cast<Wall>().Single();
            AssertLayer(wall.WallType);
            // Local x runs along X over 0..4 and local y up Z over 0..3, at y = 2 m.
            AssertPanel(wallOutcome, wall, new[] { Feet(0, 2, 0), Feet(4, 2, 0), Feet(4, 2, 3), Feet(0, 2, 3) });
            Assert.Equal(AnalyticalStructuralRole.StructuralRoleWall, ((DomainOutcome.Success)wallOutcome).Analytical.StructuralRole);

            FamilyInstance instance = new FilteredElementCollector(FDoc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            Assert.StartsWith("AxisVMDomain_", instance.Symbol.Family.Name);
            Assert.Equal(FConcrete.Id, instance.LookupParameter("StructuralMaterial").AsElementId());
            // Local (4, 3) maps to 4·x + 3·(0, cos60, sin60), which is (4, 1.5, about 2.598) m.
            AssertPanel(customOutcome, instance, new[] { Feet(0, 0, 0), Feet(4, 0, 0), Feet(4, 3 * cos60, 3 * sin60), Feet(0, 3 * cos60, 3 * sin60) });
        }

        /// <summary>
        /// The selector as ImportFromAxis configures it: a floor up to 45° of slope, a wall at 90° (±0.01°), a custom
        /// family between and for what the native strategies refuse (a varying thickness).
        /// </summary>
        [Theory]
        [InlineData(45.0, 0.0, "NormalNativeFloorStrategy")]
        [InlineData(45.1, 0.0, "NormalCustomStrategy")]
        [InlineData(89.995, 0.0, "NormalNativeWallStrategy")]
        [InlineData(89.9, 0.0, "NormalCustomStrategy")]
        [InlineData(0.0, 0.1, "NormalCustomStrategy")]
        public void SelectorChoosesBySlopeAndThickness(double slopeDegrees, double thicknessChange, string expected)
        {
            // The selector is a private field of the gateway, itself a private field of the
            // importer.
            var selector = (StrategySelector)Field(Field(FImport, "_domainCreationGateway"), "selector");
            double slope = slopeDegrees * Math.PI / 180;
            Transform lcs = Transform.Identity;
            // Turning local y about X by the slope tilts the normal in BasisZ by the same angle
            // from vertical. So 0° is a horizontal plane and 90° a vertical one, and 89.995° lies
            // within the ±0.01° wall tolerance while 89.9° does not.
            lcs.BasisY = new XYZ(0, Math.Cos(slope), Math.Sin(slope));
            lcs.BasisZ = new XYZ(0, -Math.Sin(slope), Math.Cos(slope));
            var segments = new IContourSegment[] { new LineContourSegment(new UV(0, 0), new UV(1, 0)) };
            var noEccentricity = new ThreePointDefinition(XYZ.Zero, 0, XYZ.BasisX, 0, XYZ.BasisY, 0);
            // The thickness is 1 at the origin and at BasisY but 1 + thicknessChange at BasisX, so
            // any nonzero change makes it vary across the plane.
            var thickness = new ThreePointDefinition(XYZ.Zero, 1, XYZ.BasisX, 1 + thicknessChange, XYZ.BasisY, 1);
            var data = new DomainData(DomainType.Normal, lcs, segments, noEccentricity, thickness, 1, false, null);

            // Strategies are compared by their Name.
            Assert.Equal(expected, selector.Select(data).Name);
        }

        [Fact]
        public void UnsupportedRegionFailsAndLeavesNothing()
        {
            var gateway = (IDomainCreationGateway)Field(FImport, "_domainCreationGateway");
            // Counts non-type elements before the attempt, so anything left behind by a failed
            // creation would show up as a difference.
            int elementCount = new FilteredElementCollector(FDoc).WhereElementIsNotElementType().Count();

            DomainOutcome outcome = gateway.TryCreate(Region(4, XYZ.BasisX, XYZ.BasisY, 3.0, hollow: true));

            var failure = Assert.IsType<DomainOutcome.Failure>(outcome);
            Assert.IsType<UnsupportedGeometryException>(failure.Error);
            // An unchanged count means the failed attempt left no element in the document.
            Assert.Equal(elementCount, new FilteredElementCollector(FDoc).WhereElementIsNotElementType().Count());
        }
    }
}
