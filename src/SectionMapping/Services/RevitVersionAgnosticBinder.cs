using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RevitApiDLL.SectionMapping.Services;

/// <summary>
/// Binds type/assembly references in serialized JSON to whatever version
/// of our types are currently loaded. If the json references a different
/// version of this project's assembly, we silently map it to the loaded one.
/// </summary>
public class RevitVersionAgnosticBinder : ISerializationBinder
{
    /// <summary>
    /// This version-free name is written on serialization, so files can be read by any versioned
    /// build. The pattern skips names such as "RevitApiDLLTests", because the word boundary must
    /// follow the name or its four digits.
    /// </summary>
    private const string UniformAssemblyName = "RevitApiDLL";

    /// Matches our assembly name, Optionally followed by a 4-digit Revit version
    /// (e.g. "RevitApiDLL2024"). We never match a member access like ".RevitApiDLL...",
    /// which is preceded by a dot and therefore not a real assembly reference.
    private static readonly Regex RevitAssemblyRefPattern = new(
        $@"(?<!\.)\b{UniformAssemblyName}(?:\d{{4}})?\b(?!\.)",
        RegexOptions.Compiled);

    private readonly Assembly _currentAssembly;
    private readonly string _currentAssemblyName;

    public RevitVersionAgnosticBinder()
    {
        // The executing assembly is the one holding this binder. All references to our assembly
        // are remapped to it.
        _currentAssembly = Assembly.GetExecutingAssembly();
        _currentAssemblyName = _currentAssembly.GetName().Name
            ?? throw new InvalidOperationException("Assembly name is null.");
    }

    public void BindToName(Type serializedType, out string? assemblyName, out string? typeName)
    {
        // A null name becomes empty. IsOurAssembly does not match it, so it is written as empty.
        var originalAssemblyName = serializedType.Assembly.GetName().Name ?? string.Empty;

        assemblyName = IsOurAssembly(originalAssemblyName) ? UniformAssemblyName : originalAssemblyName;

        // Replace versioned references to OUR assembly inside the type name (e.g. "RevitApiDLL2024")
        typeName = serializedType.FullName ?? serializedType.Name;
        // FullName embeds assembly names inside generic arguments, and those are rewritten here.
        // Namespaces such as "RevitApiDLL.SectionMapping" are followed by a dot and stay
        // unchanged.
        typeName = RevitAssemblyRefPattern.Replace(typeName, UniformAssemblyName);
    }

    public Type BindToType(string? assemblyName, string? typeName)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            throw new JsonSerializationException("Cannot bind to null or empty type name.");
        }

        // Map any assembly-qualified RevitApiDLL2025 references to the loaded assembly
        var fixedTypeName = RevitAssemblyRefPattern
            .Replace(typeName, _currentAssemblyName);

        return BindToType(assemblyName, typeName, fixedTypeName);
    }

    /// <summary>
    /// Resolves the serialized assembly/type reference. References to our own
    /// assembly (any version) are remapped to the currently loaded assembly,
    /// otherwise the original reference is resolved as-is.
    /// </summary>
    private Type BindToType(string? assemblyName, string typeName, string fixedTypeName)
    {
        // Only the outer assembly name decides which path is taken. Generic arguments are handled
        // by the rewritten type name.
        var resolvedType = IsOurAssembly(assemblyName)
            ? ResolveTypeInCurrentAssembly(assemblyName, typeName, fixedTypeName)
            : ResolveExternalType(assemblyName, fixedTypeName);

        return resolvedType
               ?? throw new JsonSerializationException(
                   $"Cannot resolve type '{typeName}' from assembly '{assemblyName}'.");
    }

    private Type? ResolveTypeInCurrentAssembly(string? assemblyName, string typeName, string fixedTypeName)
    {
        // Assembly.GetType returns null rather than throwing when the type is absent, so the
        // fallback below can run.
        var directType = _currentAssembly.GetType(fixedTypeName);
        if (directType != null)
        {
            return directType;
        }

        // Search all loaded assemblies (other versions might share namespaces)
        var loaded = AppDomain.CurrentDomain.GetAssemblies()
                              .Where(a => IsOurAssembly(a.GetName().Name ?? ""))
                              .Select(a => a.GetType(fixedTypeName))
                              .FirstOrDefault(t => t != null);
        if (loaded != null)
        {
            return loaded;
        }

        // This path throws its own message, so the null check in the caller only applies to
        // external types.
        throw new JsonSerializationException(
            $"Cannot resolve type '{typeName}' from assembly '{assemblyName}'. " +
            $"The type may have been renamed or removed.");
    }

    private Type? ResolveExternalType(string? assemblyName, string fixedTypeName)
    {
        var assemblyQualifiedName = fixedTypeName + ", " + assemblyName;
        // The assembly resolver also runs for names inside generic arguments. That routes nested
        // references to our assembly to the loaded one.
        return Type.GetType(
            assemblyQualifiedName,
            ResolveAssembly,
            (assembly, name, ignoreCase) =>
                assembly == null
                    ? Type.GetType(name, false, ignoreCase)
                    : assembly.GetType(name, false, ignoreCase));
    }

    private Assembly? ResolveAssembly(AssemblyName name)
    {
        // For our assembly, always return the currently loaded one
        if (IsOurAssembly(name.Name))
        {
            return _currentAssembly;
        }

        // For external assemblies, load normally
        return Assembly.Load(name);
    }

    /// <summary>
    /// True for our assembly, in whichever Revit-versioned form it was serialized (e.g. "RevitApiDLL2024").
    /// </summary>
    private bool IsOurAssembly(string? assemblyName) =>
        assemblyName != null && RevitAssemblyRefPattern.IsMatch(assemblyName);
}
