using System;
using System.Runtime.Serialization;

namespace BrariVan.Framework.ErrorHandling
{
    /// <summary>
    /// The base of the framework's exceptions: an error code and the code's message formatted with the parameters.
    /// </summary>
    [Serializable]
    public class BaseException : Exception
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BaseException()
        {
        }

        /// <summary>
        /// Constructor with specified error code and list of parameters.
        /// </summary>
        public BaseException(ErrorCode code, params object[] parameters)
            : base(FormatMessage(code, parameters))
        {
            // Set only after the base constructor has run, so FormatMessage has already rejected a
            // null code.
            ErrorCode = code;
        }

        /// <summary>
        /// Constructor with specified wrapped exception, error code and list of parameters.
        /// </summary>
        public BaseException(Exception wrappedException, ErrorCode code, params object[] parameters)
            : base(FormatMessage(code, parameters), wrappedException)
        {
            ErrorCode = code;
        }

        /// <summary>
        /// Constructor with specified wrapped exception.
        /// </summary>
        public BaseException(Exception wrappedException)
            : base(wrappedException.Message, wrappedException)
        {
        }

        /// <summary>
        /// Constructor required for serialization.
        /// </summary>
        protected BaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads back the value GetObjectData writes under "ErrorCode"; the two names must stay
            // the same or a deserialized copy fails to load.
            ErrorCode = (ErrorCode)info.GetValue("ErrorCode", typeof(ErrorCode));
        }

        #endregion

        /// <summary>
        /// Writes the error code with the exception's data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data goes in first, so the message, inner exception and stack travel with
            // the code.
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode, typeof(ErrorCode));
        }

        /// <summary>
        /// The error code of this exception.
        /// </summary>
        public ErrorCode ErrorCode { get; }

        /// <summary>
        /// Called from the constructor initializers, before the base constructor runs. A null code
        /// therefore fails here with ArgumentNullException instead of inside string.Format.
        /// </summary>
        private static string FormatMessage(ErrorCode code, object[] parameters)
        {
            if (code == null)
            {
                throw new ArgumentNullException("code");
            }
            // string.Format throws FormatException if the message refers to an index the
            // parameters do not supply, for example "{1}" with one parameter.
            return string.Format(code.Message, parameters);
        }
    }
}
