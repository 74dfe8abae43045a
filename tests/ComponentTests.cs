/*
 * Checks, with xUnit facts, the Reporting component that TestSetup.GetReporting gives: which
 * classes the factory creates, what instance information it reports, that saved local and remote
 * configurations read back separately, and that a ReportingException formats its code's message
 * and keeps its code through serialization.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using BrariVan.Framework.Component;
using Xunit;

namespace BrariVan.Business.Reporting.Tests
{
    public class ComponentTests
    {
        [Fact]
        public void Factory_GivesReportingLocalWithHostPortAndConfiguredObserver()
        {
            Reporting reporting = TestSetup.GetReporting();

            // These two assertions pass only if the factory creates the implementation and
            // observer classes that the test configuration names.
            Assert.IsType<ReportingLocal>(reporting);
            Assert.IsType<RecordingObserver>(reporting.Observer);
            InstanceInformation information = reporting.GetInstanceInformation();
            Assert.Equal("Reporting", information.ComponentName);
            Assert.Equal(ComponentInstanceType.Local, information.InstanceType);
            Assert.Equal("localhost", information.Host);
            Assert.Equal(8080, information.Port);
        }

        [Fact]
        public void SavedConfigurations_ReadBack()
        {
            TestSetup.GetReporting();
            BrariVan.Core.Configuration.ConfigurationSection configuration = Reporting.Configuration;
            configuration.SetElementValue("Saved", "local");
            Reporting.SaveConfiguration(configuration);
            configuration.SetElementValue("Saved", "remote");
            Reporting.SaveRemoteConfiguration(configuration);

            // The same section object is changed to remote after the local save, so this assertion
            // passes only if Configuration reads the saved local file again rather than returning
            // that changed object.
            Assert.Equal("local", (string)Reporting.Configuration.Element("Saved"));
            Assert.Equal("remote", (string)Reporting.RemoteConfiguration.Element("Saved"));
        }

        [Fact]
        public void ReportingException_CarriesItsCodesMessageWithTheParameter()
        {
            ReportingException exception = new ReportingException(ReportingErrorCode.ReportFileNotFound, "missing.rpt");

            Assert.Same(ReportingErrorCode.ReportFileNotFound, exception.ErrorCode);
            // BaseException formats the code's DefaultErrorMessage text with string.Format, so the
            // one parameter fills the format's placeholder.
            Assert.Equal("The specified report file missing.rpt cannot be found.", exception.Message);

            SerializationInfo info = new SerializationInfo(typeof(ReportingException), new FormatterConverter());
            exception.GetObjectData(info, new StreamingContext());
            // The serialization constructor is not public, hence NonPublic binding;
            // SerializationInfo keeps the stored ErrorCode object itself, so Assert.Same can hold
            // with no bytes written.
            object copy = Activator.CreateInstance(typeof(ReportingException), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { info, new StreamingContext() }, null);
            Assert.Same(ReportingErrorCode.ReportFileNotFound, ((ReportingException)copy).ErrorCode);
        }
    }
}
