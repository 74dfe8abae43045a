/*
 * Creates Reporting component instances from deployment configuration. On the first successful
 * call, GetInstance reads the implementation and observer class names from the configuration
 * manager, resolves them to types under a lock and caches those types in static fields; later
 * calls go straight to instantiation. Each new instance gets optional host and port overrides, is
 * initialized with the caller's credentials, and is then given the single observer that all
 * instances share. Failures other than BaseException are logged and rethrown as a
 * ReportingException carrying ComponentInitializationError.
 */
using System;
using System.Diagnostics;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Business.Reporting
{
    [DebuggerNonUserCode()]
    public static class ReportingFactory
    {
        /// <summary>
        /// Builds a new instance with null credentials only to read its instance information.
        /// </summary>
        public static InstanceInformation GetInstanceInformation()
        {
            return GetInstance(null).GetInstanceInformation();
        }

        public static Reporting GetInstance(SecurityCredentials credentials)
        {
            // A null host and zero port leave the implementation's own Host and Port as they are,
            // because GetInstance assigns them only when the host is non-empty and the port is
            // positive.
            return GetInstance(ComponentInstanceType.Remote, credentials, null, 0);
        }

        public static Reporting GetInstance(SecurityCredentials credentials, string host, int port)
        {
            return GetInstance(ComponentInstanceType.Remote, credentials, host, port);
        }


        private static Reporting GetInstance(ComponentInstanceType requestedInstanceType, SecurityCredentials credentials, string host, int port)
        {
            try
            {
                // Initialize our class lookups for our wrapper and Observer class
                if (!_isInitialized)
                {
                    // Note: Mutual exclusion so that only one instance at a time is being created
                    lock (FactoryInitializationLock)
                    {
                        // Checked again inside the lock so a thread that waited while another
                        // thread finished setup does not resolve the types a second time.
                        if (!_isInitialized)
                        {
                            // If any step below throws, _isInitialized stays false, so the next
                            // call repeats the whole setup.
                            InitializeDeploymentInformation();

                            // Check to make sure we have an implementation class
                            if (ValueUtility.IsEmptyOrNullString(_wrapperImplementationClass))
                            {
                                throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Implementation class not specified in configuration.");
                            }

                            // Create the class type for the wrapper implementation
                            string className = ComponentInstanceType.Local.ToString();
    
                            BrariVan.Utility.Common.Stopwatch transactionId = Log.TraceIn(Reporting.ServiceLoggingCategory);
                            string[] components = _wrapperImplementationClass.Split(',');
                            // The configured value needs a comma, and a dot before that comma. For
                            // example, "A.B.ReportingImpl, Asm" becomes "A.B.ReportingLocal, Asm".
                            // Without a comma or a dot, the indexing or Substring call throws, and
                            // the generic catch below wraps that exception.
                            string componentClassName = components[0].Substring(0, components[0].LastIndexOf(".")) + ".Reporting" + className + "," + components[1];

                            _wrapperImplementationClassType = Type.GetType(componentClassName);
                            if (_wrapperImplementationClassType == null)
                            {
                                throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + componentClassName);
                            }

                            // Create the class type for the Observer if one has been specified
                            if (ValueUtility.IsNotEmptyOrNullString(_observerClass))
                            {
                                _observerClassType = Type.GetType(_observerClass);
                                if (_observerClassType == null)
                                {
                                    throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + _observerClass);
                                }
                            }
                            Log.TraceOut(Reporting.ServiceLoggingCategory, transactionId);

                            // Set only after both types have resolved, so a half-finished setup is
                            // never marked complete.
                            _isInitialized = true;
                        }
                    }
                }

                Reporting instance = null;

                if (_wrapperImplementationClassType != null)
                {
                    // Activator.CreateInstance needs the implementation type to have a public
                    // parameterless constructor.
                    instance = (Reporting)Activator.CreateInstance(_wrapperImplementationClassType);

                    if (ValueUtility.IsNotEmptyOrNullString(host))
                    {
                        instance.Host = host;
                    }

                    if (port > 0)
                    {
                        instance.Port = port;
                    }

                    // Initialize the component implementation
                    instance.OnInit(credentials);

                    // Let's observe their actions, if we can find an observer
                    if (_observerClassType != null)
                    {
                        // The observer is created once and the same object is handed to every
                        // later instance.
                        if (Observer == null)
                        {
                            Observer = (AbstractReportingObserver)Activator.CreateInstance(_observerClassType);
                        }

                        instance.Observer = Observer;
                    }
                }

                return instance;
            }
            catch (BaseException)
            {
                // Don't mask it, pass it on
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(Reporting.ServiceLoggingCategory, ex);
                // Logged first, and the original exception is kept as the wrapped cause.
                throw new ReportingException(ex, ErrorCode.ComponentInitializationError);
            }
        }

        private static AbstractReportingObserver Observer
        {
            get
            {
                return _observer;
            }
            set
            {
                _observer = value;
            }
        }

        private static void InitializeDeploymentInformation()
        {
            _wrapperImplementationClass = Reporting.ConfigurationManager.DeploymentSpec.ImplementationClass;
            _observerClass = Reporting.ConfigurationManager.DeploymentSpec.ObserverClass;
        }

        private static bool _isInitialized = false;
        /// <summary>
        /// Guards the one-time type resolution only; later instance creation runs outside this
        /// lock.
        /// </summary>
        private static object FactoryInitializationLock = new object(); // Note: Only one instance at a time

        private static string _wrapperImplementationClass;
        private static Type _wrapperImplementationClassType;

        private static AbstractReportingObserver _observer;
        private static string _observerClass;
        private static Type _observerClassType;
    }
}
