/*
 * Base for contribution counters: subclasses supply start and stop and change the protected field,
 * since the property setter discards values.
 */
using Hospital;
using UnityEngine;

public abstract class GlobalEventTimer
{
    protected int currentContribution;
	public int CurrentContribution { get => currentContribution; private set { } }

	public abstract void StartCountingContribution ();

	public abstract void StopCountingContribution ();
}
