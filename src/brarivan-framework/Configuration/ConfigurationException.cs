using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Configuration
{
    /// <summary>
    /// A configuration that cannot be read or used.
    /// </summary>
    [Serializable]
    public class ConfigurationException : BaseException
    {
        /// <summary>
        /// Constructor with specified error code and list of parameters.
        /// </summary>
        public ConfigurationException(ErrorCode code, params object[] parameters)
            : base(code, parameters)
        {
        }
    }

    /// <summary>
    /// The configuration's error codes.
    /// </summary>
    [Serializable()]
    public sealed class ConfigurationErrorCode : ErrorCode
    {
        [DefaultErrorMessageAttribute("The configuration could not be bootstrapped: {0}")]
        public static readonly ConfigurationErrorCode ConfigurationBoostrapError = new ConfigurationErrorCode("Core.Configuration.001");

        private ConfigurationErrorCode(string code)
            : base(code)
        {
        }
    }
}
