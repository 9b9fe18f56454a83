using Assets.Scripts.Components.Settings;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Components.AutoUI
{
    /// <summary>
    /// Settings screens additionally load from and write back to a SettingsComponent.
    /// </summary>
    public abstract class SettingsAutoUiView : AutoUiView
    {
        public abstract void Init(SettingsComponent settings);
        public abstract void Save();
    }
}
