// Stand-in for the Crystal Reports engine (CrystalDecisions.CrystalReports.Engine.ReportDocument),
// a Windows renderer that cannot be had here. It holds only the members that ReportingLocal calls:
// it loads a small XML .rpt file that lists its parameter fields,
//   <Report><ParameterField Name="From" /><ParameterField Name="To" /></Report>
// takes a DataSet and a database logon, and exports the data it holds as plain text.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>
    /// A report document loaded from an .rpt file.
    /// </summary>
    public class ReportDocument
    {
        /// <summary>
        /// The names of the report's parameter fields.
        /// </summary>
        public List<string> ParameterFields { get; } = new List<string>();

        /// <summary>
        /// Loads the report definition.
        /// </summary>
        /// <param name="filename">The .rpt file.</param>
        public void Load(string filename)
        {
            XElement report = XElement.Load(filename);
            if (report.Name != "Report")
            {
                throw new InvalidDataException(filename + " is not a report definition.");
            }
            ParameterFields.AddRange(report.Elements("ParameterField").Select(field => (string)field.Attribute("Name")));
        }

        /// <summary>
        /// Gives the report its data.
        /// </summary>
        public void SetDataSource(DataSet dataSet)
        {
            _dataSet = dataSet;
        }

        /// <summary>
        /// Sets the database logon that the report's own queries run with.
        /// </summary>
        public void SetDatabaseLogon(string user, string password)
        {
            _user = user;
            _password = password;
        }

        /// <summary>
        /// Checks that the report can log on to its database.
        /// </summary>
        public void VerifyDatabase()
        {
            if (string.IsNullOrEmpty(_password))
            {
                throw new InvalidOperationException("Logon failed for user " + _user + ".");
            }
        }

        /// <summary>
        /// Exports the report's data: each table's name, then its column names and rows, tab-separated.
        /// </summary>
        public Stream ExportToStream(ExportFormatType formatType)
        {
            StringBuilder text = new StringBuilder();
            if (_dataSet != null)
            {
                foreach (DataTable table in _dataSet.Tables)
                {
                    text.AppendLine(table.TableName);
                    text.AppendLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(column => column.ColumnName)));
                    foreach (DataRow row in table.Rows)
                    {
                        text.AppendLine(string.Join("\t", row.ItemArray));
                    }
                }
            }
            return new MemoryStream(Encoding.UTF8.GetBytes(text.ToString()));
        }

        /// <summary>
        /// Unloads the report and releases its data.
        /// </summary>
        public void Close()
        {
            _dataSet = null;
            ParameterFields.Clear();
        }

        private DataSet _dataSet;
        private string _user;
        private string _password;
    }
}

namespace CrystalDecisions.Shared
{
    /// <summary>
    /// The export formats of the stand-in.
    /// </summary>
    public enum ExportFormatType
    {
        Text
    }
}
