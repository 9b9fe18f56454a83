/*
 * Describes one popup answer with its text key, action, default flag and optional timer.
 * DestroyOnSelect starts true, so answers that never set it, like the update helper's Cancel, keep
 * it true.
 */
namespace Assets.Scripts.Models.Popups
{
    using Assets.Scripts.Models.Buttons;

    using UnityEngine.Events;

    public class SimpleFlexibleAnswerModel
    {
        public SimpleFlexibleAnswerModel()
        {
            this.DestroyOnSelect = true;
        }

        public string AnswerValue { get; set; }

        public UnityAction OnSelected { get; set; }

        public bool DefaultSelected { get; set; }

        public bool DestroyOnSelect { get; set; }

        public ButtonTimerModel ButtonTimerModel { get; set; }
    }
}
