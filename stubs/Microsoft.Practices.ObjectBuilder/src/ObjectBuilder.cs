// Stands in for Microsoft's ObjectBuilder, part of the Composite UI Application Block (CAB): a small
// working replacement holding only what the tree uses. The building itself is done by the work item
// (Microsoft.Practices.CompositeUI), which implements IBuilder.
using System;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>Marks a property (or constructor parameter) that gets a newly built object.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class CreateNewAttribute : Attribute
    {
    }

    /// <summary>Told by the builder when it has built the object up and before it tears it down.</summary>
    public interface IBuilderAware
    {
        void OnBuiltUp(string id);
        void OnTearingDown();
    }

    public interface IBuilder
    {
        /// <summary>Builds a new <paramref name="typeToBuild"/> when <paramref name="existing"/> is null, else injects into it.</summary>
        object BuildUp(Type typeToBuild, object existing, string idToBuild);

        /// <summary>Undoes what BuildUp did to <paramref name="item"/> (it is not disposed).</summary>
        TItem TearDown<TItem>(TItem item);
    }
}
