/*
 * Binds one AbstractItem to a scroll-list row. The row shows a title and subtitle, a cover image
 * (or a glyph when there is no cover), and carries a context-menu holder pointing at the item.
 * Colors follow two states: whether the parent list has this row's model selected, and whether the
 * file-process helper marks the item's path as selected or cut, which takes priority for text.
 * Start swaps the button and dynamic-navigation components for a touch receiver. Its short press
 * selects the row and notifies the music view context, and its long press opens the menu bar for
 * the row.
 */
using Assets.Scripts.Business.MusicExplorerItem;
using Assets.Scripts.Helpers.FileProcessHelpers;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.UI;
using Assets.Scripts.Helpers;

using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Controllers;
using ViewComponent = Assets.Scripts.Components.NavigationHelpers.ViewComponent;

namespace Assets.Scripts.Components.ScrollList
{
    public class ScrollListElementMusicExplorerComponent : AbstractScrollListElementComponent<AbstractItem>
    {
        public Text Glyph;
        public Image Cover;
        public Text MainLine;
        public Text SubLine;
        public Image Background;
        /// <summary>
        /// Rewritten by each Set call from the data context; Start reads it.
        /// </summary>
        private RenvetecMusicViewComponent _dataContext;
        public MenuBarContextHolder MenuBarContextHolder;
        public Image BackgroundGlyph;

        public void Start()
        {
            InitButtonActionComponents();
        }

        /// <summary>
        /// Replaces any DynamicNavigation and Button on the row with a TouchReceiverButton. It
        /// reads _dataContext, so Set must have run before Start, as happens when the list binds a
        /// row right after instantiating it.
        /// </summary>
        private void InitButtonActionComponents()
        {
            var focus = GetComponent<DynamicNavigation>();
            if (focus != null) Destroy(focus);

            var button = GetComponent<Button>();
            if (button != null) Destroy(button);

            var touchReceiver = gameObject.AddComponent<TouchReceiverButton>();
            touchReceiver.ParentView = _dataContext.GetComponent<ViewComponent>();
            touchReceiver.OnShortPressAction = OnClick;
            touchReceiver.OnDirectLongPress = OnContextualSelect;
        }

        /// <summary>
        /// Called on every rebinding as the list scrolls, so each field that depends on the model
        /// is rewritten rather than carried over from the previous binding.
        /// </summary>
        public override void Set(AbstractItem model, int index, ScrollListComponent<AbstractItem> parent, object datacontext)
        {
            _dataContext = datacontext as RenvetecMusicViewComponent;
            Model = model;
            Index = index;
            ScrollListParent = parent;
            SetPosition(index);

            MainLine.text = model.MainLine;
            SubLine.text = model.SubLine;
            // A cover clears the glyph text; without a cover the glyph shows and the image is
            // disabled.
            if (model.Cover != null)
            {
                Cover.sprite = model.Cover;
                Glyph.text = string.Empty;
            }
            else
            {
                Glyph.text = model.Glyph;
                Cover.sprite = null;
            }

            Cover.enabled = model.Cover != null;
            SubLine.gameObject.SetActive(!string.IsNullOrEmpty(SubLine.text));

            // Without a sub line the main line is centred vertically; with one it sits lower, so
            // the sub line fits beneath it.
            if (string.IsNullOrEmpty(SubLine.text)) MainLine.alignment = TextAnchor.MiddleLeft;
            else MainLine.alignment = TextAnchor.LowerLeft;

            if (model.Cover != null && Cover.sprite == null) LoadImage();

            // Reuses the holder from an earlier binding and adds one only the first time.
            MenuBarContextHolder = gameObject.GetComponent<MenuBarContextHolder>() ?? gameObject.AddComponent<MenuBarContextHolder>();

            MenuBarContextHolder.ContextHolderType = model.ContextHolderType;
            MenuBarContextHolder.Source = model;

            UpdateColors();
        }

        /// <summary>
        /// Backgrounds follow focus alone. Text uses the selected color first, then the cut color,
        /// and only then the focus color, so a marked item keeps its mark while focused. A null
        /// path is passed when the model has no container.
        /// </summary>
        public void UpdateColors()
        {
            string path = null;
            if (Model != null && Model.ModelsContainer != null) path = Model.ModelsContainer.GetPath();

            if (IsFocused()) {
                Background.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementBackgroundFocused;
                BackgroundGlyph.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementGlyphBackgroundFocused;
            } else {
                Background.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementBackgroundUnfocused;
                BackgroundGlyph.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementGlyphBackgroundUnfocused;
            }

            if (AbstractFileProcessHelper.Instance.IsSelected(path)){ 
                MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineSelected;
                SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineSelected;
            } else if(AbstractFileProcessHelper.Instance.IsCut(path)){
                MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineCut;
                SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineCut;

            }
            else {
                if (IsFocused()) {
                    MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineFocused;
                    SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementSublineFocused;
                } else {
                    MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineUnfocused;
                    SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementSublineUnfocused;
                }
            }
        }
        /// <summary>
        /// Compares the parent's SelectedModel with this row's model using ==. Returns false while
        /// the parent has no selected item, because SelectedModel keeps its last value after the
        /// selection is cleared.
        /// </summary>
        private bool IsFocused() {
            if (ScrollListParent.SelectedItem == null)
                return false;
            return ScrollListParent.SelectedModel == Model;
        }
        /// <summary>
        /// Hides the glyph and shows the cover only when LoadCover left a sprite on the model.
        /// </summary>
        public void LoadImage()
        {
            Model.LoadCover();

            Cover.sprite = Model.Cover;
            if (Cover.sprite != null)
            {
                Cover.enabled = true;
                Glyph.text = string.Empty;
            }
        }
        /// <summary>
        /// The row is selected first, firing the list's OnSelectionChanged, before the context
        /// handles the model.
        /// </summary>
        public void OnClick()
        {
            ScrollListParent.SelectedItem = this;
            _dataContext.OnSelect(Model);
        }

        /// <summary>
        /// Same text-color priority as UpdateColors with focus forced off. The list calls this on
        /// the previous selection and on every pool element that Refresh binds.
        /// </summary>
        public override void Unfocused() {

            string path = null;
            if (Model != null && Model.ModelsContainer != null) path = Model.ModelsContainer.GetPath();
            Background.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementBackgroundUnfocused;       
            BackgroundGlyph.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementGlyphBackgroundUnfocused;

            
            if (AbstractFileProcessHelper.Instance.IsSelected(path)){ 
                MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineSelected;
                SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineSelected;
            } 
            else if(AbstractFileProcessHelper.Instance.IsCut(path)){
                MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineCut;
                SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineCut;
            }
            else {
                MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineUnfocused;
                SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementSublineUnfocused;
            }
        }

        /// <summary>
        /// Focused counterpart of Unfocused, called by the list's SelectedItem setter on the new
        /// selection.
        /// </summary>
        public override void Focused() {

            string path = null;
            if (Model != null && Model.ModelsContainer != null) path = Model.ModelsContainer.GetPath();
            
            Background.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementBackgroundFocused;        
            BackgroundGlyph.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementGlyphBackgroundFocused;
            
            if (AbstractFileProcessHelper.Instance.IsSelected(path)){ 
                MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineSelected;
                SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineSelected;
            } 
            else if(AbstractFileProcessHelper.Instance.IsCut(path)){
                MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineCut;
                SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineCut;

            }
            else {
                MainLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementMainlineFocused;
                SubLine.color = ThemeColorManager.Instance.ThemesColor.ScrolllistElementSublineFocused;
            }
        }

        /// <summary>
        /// Selects the row before opening the menu, so the menu bar is toggled while this row is
        /// the list's selection.
        /// </summary>
        public void OnContextualSelect()
        {
            ScrollListParent.SelectedItem = this;
            TouchContextualAction(gameObject);
        }

        /// <summary>
        /// Toggles the menu bar with the MenuBarContextHolder on the given object, which Set
        /// attached with the row's model as its Source.
        /// </summary>
        public void TouchContextualAction(GameObject selected)
        {
            if (selected == null) return;

            var menu = selected.GetComponent<MenuBarContextHolder>();
            RootController.Instance.MenuBar.Toggle(menu, false);
        }
    }
}
