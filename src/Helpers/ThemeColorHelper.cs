/*
 * Holds the colour palette for the whole interface as one editable asset, with no logic of its
 * own. Unity serializes each public Color field into the asset, and the inspector shows the fields
 * grouped under headers by screen area. New instances are made from the Assets Create menu. Every
 * field starts as Unity's default Color, fully transparent black, until a value is set in the
 * inspector.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// CreateAssetMenu adds an entry at Inventory/ThemeColor under Assets &gt; Create. fileName is
    /// the default name of the new asset, and order places the entry among its siblings, lower
    /// values first. Each use of the entry makes a separate asset file, so several palettes can
    /// exist side by side.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(fileName = "ThemeColor", menuName = "Inventory/ThemeColor", order = 1)]
    public class ThemeColorHelper : ScriptableObject
    {
        /// <summary>
        /// Header only draws a caption above the next field in the inspector and has no effect on
        /// stored data or runtime behaviour, so fields can be regrouped freely. Renaming a field is
        /// different: Unity matches serialized data by field name, so existing assets would lose
        /// the value stored under the old name.
        /// </summary>
        [Header("Zone Explorer")]
        [Tooltip("Couleur du fond du fil d'Ariane")]
        public Color ExplorerPathPanelBackground;
        [Tooltip("Couleur du fond de la zone explorer")]
        public Color ExplorerContentPanelBackground;

        [Header("Zone Explorer - Fil d'Ariane")]
        [Tooltip("Couleur du préfixe d'un élément du fil d'ariane")]
        public Color PrefixElementInPathList;
        [Tooltip("Elément courant du fil d'ariane")]
        public Color CurrentElementInPathList;
        [Tooltip("Elément précédent du fil d'ariane")]
        public Color PreviousElementInPathList;
        [Tooltip("Elément actuellement sélectionné dans le fil d'ariane")]
        public Color FocusedElementInPathList;


        /// <summary>
        /// Most entries here come in Focused/Unfocused pairs, one colour per focus state of a
        /// scroll list element. The Selected and Cut variants exist only for the main text line,
        /// not for the subline, glyph or background.
        /// </summary>
        [Header("Zone Explorer - Eléments de la scroll")]
        [Tooltip("Couleur du glyphe d'un élément dans la scroll de l'explorer")]
        public Color ScrolllistElementGlyph;
        [Tooltip("Couleur du fond derrière le glyphe d'un élément dans la scroll de l'explorer")]
        public Color ScrolllistElementGlyphBackgroundFocused;
        [Tooltip("Couleur du fond derrière le glyphe d'un élément dans la scroll de l'explorer sans le focus")]
        public Color ScrolllistElementGlyphBackgroundUnfocused;
        [Tooltip("Couleur du fond des éléments dans la scroll de l'explorer quand on a pas le focus")]
        public Color ScrolllistElementBackgroundUnfocused;
        [Tooltip("Couleur du fond des éléments dans la scroll de l'explorer quand on a le focus")]
        public Color ScrolllistElementBackgroundFocused;
        [Tooltip("Couleur du texte principale quand on a pas le focus")]
        public Color ScrolllistElementMainlineUnfocused;
        [Tooltip("Couleur du texte principale quand on a le focus")]
        public Color ScrolllistElementMainlineFocused;
        [Tooltip("Couleur du texte complémentaire quand on a pas le focus")]
        public Color ScrolllistElementSublineUnfocused;
        [Tooltip("Couleur du texte complémentaire quand on a le focus")]
        public Color ScrolllistElementSublineFocused;
        [Tooltip("Couleur du texte principale quand on sélectionne l'élément")]
        public Color ScrolllistElementMainlineSelected;
        [Tooltip("Couleur du texte principale quand on a \"coupé\" l'élément")]
        public Color ScrolllistElementMainlineCut;

        /// <summary>
        /// The main and secondary button groups of this panel each define four state colours:
        /// unfocused, focused, clicked and disabled.
        /// </summary>
        [Header("Zone Lecture - Principale (PlayerControlComponent)")]
        [Tooltip("Couleur du fond de l'entête de la zone de lecture principale")]
        public Color PlayerControlHeaderBackground;
        [Tooltip("Couleur du fond de la zone de lecture principale")]
        public Color PlayerControlBodyBackground;
        [Tooltip("Couleur du bouton toggle sans focus - Visible uniquement en mode remote & non-tablette")]
        public Color PlayerControlToggleUnfocused;
        [Tooltip("Couleur du bouton toggle avec focus - Visible uniquement en mode remote & non-tablette")]
        public Color PlayerControlToggleFocused;
        [Tooltip("Couleur du (fond du) placeholder de l'image de la piste")]
        public Color PlayerControlThumbnailPlaceholder;
        [Tooltip("Couleur du texte affichant le titre de la piste")]
        public Color PlayerControlTrackName;
        [Tooltip("Couleur du texte affichant l'artiste et l'album de la piste")]
        public Color PlayerControlArtistAndAlbumName;
        [Tooltip("Couleurs des éléments graphiques concernant le volume mais qui ne peuvent être interagis")]
        public Color PlayerControlVolumeNonInteractable;
        [Tooltip("Couleur de la barre indicative du volume")]
        public Color PlayerControlVolumeValue;
        [Tooltip("Couleurs des boutons principaux de lecture lorsqu'il n'y a pas focus (Précédent, Play/Pause, Suivant)")]
        public Color PlayerControlMainButtonsUnfocused;
        [Tooltip("Couleurs des boutons principaux de lecture lorsqu'il y a focus (Précédent, Play/Pause, Suivant)")]
        public Color PlayerControlMainButtonsFocused;
        [Tooltip("Couleurs des boutons principaux de lecture lorsqu'ils sont cliqués (Précédent, Play/Pause, Suivant)")]
        public Color PlayerControlMainButtonsClicked;
        [Tooltip("Couleurs des boutons principaux de lecture lorsqu'ils sont désactivés (Précédent, Play/Pause, Suivant)")]
        public Color PlayerControlMainButtonsDisabled;
        [Tooltip("Couleur du texte des infos techniques")]
        public Color PlayerControlTechnicalInfos;
        [Tooltip("Couleurs des boutons annexes lorsqu'il n'y a pas focus (Favori, Ajouter à playlist, Afficher Playlist, Enchaîné, Aléatoire)")]
        public Color PlayerControlSecondaryButtonsUnfocused;
        [Tooltip("Couleurs des boutons annexes lorsqu'il y a focus (Favori, Ajouter à playlist, Afficher Playlist, Enchaîné, Aléatoire)")]
        public Color PlayerControlSecondaryButtonsFocused;
        [Tooltip("Couleurs des boutons annexes lorsqu'il sont cliqués (Favori, Ajouter à playlist, Afficher Playlist, Enchaîné, Aléatoire)")]
        public Color PlayerControlSecondaryButtonsClicked;
        [Tooltip("Couleurs des boutons annexes lorsqu'ils sont désactivés (Favori, Ajouter à playlist, Afficher Playlist, Enchaîné, Aléatoire)")]
        public Color PlayerControlSecondaryButtonsDisabled;

        /// <summary>
        /// Buttons in this bottom panel define only unfocused and focused colours, with no clicked
        /// or disabled state, unlike the button groups of the main panel above.
        /// </summary>
        [Header("Zone Lecture Annexe (En bas : AltPlayerControlComponent)")]
        
        [Tooltip("Couleur du fond principale")]
        public Color AltPlayerControlBackground;
        [Tooltip("Couleur du fond derrière la barre indicative de la position de la tête de lecture")]
        public Color AltPlayerControlProgressBackground;
        [Tooltip("Couleur de la barre indicative de la position de la tête de lecture")]
        public Color AltPlayerControlProgress;
        [Tooltip("Couleur du texte statique")]
        public Color AltPlayerControlTextStatic;
        [Tooltip("Couleur du (fond du) placeholder de l'image de la piste")]
        public Color AltPlayerControlThumbnailPlaceHolder;
        [Tooltip("Couleur des boutons sans le focus")]
        public Color AltPlayerControlButtonsUnfocused;
        [Tooltip("Couleur des boutons avec le focus")]
        public Color AltPlayerControlButtonsFocused;
        [Tooltip("Couleur du logo Player")]
        public Color AltPlayerControlLogoPlayer;

        /// <summary>
        /// These three colours cover the three favourite states of the current track: neither loved
        /// nor excluded, loved, and excluded.
        /// </summary>
        [Header("Mode Favori")]
        
        [Tooltip("Couleur du coeur lorsque la piste actuelle n'est ni aimée, ni détestée")]
        public Color FavoriteModeIsNone;
        [Tooltip("Couleur du coeur lorsque la piste actuelle est aimée")]
        public Color FavoriteModeIsLoved;
        [Tooltip("Couleur du coeur lorsque la piste actuelle est détestée")]
        public Color FavoriteModeIsExcluded;

        [Header("Popups")]
        [Tooltip("Couleur du fond qui accompagne la popup")]
        public Color PopupBackground;
        [Tooltip("Couleur de la popup")]
        public Color PopupContent;
        [Tooltip("Couleur du titre de la popup")]
        public Color PopupTitle;
        [Tooltip("Couleur de sélection d'un élément de la popup")]
        public Color PopupDisclaimer;
        [Tooltip("Couleur de sélection d'un élément de la popup")]
        public Color PopupScrollbar;
        [Tooltip("Couleur de sélection d'un élément de la popup")]
        public Color PopupLineSeparator;
        [Tooltip("Couleur de sélection d'un élément de la popup")]
        public Color PopupValue;
        [Tooltip("Couleur de sélection d'un élément de la popup")]
        public Color PopupBorder;
        /// <summary>
        /// These six fields carry no Tooltip, so the inspector shows no hover text for them. They
        /// still belong to the Popups group, because a Header stays in force until the next Header
        /// attribute.
        /// </summary>
        public Color PopupButton;
        public Color PopupSelect;
        public Color PopupButtonText;
        public Color PopupInputField;
        public Color PopupInputFieldPlaceHolder;
        public Color PopupInputFieldText;

        /// <summary>
        /// In this group, Selected and Unselected name the two button states that the tooltips
        /// describe as having or lacking focus. Background, icon and text each get their own pair
        /// of colours.
        /// </summary>
        [Header("CrossBar")]
        [Tooltip("Couleur du fond de la crossbar")]
        public Color CrossBarBackground;
        [Tooltip("Couleur d'un bouton de la crossbar sans focus")]
        public Color CrossBarButtonBackgroundUnselected;
        [Tooltip("Couleur d'un bouton de la crossbar avec focus")]
        public Color CrossBarButtonBackgroundSelected;
        [Tooltip("Couleur de l'icône d'un bouton de la crossbar sans focus")]
        public Color CrossBarButtonIconUnselected;
        [Tooltip("Couleur de l'icône d'un bouton de la crossbar avec focus")]
        public Color CrossBarButtonIconSelected;
        [Tooltip("Couleur du texte d'un bouton de la crossbar sans focus")]
        public Color CrossBarButtonTextUnselected;
        [Tooltip("Couleur du texte d'un bouton de la crossbar avec focus")]
        public Color CrossBarButtonTextSelected;
        [Tooltip("Couleur de l'input field d'un bouton de la crossbar")]
        public Color CrossBarInputField;
        [Tooltip("Couleur du placeholder de l'input field d'un bouton de la crossbar")]
        public Color CrossBarInputFieldPlaceholder;
        [Tooltip("Couleur du texte de l'input field d'un bouton de la crossbar")]
        public Color CrossBarInputFieldText;
        /// <summary>
        /// The toggle has a single colour with no unselected counterpart, unlike the button
        /// background, icon and text above. It is the last field of the class, so it closes the
        /// CrossBar group.
        /// </summary>
        [Tooltip("Couleur du toggle d'un bouton de la crossbar")]
        public Color CrossBarToggleSelected;
    }
}
