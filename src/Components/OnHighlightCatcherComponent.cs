/*
 * Turns the Animator's Highlighted and Normal bool parameters into one-shot events. Each frame it
 * polls them and invokes OnHighlightActions or OnNormalActions only when the state differs from
 * the last one reported.
 */
using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.Helpers;

namespace Assets.Scripts.Components
{
	public class OnHighlightCatcherComponent : MonoBehaviour
	{
		public UnityEvent OnHighlightActions;
		public UnityEvent OnNormalActions;

		public GameObject Target;
		private Animator _animator;

		private bool _isHighlighted = false;
		/// <summary>
		/// Starts as "none", so whichever state is seen first fires its event.
		/// </summary>
		private string _lastAnimation = "none";

		// Use this for initialization
		void Start () {
			if (Target == null)
			{
				Target = this.gameObject;
			}
			_animator = Target.GetComponent<Animator>();
			if (_animator == null)
			{
				Debug.LogError("Cannot work ! destroying script.");
				// Removes only this component, not the GameObject.
				Destroy(this);
			}
		}

		// Update is called once per frame
		void Update () {
			// Highlighted is checked first, so when both bools are true the highlight event wins.
			// When neither is true, nothing changes.
			if (_animator.GetBool("Highlighted"))
			{
				OnHighlight();
			}
			else if (_animator.GetBool("Normal"))
			{
				OnNormal();
			}

		}

		private void OnHighlight()
		{
			if (_lastAnimation == "Highlighted")
				return;
			_lastAnimation = "Highlighted";
			if (OnHighlightActions != null)
			{
				OnHighlightActions.Invoke();
			}
		}

		private void OnNormal()
		{
			if (_lastAnimation == "Normal")
				return;
			_lastAnimation = "Normal";
			if (OnNormalActions != null)
			{
				OnNormalActions.Invoke();
			}
		}
	}
}
