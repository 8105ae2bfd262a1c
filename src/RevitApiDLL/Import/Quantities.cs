/*
 * Reads the element counts stored near the start of the import file and builds the import
 * selection tree from them. LoadFromStream must run first, because SetTreeView only shows the
 * counts it finds in the fields. Each leaf node's Tag holds a Revit category, and element kinds
 * with a count of zero start out unchecked and grey.
 */
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using RevitApiDLL.Resources;

namespace RevitApiDLL
{
    /// <summary>
    /// Elemszámok a fájl elejéről, az import fához (a csomópontok Tag-je a Revit kategória).
    /// Stream: Int32 ColumnCount; Int32 BeamCount; Int32 WallCount; Int32 FloorCount; Int32 FoundationCount;
    /// version >= 7: Int32 RebarCount.
    /// </summary>
    public class Quantities
    {
        internal int ColumnCount;
        internal int BeamCount;
        internal int WallCount;
        internal int FloorCount;
        internal int FoundationCount;
        internal int RebarCount;

        /// <summary>
        /// Fields are read in stream order; files older than version 7 have no rebar count, so
        /// RebarCount stays 0.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, int version)
        {
            ColumnCount = reader.ReadInt32("Quantities", nameof(ColumnCount));
            BeamCount = reader.ReadInt32("Quantities", nameof(BeamCount));
            WallCount = reader.ReadInt32("Quantities", nameof(WallCount));
            FloorCount = reader.ReadInt32("Quantities", nameof(FloorCount));
            FoundationCount = reader.ReadInt32("Quantities", nameof(FoundationCount));
            if (version >= 7)
            {
                RebarCount = reader.ReadInt32("Quantities", nameof(RebarCount));
            }
        }

        /// <summary>
        /// Labels the node as "text (count)", e.g. "Columns (4)"; it is checked only when the count
        /// is above zero and greyed when the count is zero.
        /// </summary>
        private static TreeNode AddNode(TreeNode parent, string text, int count, BuiltInCategory category)
        {
            var node = new TreeNode($"{text} ({count})") { Tag = category, Checked = count > 0 };
            if (count == 0)
            {
                node.ForeColor = System.Drawing.Color.Gray;
            }
            parent.Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Felépíti az import fát: a talált elemfajták bejelölve, a hiányzók szürkén.
        /// </summary>
        internal void SetTreeView(TreeView treeView)
        {
            // Group nodes start checked whatever their children's counts are.
            var root = new TreeNode(strings.AllWithStatic) { Checked = true };
            var geometric = new TreeNode(strings.GeometricItems) { Checked = true };
            var linear = new TreeNode(strings.LinElements) { Checked = true };
            var surface = new TreeNode(strings.SurfElements) { Checked = true };
            root.Nodes.Add(geometric);
            geometric.Nodes.Add(linear);
            geometric.Nodes.Add(surface);
            AddNode(linear, strings.Columns, ColumnCount, BuiltInCategory.OST_StructuralColumns);
            AddNode(linear, strings.Beams, BeamCount, BuiltInCategory.OST_StructuralFraming);
            AddNode(surface, strings.Walls, WallCount, BuiltInCategory.OST_Walls);
            AddNode(surface, strings.Floors, FloorCount, BuiltInCategory.OST_Floors);
            AddNode(root, strings.Supports, FoundationCount, BuiltInCategory.OST_StructuralFoundation);
            var rebar = AddNode(root, strings.Reinforcements, RebarCount, BuiltInCategory.OST_Rebar);
            // The child under reinforcement reuses RebarCount and is tagged with the analytical
            // member tags category.
            AddNode(rebar, strings.LinElements, RebarCount, BuiltInCategory.OST_AnalyticalMemberTags);

            // The tree is cleared first, so a repeated call replaces the nodes instead of adding a
            // second copy.
            treeView.Nodes.Clear();
            treeView.Nodes.Add(root);
            treeView.ExpandAll();
        }
    }
}
