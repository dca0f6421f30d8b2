/*
 * Holds a status and a message. IsOk needs status to be exactly "OK", and HasChanged holds for any
 * message except "NO_CHANGE", null included.
 */
using UnityEngine;

[SerializeField]
public class MhApiResponse
{
	private const string OK = "OK";
	private const string NO_CHANGE = "NO_CHANGE";

	public string message;
	public string status;

	public bool IsOk()
	{
		return status == MhApiResponse.OK;
	}

	public bool HasChanged()
	{
		return message != MhApiResponse.NO_CHANGE;
	}
}
