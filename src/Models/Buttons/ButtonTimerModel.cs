/*
 * Holds settings for a button countdown: its duration, label, target text, and whether any button
 * press cancels it.
 */
namespace Assets.Scripts.Models.Buttons
{
    public class ButtonTimerModel
    {
        public float TimerValue { get; set; }

        public bool CancelOnAnyButtonPress { get; set; }

        public string CountDownLabel { get; set; }

        public UnityEngine.UI.Text CountDownTarget { get; set; }
    }
}
