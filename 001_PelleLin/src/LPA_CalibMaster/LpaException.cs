/*
 * Declares an internal exception type that only forwards an optional message to Exception.
 */
using System;

namespace PelleLin.LPA_CalibMaster
{
	class LpaException : Exception
	{
		public LpaException() : base() { }

		public LpaException(string message) : base(message)
		{
		}
	}
}
