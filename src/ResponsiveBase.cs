/*
 * Gives responsive components a screen scale factor, which is 10 on a device with a zero diagonal
 * and falls linearly to 1 at a diagonal of 15 or more, plus an abstract Refresh.
 */
using Assets.Scripts.Helpers.ScreenHelpers;
using UnityEngine;

public abstract class ResponsiveBase : MonoBehaviour
{
    public float ScreenSpaceFactor
    {
        get
        {
            return Mathf.Lerp(10f, 1f, Mathf.Min(1f, ScreenHelper.CurrentDevice.Diagonal / 15f));
        }
    }

    protected void RefreshIfDeviceChanged()
    {
    }

    public abstract void Refresh();
}
