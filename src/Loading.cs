/*
 * Shows and hides a loading overlay by playing "Show" or "Hide" on its Animator. Other scripts
 * reach the most recently awoken overlay through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Loading : MonoBehaviour 
{
	#region Variables:

	public static Loading instance;

	[SerializeField]
	private bool autoHide, autoShow;
	private RawImage image;
	private Animator anim;
	[SerializeField]
	private float speed = 0.2f;

	#endregion

	#region Unity Lifecycle:

	private void Awake() 
	{
		anim = GetComponent<Animator>();
		image = GetComponentInChildren<RawImage>();

		instance = this;

		if (autoShow)
		{
			// A zero-delay Invoke runs Show after Awake returns rather than inside it.
			Invoke("Show", 0);
		}

		if (autoHide)
		{
			Invoke("Hide", 0);
		}
	}

	#endregion

	#region Methods:

	public void Show()
	{
		// Stopping all coroutines first means that if Show and Hide are both called in one frame,
		// only the last call's animation plays.
		StopAllCoroutines();
		StartCoroutine(IShow());
	}

	public void Hide()
	{
		StopAllCoroutines();
		StartCoroutine(IHide());
	}
	#endregion

	#region Corutine:

	private IEnumerator IShow()
	{
		// Waiting one frame defers the Play call to the next frame.
		yield return null;
		anim.Play("Show");
	}

	private IEnumerator IHide()
	{
		yield return null;
		anim.Play("Hide");
	}

	#endregion
}
