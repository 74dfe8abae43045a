using System;

namespace BrariVan.Framework.Component
{
    /// <summary>
    /// Names a component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ComponentNameAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute.
        /// </summary>
        public ComponentNameAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The component name.
        /// </summary>
        public string Name { get; }
    }

    /// <summary>
    /// Marks the kind of a component class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ComponentTypeAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute.
        /// </summary>
        public ComponentTypeAttribute(string type)
        {
        }
    }

    /// <summary>
    /// Marks how a component method is exposed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ComponentMethodTypeAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute.
        /// </summary>
        public ComponentMethodTypeAttribute(string type)
        {
        }
    }
}
