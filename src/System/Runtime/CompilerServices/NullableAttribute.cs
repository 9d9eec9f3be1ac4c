/*
 * Compiler attribute carrying the nullable annotation of each type position: 0 oblivious, 1 not
 * nullable, 2 nullable. It is embedded in this assembly and hidden from editors.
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
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte b)
        {
            // A single byte is wrapped in a one-element array and applies to every position.
            this.NullableFlags = new byte[1] { b };
        }

        public NullableAttribute(byte[] b)
        {
            // The array is stored as given, without copying.
            this.NullableFlags = b;
        }
    }
}
