/*
 * Replaces section values with matching Revit parameter values from a family instance, changing
 * the given object in place and returning it.
 */
namespace RevitApiDLL.SectionAnalysis.Utilities;

using System;

using Autodesk.Revit.DB;

using RevitApiDLL.SectionAnalysis.Interfaces;
using RevitApiDLL.SectionAnalysis.Models.Parameters;

public class ParameterOverrideService : IParameterOverrideService
{
	public SectionParameters ApplyInstanceOverrides(SectionParameters typeParams, FamilyInstance instance)
	{
		for (int i = 0; i < typeParams.Parameters.Count; i++)
		{
			var param = typeParams.Parameters[i];
			if (param.IsSectionName) continue;

			// Instance parameters win over type parameters; only doubles are used, converted to
			// millimeters, e.g. 0.328084 ft becomes 100 mm.
			var revitParam = instance.LookupParameter(param.Name)
						  ?? instance.Symbol.LookupParameter(param.Name);

			if (revitParam is not null && revitParam.StorageType == StorageType.Double)
			{
				double value = UnitUtils.ConvertFromInternalUnits(revitParam.AsDouble(), UnitTypeId.Millimeters);
				if (Math.Abs(value - param.Value) >= 0.00001)
				{
					param.Value = value;
					// param is a struct copy, so the change must be stored back.
					typeParams.Parameters[i] = param;
				}
			}
		}
		return typeParams;
	}
}
