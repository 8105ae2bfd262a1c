/*
 * Holds one reinforcement layer of an element: its contours, its bar shapes keyed by ID and its
 * reinforcement items, all filled by LoadFromStream from a binary stream. The owning AxVasalasAdat
 * is passed in at construction and supplies the element type, which decides whether contours are
 * present in the stream. Shapes are filed through Add_Shape, which gives an ID to any shape that
 * arrives without a positive one.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

namespace RevitApiDLL
{
    public class AxVasalasReteg
    {
        private static readonly Random r = new Random();
        public readonly Dictionary<Int32, TContour> Contours = new Dictionary<int, TContour>();
        public readonly Dictionary<Int32, TReinforcementShape> ReinforcementShapes = new Dictionary<int, TReinforcementShape>();
        public readonly List<TReinforcementItem> ItemList = new List<TReinforcementItem>();
        public readonly AxVasalasAdat Reinforcement;
        public eElementType ElementType { get { return Reinforcement.ElementType; } }
        public bool isBottomReinforcement { get; set; }
        /// <summary>
        /// Reports the same flag as isBottomReinforcement; there is no separate column flag.
        /// </summary>
        public bool isColumn { get { return isBottomReinforcement; } }
        public AxVasalasReteg(AxVasalasAdat reinforcementOfElement)
        {
            Reinforcement = reinforcementOfElement;
        }
        /// <summary>
        /// Adds a shape keyed by its ID. A shape with ID zero or less gets the lowest free ID from
        /// 1000000 upward: if 1000000 and 1000001 are taken, it becomes 1000002. A positive ID that
        /// is already present makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void Add_Shape(TReinforcementShape representation)
        {
            if (representation is null) throw new ArgumentNullException();
            if (representation.ID <= 0)
            {
                Int32 newid = 1000000;
                while (true)
                {
                    if (!ReinforcementShapes.ContainsKey(newid))
                    {
                        representation.ID = newid;
                        break;
                    }
                    newid++;
                }
            }
            ReinforcementShapes.Add(representation.ID, representation);
        }
        /// <summary>
        /// Reads fields in the exact order they were written, so this sequence must not be
        /// reordered: size, bottom flag, contours (Region elements only), shapes, then items. Each
        /// read is tagged with a dotted prefix path and a field name.
        /// </summary>
        public void LoadFromStream(BinaryReader reader, string prefix, Int32 version)
        {
            var innerStreamSize = reader.ReadInt64(prefix, "innerStreamSize");
            isBottomReinforcement = reader.ReadBoolean(prefix, "isBottomReinforcement");
            if (ElementType == eElementType.Region)
            {
                int contourCount = reader.ReadInt32(prefix, "contourCount");
                for (int i = 0; i < contourCount; i++)
                {
                    var contour = new TContour();
                    contour.LoadFromStream(reader, $"{prefix}.contour[" + i.ToString() + "]", version);
                    // A duplicate contour ID makes Dictionary.Add throw, which stops the load
                    // partway.
                    Contours.Add(contour.ID, contour);
                }
            }
            int itemCount, j;
            {
                itemCount = reader.ReadInt32(prefix, "ShapeCount");
                for (j = 0; j < itemCount; j++)
                {
                    var _prefix = prefix + $".shape[{j}]";
                    // CreateFromStream picks the concrete shape type. The shape body is then read
                    // under a prefix that names that type.
                    var item = TReinforcementShape.CreateFromStream(reader, _prefix, version);
                    _prefix = prefix + $".{item.GetType().Name}[{j}]";
                    item.LoadFromStream(reader, _prefix, version);
                    Add_Shape(item);
                }
            }
            {
                itemCount = reader.ReadInt32(prefix, "ReinforcementItemCount");
                for (j = 0; j < itemCount; j++)
                {
                    // Each item gets this layer as its back reference before it loads, in case its
                    // loading needs the layer.
                    var item = new TReinforcementItem() { Reinforcement = this };
                    item.LoadFromStream(reader, $"{prefix}.ReinforcementItem[" + j.ToString() + "]", version);
                    ItemList.Add(item);
                }
            }
        }
    }
}
