using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using System.Linq;

namespace RevitApiDLL.SectionMapping.Services;

/// <summary>
/// Provides static methods for extracting information from enums.
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    /// Retrieves the display name of an enum value using the <see cref="DescriptionAttribute"/>.
    /// </summary>
    /// <param name="enumValue">The enum value.</param>
    /// <returns>The display name associated with the enum value.</returns>
    public static string GetDisplayName(this Enum enumValue)
    {
        // For undefined or combined flag values, ToString gives text such as "3" or "A, B" that
        // names no field. fieldInfo is then null and that raw text is returned.
        var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
        var attribute = fieldInfo?.GetCustomAttribute<DescriptionAttribute>();
        return attribute?.Description ?? enumValue.ToString();
    }

    /// <summary>
    /// Generates a list of view models from the specified enum type, pairing each enum value with its display name.
    /// </summary>
    /// <typeparam name="TEnum">The enum type.</typeparam>
    /// <returns>List of <see cref="EnumDisplayViewModel{TEnum}"/> instances for each enum value.</returns>
    public static List<EnumDisplayViewModel<TEnum>> GetDisplayViewModels<TEnum>() where TEnum : struct, Enum
    {
        // Values that share one underlying number each appear in the list and can end up with the
        // same display name.
        return Enum.GetValues<TEnum>()
            .Select(value => new EnumDisplayViewModel<TEnum>(value, value.GetDisplayName()))
            .ToList();
    }
}
