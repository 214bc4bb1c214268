/*
 * Internal marker attribute with no behaviour of its own; it can be applied to types and members
 * and carries two public flags.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace GarneTec.RefitInternalGenerated
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    [ExcludeFromCodeCoverage]
    [AttributeUsage (
    AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate 
    )]
    sealed class PreserveAttribute : System.Attribute
    {
        //
        // Fields
        //
        public bool AllMembers;

        /// <summary>
        /// Set only where the attribute is used; nothing here reads it.
        /// </summary>
        public bool Conditional;
    }
}
