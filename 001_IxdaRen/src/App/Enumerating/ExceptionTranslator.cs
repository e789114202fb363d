/*
 * Turns an exception thrown from a reflected call into this library's SocketException or
 * WebException when its runtime type equals one of two cached wrapper types. The original is kept
 * as the inner exception only on Mono, which is detected once in the static constructor.
 */
using System;
using IxdaRen.System.Net;
using IxdaRen.System.Net.Sockets;

namespace App.Enumerating
{
	static class ExceptionTranslator
	{
		static readonly System.Reflection.FieldInfo  stackTraceField;
		static readonly System.Reflection.FieldInfo  innerExceptionField;
		
		static readonly bool             isMono;
		
		static ExceptionTranslator()
		{
			// Mono is recognised by the presence of the Mono.Runtime type. The private fields are
			// looked up only then, so they stay null on other runtimes.
			isMono = Type.GetType("Mono.Runtime") != null;
			if (!isMono)
				return;
			
			stackTraceField = typeof(Exception).GetField("stack_trace", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			innerExceptionField = typeof(Exception).GetField("inner_exception", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		}
		
		public static void SetInnerException(this Exception exception, Exception inner)
		{
			if (!isMono)
				return;
			innerExceptionField.SetValue(exception, inner);
		}

		/// <summary>
		/// When neither type matches, this returns normally and the caller throws the exception
		/// itself.
		/// </summary>
		public static void TranslateAndThrow(Exception original)
		{
			if (original.GetType() == TypeFactory.WrapperTypes[8])
			{
				var nativeErrorCode = (int)TypeFactory.MethodCache[216].Invoke(original, null);
				var exception = new SocketException(nativeErrorCode);
				exception.SetInnerException(original);
				throw exception;
			}
			if (original.GetType() == TypeFactory.WrapperTypes[26])
			{
				var response = TypeFactory.MethodCache[582].Invoke(original, null);
				var status = (WebExceptionStatus)(int)TypeFactory.MethodCache[583].Invoke(original, null);
				var exception = new WebException(original.Message, null, status, new WebResponse { Handle = response });

				exception.SetInnerException(original);
				throw exception;
			}
		}
	}
}
