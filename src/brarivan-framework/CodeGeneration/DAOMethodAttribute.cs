using System;

namespace BrariVan.Utility.CodeGeneration
{
    /// <summary>
    /// Maps a component method onto the data access method that carries it out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class DAOMethodAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute.
        /// </summary>
        public DAOMethodAttribute(string component, string daoMethod, string componentMethod)
        {
        }
    }
}
