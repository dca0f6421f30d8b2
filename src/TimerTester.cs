/*
 * Drives a GlobalEventContributionCounterFaked built from the inspector values EndEventEpochTime
 * and MaxGoal, and logs its CurrentContribution every frame between StartCounter and StopCounting;
 * CreateContributorCounter must run first to create timer.
 */
using UnityEngine;

public class TimerTester : MonoBehaviour
{
	public int EndEventEpochTime;
	public int MaxGoal;
	public GlobalEventContributionCounterFaked timer;
	bool count;

	public void CreateContributorCounter ()
	{
		timer = new GlobalEventContributionCounterFaked (EndEventEpochTime, MaxGoal);
	}
	public void StartCounter () {

		timer.StartCountingContribution ();
		count = true;
	}

	public void StopCounting () {
		timer.StopCountingContribution ();
		count = false;

	}
	void Update () {
		if (count) {
			Debug.LogError (timer.CurrentContribution);
		}
	}
}
