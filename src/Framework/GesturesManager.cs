/*
 * Registers a four-axis swipe-down handler with SimpleGesture in Awake and forwards it as
 * GestureEnum.On4AxisSwipeDown to the active view's gesture helper; the gesture is dropped when
 * there is no active view or no helper.
 */
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Framework
{
	public class GesturesManager : MonoBehaviour
	{
		public GesturesManager()
		{
		}

		public void Awake()
		{
			SimpleGesture.On4AxisSwipeDown((GestureInfoSwipe info) => { OnGesture(GestureEnum.On4AxisSwipeDown); });
		}

		private void OnGesture(GestureEnum gesture)
		{
			ViewComponent currentView = NavigationController.Instance.CurrentActiveView;
			if (currentView != null)
			{
				if (currentView.ViewGesturesHelper != null)
				{
					currentView.ViewGesturesHelper.ProcessGesture(gesture);
				}
			}
		}
	}
}
