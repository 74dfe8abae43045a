using System;
using System.Reflection;

namespace BrariVan.Framework.ErrorHandling
{
    /// <summary>
    /// An error code; its message is the DefaultErrorMessageAttribute text on the static field that holds it.
    /// </summary>
    [Serializable()]
    public class ErrorCode
    {
        [DefaultErrorMessageAttribute("The component could not be initialized.")]
        public static readonly ErrorCode ComponentInitializationError = new ErrorCode("Framework.ErrorHandling.001");

        /// <summary>
        /// Creates the error code with its value.
        /// </summary>
        protected ErrorCode(string code)
        {
            Value = code;
        }

        /// <summary>
        /// The code value.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// The message format of the code, read from the field that holds it.
        /// </summary>
        public string Message
        {
            get
            {
                foreach (FieldInfo codeField in GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (codeField.GetValue(null) == this)
                    {
                        return codeField.GetCustomAttribute<DefaultErrorMessageAttribute>().Message;
                    }
                }
                return Value;
            }
        }
    }

    /// <summary>
    /// The default message of the error code held by the field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DefaultErrorMessageAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute with the message format.
        /// </summary>
        public DefaultErrorMessageAttribute(string message)
        {
            Message = message;
        }

        /// <summary>
        /// The message format.
        /// </summary>
        public string Message { get; }
    }
}
