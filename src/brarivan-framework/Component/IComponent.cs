using System;

namespace BrariVan.Framework.Component
{
    /// <summary>
    /// A framework component, created by its factory and disposed by its caller.
    /// </summary>
    public interface IComponent : IDisposable
    {
    }

    /// <summary>
    /// Where a component instance runs.
    /// </summary>
    public enum ComponentInstanceType
    {
        Local,
        Remote
    }
}
