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
			ViewComponent face = NavigationController.Instance.CurrentActiveView;
			if (face != null)
			{
				if (face.ViewGesturesHelper != null)
				{
					face.ViewGesturesHelper.ProcessGesture(gesture);
				}
			}
		}
	}
}
