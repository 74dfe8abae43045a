namespace BrariVan.Framework.Component
{
    /// <summary>
    /// Describes a component instance: its name, where it runs, and its host and port.
    /// </summary>
    public class InstanceInformation
    {
        /// <summary>
        /// Creates the instance information.
        /// </summary>
        public InstanceInformation(string componentName, ComponentInstanceType instanceType, string host, int port)
        {
            ComponentName = componentName;
            InstanceType = instanceType;
            Host = host;
            Port = port;
        }

        /// <summary>
        /// The component name.
        /// </summary>
        public string ComponentName { get; }

        /// <summary>
        /// Where the instance runs.
        /// </summary>
        public ComponentInstanceType InstanceType { get; }

        /// <summary>
        /// The host of the instance.
        /// </summary>
        public string Host { get; }

        /// <summary>
        /// The port of the instance.
        /// </summary>
        public int Port { get; }
    }
}
