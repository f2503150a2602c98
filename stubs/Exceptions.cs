// Stand-in for the maker's CALLAREL_Operations.Exceptions library, which cannot be had: the two exception
// types the library throws, keeping what they are given. While DeveloperTrace.EnableTraceExceptions is on,
// each one created is written to the developer trace document.
using System;
using Talrilia.CALLAREL_Operations.Diagnostics;

namespace Talrilia.CALLAREL_Operations.Exceptions
{
    public class SolnovanException : Exception
    {
        private readonly object _supportData;
        private readonly string _stackTrace;

        public SolnovanException(string message, string stackTrace)
            : this(message, null, stackTrace, null)
        {
        }

        public SolnovanException(string message, object supportData, string stackTrace)
            : this(message, supportData, stackTrace, null)
        {
        }

        public SolnovanException(string message, Exception innerException)
            : this(message, null, null, innerException)
        {
        }

        private SolnovanException(string message, object supportData, string stackTrace, Exception innerException)
            : base(message, innerException)
        {
            _supportData = supportData;
            _stackTrace = stackTrace;
            if (DeveloperTrace.EnableTraceExceptions)
            {
                DeveloperTrace.Write(DeveloperTraceType.Error, message, supportData,
                    stackTrace ?? (innerException != null ? innerException.StackTrace : null));
            }
        }

        /// <summary>
        /// The data the thrower handed in with the message.
        /// </summary>
        public object SupportData
        {
            get { return _supportData; }
        }

        /// <summary>
        /// The stack trace the thrower handed in, or the one of the throw when none was given.
        /// </summary>
        public override string StackTrace
        {
            get { return _stackTrace ?? base.StackTrace; }
        }
    }

    public class SolnovanInvalidParameterException : SolnovanException
    {
        private readonly string _parameterName;

        public SolnovanInvalidParameterException(string parameterName, object value, string stackTrace)
            : base(string.Format("Invalid parameter: {0}", parameterName), value, stackTrace)
        {
            _parameterName = parameterName;
        }

        public string ParameterName
        {
            get { return _parameterName; }
        }
    }
}
