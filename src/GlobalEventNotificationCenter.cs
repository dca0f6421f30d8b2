/*
 * Holds a lazily created single instance that exposes the cure-patient Notifier, through which
 * senders raise events carrying GlobalEventCurePatientProgressEventArgs to every subscriber.
 */
using System;
using UnityEngine;

public class GlobalEventNotificationCenter
{
	private static GlobalEventNotificationCenter instance;

	public readonly Notifier<GlobalEventCurePatientProgressEventArgs> CurePatientGlobalEvent =
		new Notifier<GlobalEventCurePatientProgressEventArgs>();

	private GlobalEventNotificationCenter ()
	{

	}

	public static GlobalEventNotificationCenter Instance {
		get {
			if (instance == null) {
				instance = new GlobalEventNotificationCenter ();
			}
			return instance;
		}
	}

	/// <summary>
	/// Invoke forwards its arguments to Notification handlers, while InvokeUpdate signals
	/// GoalsUpdate handlers with no data; each does nothing when no handler is subscribed.
	/// </summary>
	public class Notifier<EventArgs> where EventArgs : BaseNotificationEventArgs
	{
		public delegate void EventHandler (EventArgs eventArgs);

		public event EventHandler Notification;

		public delegate void UpdateHandler ();

		public event UpdateHandler GoalsUpdate;

		public void Invoke (EventArgs eventArgs)
		{
			if (Notification != null) {
				Notification (eventArgs);
			}
		}

		public void InvokeUpdate ()
		{
			if (GoalsUpdate != null) {
				GoalsUpdate ();
			}
		}
	}
}
