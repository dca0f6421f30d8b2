/*
 * Exception that carries only a message; only this assembly can construct it.
 */
using System;

namespace Hospital
{
	public class VersionManagerException : Exception
	{
		internal VersionManagerException(string message) : base(message)
		{}

	}
}
