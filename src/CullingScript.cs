/*
 * Half a second after waking, sets this object's required Animator to cull completely, so it stops
 * updating while unseen.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class CullingScript : MonoBehaviour
{
	private Animator animator;

	private void Awake()
	{
		Invoke("Invoke_CullCompletely", 0.5f);
	}

	private void Invoke_CullCompletely()
	{
		animator = GetComponent<Animator>();
		animator.cullingMode = AnimatorCullingMode.CullCompletely;
	}
}
