/*
 * Gathers material information for an exported element. MaterialData collects the element's
 * Material objects from its material ids, or from the structural material parameter when it has
 * none. StructuralLayerMaterial finds one of them by id and wraps it in a MaterialRec. A
 * MaterialRec either names a material by standard and type, or copies the structural properties of
 * an isotropic asset from a Revit material. WriteToStream serializes whichever form it holds
 * behind a HasMaterialData flag. AxisMaterial is a data contract carrying a name, a type code and
 * a standard.
 */
using Autodesk.Revit.DB;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace RevitApiDLL
{
    public class MaterialRec
    {
        public string Name = "";
        public bool HasMaterialData;
        public bool IsAxisMaterial;
        public AxisStandard AxisMaterialStandard;
        public AxisMaterialType AxisMatType;
        /// <summary>
        /// Resolved class of the asset; it selects which group of class-specific properties is
        /// filled and is written as an integer.
        /// </summary>
        private StructuralAssetClass materialclass;
        /// <summary>
        /// Only the group matching the resolved class is assigned; the others stay 0 but are still
        /// written by WriteToStream.
        /// </summary>
        private double PoissonRatio, YoungModulus, ThermalExpansionCoefficient, Density, ShearModulus, DampingRatio,
            ConcreteCompression, ConcreteShearReduction, MetalReductionFactor,
            MetalResistanceCalculationStrength, MinimumTensileStrength, MinimumYieldStress, WoodBendingStrength, WoodParallelCompressionStrength,
            WoodParallelShearStrength, WoodPerpendicularCompressionStrength, WoodPerpendicularShearStrength;

        /// <summary>
        /// These start as empty strings so non-wood records still write a non-null value for both
        /// wood text fields.
        /// </summary>
        private string WoodGrade =
            "", WoodSpecies = "";

        //Tervezo anyag
        public MaterialRec(string AxisName, AxisStandard Standard, AxisMaterialType MatType)
        {
            Name = AxisName;
            AxisMaterialStandard = Standard;
            AxisMatType = MatType;
            // Both flags are set, so WriteToStream writes the name followed by the standard and
            // type codes and none of the numeric properties.
            HasMaterialData = true;
            IsAxisMaterial = true;
        }

        //Material
        public MaterialRec(Material material, Document document)
        {
            // HasMaterialData stays false unless the asset exists, is isotropic and its class
            // resolves to concrete, metal or wood. In any other case WriteToStream writes only the
            // false flag.
            ElementId materialassetid = material.StructuralAssetId;
            IsAxisMaterial = false;
            // Check if a valid structural asset ID exists
            if (materialassetid != ElementId.InvalidElementId)
            {
                PropertySetElement structuralassetelem = document.GetElement(materialassetid) as PropertySetElement;
                if (structuralassetelem != null)
                {
                    // Properties are read only for isotropic behaviour; any other behaviour leaves
                    // the record empty, with Name still "".
                    StructuralAsset structuralasset = structuralassetelem.GetStructuralAsset();
                    // Access properties through the StructuralAsset if the behavior is as expected
                    if (structuralasset.Behavior == StructuralBehavior.Isotropic)
                    {
                        materialclass = structuralasset.StructuralAssetClass;
                        Name = structuralasset.Name;
                        // Only the X component of each vector-valued property is taken.
                        PoissonRatio = structuralasset.PoissonRatio.X;
                        YoungModulus = structuralasset.YoungModulus.X;
                        ThermalExpansionCoefficient = structuralasset.ThermalExpansionCoefficient.X;
                        Density = structuralasset.Density;
                        ShearModulus = structuralasset.ShearModulus.X;
                        // An undefined or generic asset class falls back to the material's class
                        // string, matched exactly. For example, Generic with "Steel" becomes Metal
                        // and gets the metal properties; any other string leaves the class
                        // unchanged.
                        if (materialclass == StructuralAssetClass.Undefined || materialclass == StructuralAssetClass.Generic)
                        {
                            if (material.MaterialClass == "Wood")
                                materialclass = StructuralAssetClass.Wood;

                            if (material.MaterialClass == "Steel")
                                materialclass = StructuralAssetClass.Metal;

                            if (material.MaterialClass == "Concrete")
                                materialclass = StructuralAssetClass.Concrete;
                        }

                        // Classes other than these three match no case, so HasMaterialData stays
                        // false even though the general properties were read.
                        switch (materialclass)
                        {
                            case StructuralAssetClass.Concrete:
                                ConcreteCompression = structuralasset.ConcreteCompression;
                                ConcreteShearReduction = structuralasset.ConcreteShearStrengthReduction;
                                HasMaterialData = true;
                                break;
                            case StructuralAssetClass.Metal:
                                MetalReductionFactor = structuralasset.MetalReductionFactor;
                                MetalResistanceCalculationStrength =
                                    structuralasset.MetalResistanceCalculationStrength;
                                MinimumTensileStrength = structuralasset.MinimumTensileStrength;
                                MinimumYieldStress = structuralasset.MinimumYieldStress;
                                HasMaterialData = true;
                                break;
                            case StructuralAssetClass.Wood:
                                WoodBendingStrength = structuralasset.WoodBendingStrength;
                                WoodGrade = structuralasset.WoodGrade;
                                WoodParallelCompressionStrength = structuralasset.WoodParallelCompressionStrength;
                                WoodParallelShearStrength = structuralasset.WoodParallelShearStrength;
                                WoodPerpendicularCompressionStrength =
                                    structuralasset.WoodPerpendicularCompressionStrength;
                                WoodPerpendicularShearStrength = structuralasset.WoodPerpendicularShearStrength;
                                WoodSpecies = structuralasset.WoodSpecies;
                                HasMaterialData = true;
                                break;
                        }
                    }
                }
            }
        }

        public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
        {
            // The flag is always written first; when it is false nothing else follows, and a
            // reader must branch the same way.
            writer.WriteBoolean(HasMaterialData, prefix, "HasMaterialData");
            if (HasMaterialData)
            {
                writer.WriteString(Name, prefix, "Name");
                writer.WriteBoolean(IsAxisMaterial, prefix, "IsAxisMaterial");
                // Standard materials write only the two enum codes, as integers, after the name.
                if (IsAxisMaterial)
                {
                    writer.WriteInt32((int) AxisMaterialStandard, prefix, "AxisMaterialStandard");
                    writer.WriteInt32((int) AxisMatType, prefix, "AxisMatType");
                }
                else
                {
                    // Material data
                    writer.WriteInt32((int) materialclass, prefix, "materialclass");
                    // All property fields are written whatever the class. Moduli and strengths
                    // pass through ExportData.FromMeter and density through FromCubicMeter; the
                    // ratios, the expansion coefficient and the strings are written unchanged.
                    writer.WriteDouble(PoissonRatio, prefix, "PoissonRatio");
                    writer.WriteDouble(ExportData.FromMeter(YoungModulus), prefix, "YoungModulus");
                    writer.WriteDouble(ThermalExpansionCoefficient, prefix, "ThermalExpansionCoefficient");
                    writer.WriteDouble(ExportData.FromCubicMeter(Density), prefix, "Density");
                    writer.WriteDouble(ExportData.FromMeter(ShearModulus), prefix, "ShearModulus");
                    writer.WriteDouble(DampingRatio, prefix, "DampingRatio");
                    writer.WriteDouble(ExportData.FromMeter(ConcreteCompression), prefix, "ConcreteCompression");
                    writer.WriteDouble(ConcreteShearReduction, prefix, "ConcreteShearReduction");
                    writer.WriteDouble(MetalReductionFactor, prefix, "MetalReductionFactor");
                    writer.WriteDouble(ExportData.FromMeter(MetalResistanceCalculationStrength), prefix,
                        "MetalResistanceCalculationStrength");
                    writer.WriteDouble(ExportData.FromMeter(MinimumTensileStrength), prefix, "MinimumTensileStrength");
                    writer.WriteDouble(ExportData.FromMeter(MinimumYieldStress), prefix, "MinimumYieldStress");
                    writer.WriteDouble(ExportData.FromMeter(WoodBendingStrength), prefix, "WoodBendingStrength");
                    writer.WriteString(WoodGrade, prefix, "WoodGrade");
                    writer.WriteDouble(ExportData.FromMeter(WoodParallelCompressionStrength), prefix,
                        "WoodParallelCompressionStrength");
                    writer.WriteDouble(ExportData.FromMeter(WoodParallelShearStrength), prefix,
                        "WoodParallelShearStrength");
                    writer.WriteDouble(ExportData.FromMeter(WoodPerpendicularCompressionStrength), prefix,
                        "WoodPerpendicularCompressionStrength");
                    writer.WriteDouble(ExportData.FromMeter(WoodPerpendicularShearStrength), prefix,
                        "WoodPerpendicularShearStrength");
                    writer.WriteString(WoodSpecies, prefix, "WoodSpecies");
                }
            }
        }
    }

    /// <summary>
    /// Holds the materials of one owner element; fMaterials stays null when the element has no
    /// material ids and no resolvable structural material.
    /// </summary>
    public class MaterialData
    {
        private readonly ElementData fowner;
        public Material[] fMaterials;
        public MaterialData(ElementData owner)
        {
            {
                fowner = owner;
                // The false argument excludes paint materials, so only the element's own material
                // ids are collected.
                var materiallayers = fowner.FElem.GetMaterialIds(false);
                var doc = fowner.FElem.Document;
                // Without material ids, the single structural material parameter is used; if the
                // parameter or its element is missing, fMaterials remains null.
                if (materiallayers.Count == 0)
                {
                    var mparam = fowner.FElem.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
                    if (mparam == null) 
                        return;
                    var mElement = doc.GetElement(mparam.AsElementId());
                    if (mElement == null) 
                        return;
                    
                    // Array.Resize on a null array creates a new one-element array. The as-cast
                    // stores null if the element is not a Material.
                    Array.Resize(ref fMaterials, 1);
                    fMaterials[0] = mElement as Material;
                    return;
                }

                // One slot per material id; an id that does not resolve to a Material leaves null
                // in its slot.
                Array.Resize(ref fMaterials, materiallayers.Count());

                int k = 0;

                foreach (Material i in materiallayers.Select(elemid => doc.GetElement(elemid) as Material))
                {
                    fMaterials[k++] = i;
                }
            }
        }

        public MaterialRec StructuralLayerMaterial(ElementId layerid, ref string name)
        {
            // Returns null when no materials were gathered or none has the given id; name is
            // changed only on a match.
            if (fMaterials == null)
            {
                return null;
            }
            Material mate = fMaterials.FirstOrDefault(t => t.Id == layerid);
            if (mate == null)
            {
                return null;
            }
            name = mate.Name;
            // A fresh MaterialRec is built on each call, so its asset properties are read from the
            // owner's document again every time.
            return new MaterialRec(mate, fowner.FElem.Document);
        }
    }

    /// <summary>
    /// Serializable description of a standard material: its name, type code and standard.
    /// </summary>
    [DataContract]
    public class AxisMaterial
    {
        [DataMember] public string Name;
        [DataMember] public AxisMaterialType TypeCode;
        [DataMember] public AxisStandard Standard;
    }
}
