/*
 * Declares a serializable exception that adds no state of its own, passing an optional message and
 * inner exception to the base Exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Downloadfile.Common.StreamHelper
{
    [Serializable]
    public class OperationAlreadyStartedException : Exception
    {
        public OperationAlreadyStartedException()
        {
        }

        public OperationAlreadyStartedException(string message) : base(message)
        {
        }

        public OperationAlreadyStartedException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; the class adds no fields, so the base constructor restores
        /// everything.
        /// </summary>
        protected OperationAlreadyStartedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
