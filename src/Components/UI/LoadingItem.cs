using System;
using System.Collections;
using Assets.Scripts.Components.PutInCache;
using Assets.Scripts.Controllers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Components.UI
{
    /// <summary>
    /// Marks work in progress: while at least one LoadingItem is alive (not yet disposed) the
    /// LoadingOverlay is shown on the root canvas.
    /// </summary>
    public class LoadingItem : IDisposable
    {
        private static int _count;
        private static LoadingOverlayComponent _overlay;
        private bool _disposed;

        public LoadingItem()
        {
            if (_count++ == 0 && RootController.Instance != null && Prefabs.Instance != null)
            {
                RootController.Instance.StartCoroutine(ShowOverlay());
            }
        }

        private static IEnumerator ShowOverlay()
        {
            LoadingOverlayComponent overlay = null;
            yield return Prefabs.Instance.InstanciateAssetBundleView<LoadingOverlayComponent>(
                ResourcesList.Prefabs.LoadingOverlay, RootController.Instance.Canvas.gameObject, result => overlay = result);
            // Everything may have been disposed while the overlay was being built.
            if (_count == 0 || _overlay != null)
            {
                if (overlay != null)
                {
                    Object.Destroy(overlay.gameObject);
                }
            }
            else
            {
                _overlay = overlay;
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            if (--_count == 0 && _overlay != null)
            {
                _overlay.Destroy();
                _overlay = null;
            }
        }
    }
}
