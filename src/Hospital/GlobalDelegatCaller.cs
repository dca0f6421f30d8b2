/*
 * Invokes the given success or failure callback only if it is not null, passing the optional
 * exception on failure.
 */
using System;
using UnityEngine;

namespace Hospital
{
	public static class GlobalDelegatCaller
	{
		public static void CallSucces (OnSuccess onSuccess)
		{
			onSuccess?.Invoke ();
		}

		public static void CallOnFailure (OnFailure onFailure, Exception ex = null)
		{
			onFailure?.Invoke (ex);
		}		
	}
}
