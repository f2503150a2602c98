// Stand-in for the maker's CALLAREL_Operations.Support.Classes library, which cannot be had: a method of
// an object called by name through a delegate, and the result of that call.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Talrilia.CALLAREL_Operations.Exceptions;

namespace Talrilia.CALLAREL_Operations.Support.Classes
{
    public delegate GenericMethodResult GenericMethodDelegate(params object[] parameters);

    /// <summary>
    /// What a method returned, or what it threw.
    /// </summary>
    public class GenericMethodResult
    {
        private readonly object _result;
        private readonly Exception _exception;

        public GenericMethodResult(object result, Exception exception)
        {
            _result = result;
            _exception = exception;
        }

        /// <summary>
        /// The method's return value; throws what the method threw.
        /// </summary>
        public object GetResult()
        {
            if (_exception != null)
            {
                ExceptionDispatchInfo.Capture(_exception).Throw();
            }
            return _result;
        }
    }

    public static class AsyncMethod
    {
        /// <summary>
        /// A delegate that calls the public method of that name on owner with the parameters it is given.
        /// </summary>
        public static GenericMethodDelegate CreateGenericDelegate(string methodName, object owner)
        {
            MethodInfo method = owner.GetType().GetMethod(methodName);
            if (method == null)
                throw new SolnovanInvalidParameterException("methodName", methodName, Environment.StackTrace);

            return delegate(object[] parameters)
            {
                try
                {
                    return new GenericMethodResult(method.Invoke(owner, parameters), null);
                }
                catch (TargetInvocationException e)
                {
                    return new GenericMethodResult(null, e.InnerException);
                }
            };
        }
    }
}
