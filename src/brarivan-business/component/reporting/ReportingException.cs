using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Business.Reporting
{

    /// <summary>
    /// Common base for errors raised by the reporting component. It derives from BaseException, so
    /// the factory's catch (BaseException) rethrows it untouched, while any other exception during
    /// creation is logged and wrapped in one of these with ComponentInitializationError.
    /// DebuggerNonUserCode lets the debugger step over these constructors under Just My Code.
    /// Subclasses must repeat [Serializable] and the serialization constructor because neither is
    /// inherited.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode()]
    public class ReportingException : BaseException
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReportingException()
        {
        }

        /// <summary>
        /// Constructor with specified error code and list of parameters.
        /// </summary>
        /// <param name="code">Error code to include.</param>
        /// <param name="parameters">List of parameters to include.</param>
        /// <exception cref="ArgumentNullException">Thrown when code is null.</exception>
        /// <exception cref="ArgumentException">Thrown when code.Value is Null or empty.</exception>
        public ReportingException(ErrorCode code, params object[] parameters)
            : base(code, parameters)
        {
        }

        /// <summary>
        /// Constructor with specified wrapped exception, error code and list of parameters.
        /// </summary>
        /// <param name="wrappedException">The wrapped exception.</param>
        /// <param name="code">Error code to include.</param>
        /// <param name="parameters">List of parameters to include.</param>
        /// <exception cref="ArgumentNullException">Thrown when wrapped is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when code is null.</exception>
        /// <exception cref="ArgumentException">Thrown when code.Value is Null or empty.</exception>
        public ReportingException(Exception wrappedException, ErrorCode code, params object[] parameters)
            : base(wrappedException, code, parameters)
        {
        }

        /// <summary>
        /// Constructor with specified wrapped exception.
        /// </summary>
        /// <param name="wrappedException">The wrapped exception.</param>
        /// <exception cref="ArgumentNullException">Thrown when wrapped is null.</exception>
        public ReportingException(Exception wrappedException)
            : base(wrappedException)
        {
        }

        /// <summary>
        /// Constructor required for serialization.
        /// </summary>
        /// <param name="info">Serialization data.</param>
        /// <param name="context">Serialization context.</param>
        /// <exception cref="ArgumentNullException">Thrown when info is null.</exception>
        /// <exception cref="SerializationException">Thrown when deserializtion fails.</exception>
        protected ReportingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
