/*
 * Holds the data classes for About items and the three MonoBehaviours that display them. Each
 * component adds an OutOfMaskBehaviourComponent at runtime, gives it its ParentMask and fresh
 * OnInFocus/OnOutFocus events, and maps those events to SetActive(true) and SetActive(false),
 * which flip the enabled flags of its visuals. Staff items fill their texts in Start, and
 * technology items first wait for their logo sprite. Thanks items fill through Refresh, which the
 * owner calls after setting SpecialThanks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Components.About
{
    public class StaffMember
    {
        public string Name { get; set; }
        public string Position { get; set; }
        public string Quote { get; set; }
    }

    public class SpecialThanks
    {
        public string Title { get; set; }
        public string[] Name { get; set; }
        /// <summary>
        /// A field rather than a property; left unset, it is TextAnchor.UpperLeft.
        /// </summary>
        public TextAnchor TitleTextAlignement;
    }

    public class Technology
    {
        public string Title { get; set; }
        public string Copyright { get; set; }
        public string Logo { get; set; }
    }

    public class AboutStaffComponent : MonoBehaviour
    {
        public Text Name;
        public Text Position;
        public Text Quote;

        public RectTransform ParentMask;

        private OutOfMaskBehaviourComponent _hide;

        public StaffMember StaffMember { get; set; }

        private void Start()
        {
            // Without data the item returns before any hider is added, so it is never toggled.
            if (StaffMember == null) return;

            Name.text = StaffMember.Name;
            Position.text = StaffMember.Position;

            // An empty quote deactivates its GameObject, and SetActive later changes only the
            // Text's enabled flag, so the quote stays hidden.
            if (string.IsNullOrEmpty(StaffMember.Quote))
                Quote.gameObject.SetActive(false);
            else
                Quote.text = StaffMember.Quote;

            _hide = gameObject.AddComponent<OutOfMaskBehaviourComponent>();
            _hide.ParentMask = ParentMask;

            // Fresh events are assigned before listeners are added, so the hider starts with only
            // these two listeners.
            _hide.OnInFocus = new UnityEvent();
            _hide.OnOutFocus = new UnityEvent();

            _hide.OnInFocus.AddListener(() => SetActive(true));
            _hide.OnOutFocus.AddListener(() => SetActive(false));
        }

        private void Update()
        {
        }

        /// <summary>
        /// Only the components' enabled flags change; the GameObjects stay active.
        /// </summary>
        private void SetActive(bool active)
        {
            Name.enabled = active;
            Position.enabled = active;
            Quote.enabled = active;
        }
    }

    public class AboutTechnologyComponent : MonoBehaviour
    {
        public Text Name;
        public Text Copyright;
        public Image Logo;

        public RectTransform ParentMask;

        private OutOfMaskBehaviourComponent _hide;

        public Technology Technology { get; set; }

        private IEnumerator Start()
        {
            if (Technology == null) yield break;

            Name.text = Technology.Title;
            Copyright.text = Technology.Copyright;

            // Waits for the logo load before the hider is added, so the item is not toggled while
            // its sprite is pending.
            yield return StartCoroutine(RenvetecBusiness.Instance.GetSpriteFromBundle(Technology.Logo, delegate(Sprite sprite) { Logo.sprite = sprite; }));

            _hide = gameObject.AddComponent<OutOfMaskBehaviourComponent>();
            _hide.ParentMask = ParentMask;

            _hide.OnInFocus = new UnityEvent();
            _hide.OnOutFocus = new UnityEvent();

            _hide.OnInFocus.AddListener(() => SetActive(true));
            _hide.OnOutFocus.AddListener(() => SetActive(false));
        }

        private void SetActive(bool active)
        {
            Name.enabled = active;
            Copyright.enabled = active;
            Logo.enabled = active;
        }
    }

    public class AboutThanksComponent : MonoBehaviour
    {
        public Text Title;

        public GameObject NameContainer;

        public Font NameFont;

        public RectTransform ParentMask;

        private Text[] _peopleCheered;

        private OutOfMaskBehaviourComponent _hide;

        public SpecialThanks SpecialThanks { get; set; }

        private void Start()
        {
            // Wiring only; the texts come from Refresh.
            _hide = gameObject.AddComponent<OutOfMaskBehaviourComponent>();
            _hide.ParentMask = ParentMask;

            _hide.OnInFocus = new UnityEvent();
            _hide.OnOutFocus = new UnityEvent();

            _hide.OnInFocus.AddListener(() => SetActive(true));
            _hide.OnOutFocus.AddListener(() => SetActive(false));
        }

        private void SetActive(bool active)
        {
            // Before each toggle, the container's current rect size is copied into its
            // LayoutElement's preferred size, so NameContainer needs both a LayoutElement and a
            // RectTransform.
            var layoutElement = NameContainer.GetComponent<LayoutElement>();
            var rectTransform = NameContainer.transform as RectTransform;
            layoutElement.preferredHeight = rectTransform.rect.height;
            layoutElement.preferredWidth = rectTransform.rect.width;

            // Null when the entry has no names, in which case only the title toggles.
            if (_peopleCheered != null)
                for (var i = 0; i < _peopleCheered.Length; i++)
                {
                    _peopleCheered[i].enabled = active;
                }

            Title.enabled = active;
        }

        /// <summary>
        /// Must run after SpecialThanks is set; while it is null, nothing changes.
        /// </summary>
        public void Refresh()
        {
            if (SpecialThanks == null) return;

            Title.text = SpecialThanks.Title;
            Title.alignment = SpecialThanks.TitleTextAlignement;

            var nameTexts = new List<Text>();

            if (SpecialThanks.Name != null)
            {
                foreach (var name in SpecialThanks.Name)
                {
                    // Each name gets a new object from GUIHelper.Instanciate(NameContainer) with
                    // an added Text, styled italic, upper-right aligned, size 18 and opaque white.
                    var nameText = Helpers.GUIHelper.Instanciate(NameContainer).AddComponent<Text>();

                    nameText.font = NameFont;
                    nameText.fontStyle = FontStyle.Italic;
                    nameText.alignment = TextAnchor.UpperRight;
                    nameText.text = name;
                    nameText.fontSize = 18;
                    nameText.color = new Color(1f, 1f, 1f, 1f);

                    nameTexts.Add(nameText);
                }

                // An empty name array leaves _peopleCheered as it was.
                if (nameTexts.Any())
                {
                    _peopleCheered = nameTexts.ToArray();
                }
            }
        }
    }
}
