using System;
using System.IO;
using System.Xml.Linq;

namespace BrariVan.Core.Configuration
{
    /// <summary>
    /// Reads and writes a component's configuration files in the application's base folder:
    /// name.config, name.remote.config and the shipped name.default.config.
    /// </summary>
    public static class RampComponentConfiguration
    {
        /// <summary>
        /// The component's configuration; the default one when none has been saved.
        /// </summary>
        public static ConfigurationSection GetComponentConfiguration(string componentName)
        {
            return Load(componentName + ".config") ?? GetComponentConfigurationDefault(componentName);
        }

        /// <summary>
        /// The component's remote configuration; the default one when none has been saved.
        /// </summary>
        public static ConfigurationSection GetComponentRemoteConfiguration(string componentName)
        {
            return Load(componentName + ".remote.config") ?? GetComponentConfigurationDefault(componentName);
        }

        /// <summary>
        /// The configuration shipped with the component.
        /// </summary>
        public static ConfigurationSection GetComponentConfigurationDefault(string componentName)
        {
            return new ConfigurationSection(XElement.Load(GetPath(componentName + ".default.config")));
        }

        /// <summary>
        /// Saves the component's configuration.
        /// </summary>
        public static void SaveComponentConfiguration(string componentName, ConfigurationSection componentConfiguration)
        {
            componentConfiguration.Save(GetPath(componentName + ".config"));
        }

        /// <summary>
        /// Saves the component's remote configuration.
        /// </summary>
        public static void SaveComponentRemoteConfiguration(string componentName, ConfigurationSection componentConfiguration)
        {
            componentConfiguration.Save(GetPath(componentName + ".remote.config"));
        }

        private static string GetPath(string fileName)
        {
            return Path.Combine(AppContext.BaseDirectory, fileName);
        }

        private static ConfigurationSection Load(string fileName)
        {
            string path = GetPath(fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            return new ConfigurationSection(XElement.Load(path));
        }
    }

    /// <summary>
    /// A component's configuration: plain XML.
    /// </summary>
    public class ConfigurationSection : XElement
    {
        /// <summary>
        /// Creates the section from XML.
        /// </summary>
        public ConfigurationSection(XElement element)
            : base(element)
        {
        }
    }

    /// <summary>
    /// The classes that a component's factory creates.
    /// </summary>
    public class DeploymentSpec
    {
        /// <summary>
        /// Reads the spec from a component's configuration.
        /// </summary>
        public DeploymentSpec(ConfigurationSection configuration)
        {
            ImplementationClass = (string)configuration.Element("ImplementationClass");
            ObserverClass = (string)configuration.Element("ObserverClass");
        }

        /// <summary>
        /// The assembly-qualified implementation class.
        /// </summary>
        public string ImplementationClass { get; }

        /// <summary>
        /// The assembly-qualified observer class, or empty for none.
        /// </summary>
        public string ObserverClass { get; }
    }
}
