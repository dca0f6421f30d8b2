/*
 * A clickable button that, when visiting is allowed and AWS is in use, hides itself and runs a
 * coroutine that plays an engine sound and a bounce cross-fade, then asks the account manager to
 * connect to Facebook.
 */
using System.Collections.Generic;
using Hospital;
using MovementEffects;
using UnityEngine;

public class CarFacebookButton : MonoBehaviour, ICarCloud
{
	public void Show()
	{
		this.gameObject.GetComponent<Animation>().Play();
	}

	public void Hide()
	{
		this.gameObject.GetComponent<Animation>().Stop();
		this.gameObject.SetActive(false);
	}

	public void OnClick()
	{
		if (!VisitingController.Instance.canVisit || !AWSSynchronizer.Instance.UsingAWS)
		{
			return;
		}
		Timing.RunCoroutine(this.DelayedConnection());
		this.Hide();
	}

	private IEnumerator<float> DelayedConnection()
	{
		SoundsController.Instance.PlayFBEngine();
		base.GetComponent<Animation>().CrossFade("CarButtonBounce");
		yield return Timing.WaitForSeconds(0f);
		AccountManager.Instance.ConnectToFacebook(false, SocialEntryPoint.Car);
		this.Hide();
		yield break;
	}
}
