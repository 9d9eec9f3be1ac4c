/*
 * Marker attribute with no members; the C# compiler treats types carrying it as local to this
 * assembly, and the compiler attributes below carry it.
 */
namespace Microsoft.CodeAnalysis;

using System;

/// <summary>
/// Allowed on nearly every target except parameters, return values and generic parameters.
/// </summary>
[System.AttributeUsage(
        System.AttributeTargets.Assembly
        | System.AttributeTargets.Module
        | System.AttributeTargets.Class
        | System.AttributeTargets.Struct
        | System.AttributeTargets.Enum
        | System.AttributeTargets.Constructor
        | System.AttributeTargets.Method
        | System.AttributeTargets.Property
        | System.AttributeTargets.Field
        | System.AttributeTargets.Event
        | System.AttributeTargets.Interface
        | System.AttributeTargets.Delegate)]
sealed internal class EmbeddedAttribute : System.Attribute
{
}
