namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// The reports named in the configuration, keyed by report key.
    /// </summary>
    public class ReportsRegistry
    {
        /// <summary>
        /// The report configurations; disposing it disposes them.
        /// </summary>
        public ReportConfigCollection ReportConfigs { get; } = new ReportConfigCollection();
    }
}
