/*
 * Compiler attribute giving a default nullable flag for a whole type or method, so members
 * matching it need no NullableAttribute of their own.
 */
namespace System.Runtime.CompilerServices
{
    using System;
    using System.ComponentModel;

    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Method |
        AttributeTargets.Interface |
        AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Microsoft.CodeAnalysis.Embedded]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Uses the same values as NullableAttribute's flags: 0 oblivious, 1 not nullable, 2
        /// nullable.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte b)
        {
            this.Flag = b;
        }
    }
}
