/*
 * Screen measurement and orientation helpers built on Unity's Screen API. The static constructor
 * measures the physical screen once, from pixel size divided by dpi, and stores it as
 * CurrentDevice, which GetDpiFromResolutionAndScreenDiag reads back. IsTablet uses the diagonal
 * held by RenvetecBusiness instead. Sizes designed for the 1920x1080 reference are scaled to the
 * real screen by AjustWidthHeightToCurrentScreenSize.
 */
using Assets.Scripts.Business;
using UnityEngine;

namespace Assets.Scripts.Helpers.ScreenHelpers
{
    public class PhysicalDeviceType
    {
        public PhysicalDeviceType()
        {
        }
        public string Name { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float Diagonal { get; set; }
    }

    public static class ScreenHelper
    {
        static ScreenHelper()
        {
            // For example, 1920x1080 pixels at 320 dpi gives 6 by 3.375 inches and a diagonal of
            // about 6.88 inches.
            Vector2 inchesDimensions = GetCurrentScreenDimensionsInInches();
            var inches = GetCurrentScreenDiagonalFromDimensionInInches(inchesDimensions.x, inchesDimensions.y);
            CurrentDevice = new PhysicalDeviceType() { Name = string.Empty, Diagonal = inches, Width = Screen.width, Height = Screen.height };
        }

        public static int ReferenceWidth = 1920;
        public static int ReferenceHeight = 1080;

        public static PhysicalDeviceType[] DeviceTypes { get; private set; }

        private static PhysicalDeviceType _currentDevice;
        public static PhysicalDeviceType CurrentDevice
        {
            get
            {
                // Falls back to the first DeviceTypes entry only when CurrentDevice has been set
                // to null, since the static constructor assigns it.
                if (_currentDevice == null)
                    _currentDevice = DeviceTypes[0];
                return _currentDevice;
            }
            set
            {
                _currentDevice = value;
            }
        }

        public static float MinDiagonalSizeForTablet = 6.5f;
        public static Vector2 GetCurrentScreenDimensionsInInches()
        {
            
            return new Vector2(Screen.width / Screen.dpi, Screen.height / Screen.dpi);
        }

        public static float GetCurrentScreenDiagonalFromDimensionInInches(float width, float height)
        {
            return Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(height, 2));
        }

        public static void SetOrientation(bool value)
        {
            if (value)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                return;
            }
            Screen.orientation = ScreenOrientation.Portrait;
        }

        /// <summary>
        /// Reverses the constructor's measurement: the 1920x1080 pixel diagonal, about 2203,
        /// divided by 6.88 inches gives back about 320 dpi.
        /// </summary>
        public static float GetDpiFromResolutionAndScreenDiag()
        {
            var resolution = new Vector2(CurrentDevice.Width, CurrentDevice.Height);
            float diagPixs = resolution.magnitude;
            return diagPixs / CurrentDevice.Diagonal;
        }

        public static Vector2 AjustWidthHeightToCurrentScreenSize(int width, int height)
        {
            // The float cast keeps fractions; e.g. on a 1280x720 screen, a 300x150 reference size
            // becomes 200x100.
            return new Vector2((float)Screen.width * width / ReferenceWidth, (float)Screen.height * height / ReferenceHeight);
        }


        public static bool IsIPhoneX()
        {
            return false;
        }

        /// <summary>
        /// A diagonal above 6.5 inches counts as a tablet. It reads the diagonal stored in
        /// RenvetecBusiness, not CurrentDevice.
        /// </summary>
        public static bool IsTablet()
        {
            return RenvetecBusiness.Instance.CurrentScreenDiagonal > MinDiagonalSizeForTablet;
        }


    }
}
