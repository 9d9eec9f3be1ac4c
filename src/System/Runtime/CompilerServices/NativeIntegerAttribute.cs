/*
 * Compiler attribute that marks which type positions in a signature are nint or nuint rather than
 * IntPtr or UIntPtr. It is hidden from editors and embedded in this assembly.
 */
namespace System.Runtime.CompilerServices
{
    using System;
    using System.ComponentModel;

    [AttributeUsage(
        AttributeTargets.Class |
            AttributeTargets.Property |
            AttributeTargets.Field |
            AttributeTargets.Event |
            AttributeTargets.Parameter |
            AttributeTargets.ReturnValue |
            AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Microsoft.CodeAnalysis.Embedded]
    internal sealed class NativeIntegerAttribute : Attribute
    {
        /// <summary>
        /// One flag per type position, true where the position is a native integer.
        /// </summary>
        public readonly bool[] TransformFlags;

        public NativeIntegerAttribute()
        {
            // The parameterless form covers a single position.
            TransformFlags = new bool[] { true };
        }
        public NativeIntegerAttribute(bool[] b)
        {
            // The array is stored as given, without copying.
            TransformFlags = b;
        }
    }
}
