/*
 * Builds the menu bar's contents on request. Get turns a context-holder kind into an array of
 * panels, and each panel's items come from GetItem, which turns an item kind into a newly built
 * MenuBarItem. Every call allocates new panel and item objects, so no two callers share an
 * instance. Handlers written as method groups on RootController.Instance, on its MenuBar, or on
 * RenvetecMusicViewComponent.Instance take their target when the item is built, so those
 * singletons must exist before Get or GetItem runs. Lambda predicates read MenuBar.ContextHolder,
 * the file-process helper and the codec status each time they run, so they follow the current
 * state rather than the state at build time.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.FileProcessHelpers;
using Assets.Scripts.Helpers.UpdateHelpers;
using Assets.Scripts.Models.MenuBar;
using UnityEngine;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Holds no fields. A result depends only on the argument and on the singletons read while the
    /// call runs or later, when the stored delegates run.
    /// </summary>
    public static class MenuBarContexts
    {
        /// <summary>
        /// Every handled context yields exactly three panels. The first panel changes with the
        /// context, and the Settings panel and the NAS statistics and codec panel that follow it
        /// are identical in every case. For example, Folder yields a FileOperation panel of twelve
        /// items, then Settings with four and the codec panel with four. A context kind with no
        /// case below returns null, so callers must check the result before iterating it.
        /// </summary>
        public static MenuBarPanel[] Get(MenuBarContextHoldersEnum type)
        {
            switch (type)
            {
                // None and Playlist fall through to the same three panels. Their first panel,
                // CrossBar.Actions, holds only AddToShortcuts and, unlike the file-operation
                // panels, leaves IsContextualPanel unset.
                case MenuBarContextHoldersEnum.None:
                case MenuBarContextHoldersEnum.Playlist:

                    // Each panel that Get builds sets HasFocusOnStart to false, so no panel in any
                    // context asks for focus when it opens.
                    return new[]
                    {
                        new MenuBarPanel
                        {
                            Title = "CrossBar.Actions",
                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.AddToShortcuts)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.Settings",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.ChangeLanguage),
                                GetItem(MenuBarItemsEnum.UpdateZmc),

                                GetItem(MenuBarItemsEnum.CurrentTasks),

                                GetItem(MenuBarItemsEnum.ChooseUpdateSource)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.RenvetecNas",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.NASStats),
                                GetItem(MenuBarItemsEnum.CodecFLAC),
                                GetItem(MenuBarItemsEnum.CodecMP3),
                                GetItem(MenuBarItemsEnum.CodecALAC)
                            }
                        }
                    };

                // This is the context for a track shown inside a playlist. The first panel holds
                // the remove item and the four move items, which all share one visibility
                // predicate. Like the Actions panel, it does not set IsContextualPanel.
                case MenuBarContextHoldersEnum.PlaylistMusicTrack:

                    return new[]
                    {
                        new MenuBarPanel
                        {
                            Title = "CrossBar.Playlist",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.RemoveMusicItem),
                                GetItem(MenuBarItemsEnum.MoveMusicItemUp),
                                GetItem(MenuBarItemsEnum.MoveMusicItemDown),
                                GetItem(MenuBarItemsEnum.MoveMusicItemTop),
                                GetItem(MenuBarItemsEnum.MoveMusicItemBottom),


                            }
                        },


                        new MenuBarPanel
                        {
                            Title = "CrossBar.Settings",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.ChangeLanguage),
                                GetItem(MenuBarItemsEnum.UpdateZmc),

                                GetItem(MenuBarItemsEnum.CurrentTasks),

                                GetItem(MenuBarItemsEnum.ChooseUpdateSource)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.RenvetecNas",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.NASStats),
                                GetItem(MenuBarItemsEnum.CodecFLAC),
                                GetItem(MenuBarItemsEnum.CodecMP3),
                                GetItem(MenuBarItemsEnum.CodecALAC)
                            }
                        }
                    };
                // This is the back-button context. It offers only operations that take no single
                // target item: select all, unselect all, paste, new folder and add to shortcuts.
                // The per-item select, copy, cut, rename and delete entries are absent here.
                case MenuBarContextHoldersEnum.ExplorerBackButton:

                    return new[]
                    {
                        new MenuBarPanel
                        {
                            // IsContextualPanel is set on each FileOperation panel that Get builds
                            // and on no other panel, so it separates the item-specific first
                            // panels from the shared Settings and codec panels.
                            Title = "CrossBar.FileOperation",

                            HasFocusOnStart = false,

                            IsContextualPanel = true,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.SelectAll),
                                GetItem(MenuBarItemsEnum.UnSelectAll),
                                GetItem(MenuBarItemsEnum.PasteFile),
                                GetItem(MenuBarItemsEnum.CreateNewFolder),
                                GetItem(MenuBarItemsEnum.AddToShortcuts)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.Settings",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.ChangeLanguage),
                                GetItem(MenuBarItemsEnum.UpdateZmc),

                                GetItem(MenuBarItemsEnum.CurrentTasks),

                                GetItem(MenuBarItemsEnum.ChooseUpdateSource)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.RenvetecNas",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.NASStats),
                                GetItem(MenuBarItemsEnum.CodecFLAC),
                                GetItem(MenuBarItemsEnum.CodecMP3),
                                GetItem(MenuBarItemsEnum.CodecALAC)
                            }
                        }
                    };

                // Folders get the fullest list, twelve items. Compared with MusicTrack, Folder
                // adds PlayAllMusic and RenameFile and omits AddToPlaylist.
                case MenuBarContextHoldersEnum.Folder:
                    return new[]
                    {
                        new MenuBarPanel
                        {
                            Title = "CrossBar.FileOperation",

                            HasFocusOnStart = false,

                            IsContextualPanel = true,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.PlayAllMusic),
                                GetItem(MenuBarItemsEnum.SelectFile),
                                GetItem(MenuBarItemsEnum.UnSelectFile),
                                GetItem(MenuBarItemsEnum.SelectAll),
                                GetItem(MenuBarItemsEnum.UnSelectAll),
                                GetItem(MenuBarItemsEnum.CopyFile),
                                GetItem(MenuBarItemsEnum.CutFile),
                                GetItem(MenuBarItemsEnum.PasteFile),
                                GetItem(MenuBarItemsEnum.RenameFile),
                                GetItem(MenuBarItemsEnum.DeleteFile),
                                GetItem(MenuBarItemsEnum.CreateNewFolder),
                                GetItem(MenuBarItemsEnum.AddToShortcuts)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.Settings",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.ChangeLanguage),
                                GetItem(MenuBarItemsEnum.UpdateZmc),

                                GetItem(MenuBarItemsEnum.CurrentTasks),

                                GetItem(MenuBarItemsEnum.ChooseUpdateSource)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.RenvetecNas",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.NASStats),
                                GetItem(MenuBarItemsEnum.CodecFLAC),
                                GetItem(MenuBarItemsEnum.CodecMP3),
                                GetItem(MenuBarItemsEnum.CodecALAC)
                            }
                        }
                    };

                // Track entries swap PlayAllMusic for AddToPlaylist and have no RenameFile, which
                // leaves eleven items. Copy, cut and delete follow the same selection-based
                // visibility rules as in Folder.
                case MenuBarContextHoldersEnum.MusicTrack:

                    return new[]
                    {
                        new MenuBarPanel
                        {
                            Title = "CrossBar.FileOperation",

                            HasFocusOnStart = false,

                            IsContextualPanel = true,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.AddToPlaylist),
                                GetItem(MenuBarItemsEnum.SelectFile),
                                GetItem(MenuBarItemsEnum.UnSelectFile),
                                GetItem(MenuBarItemsEnum.SelectAll),
                                GetItem(MenuBarItemsEnum.UnSelectAll),
                                GetItem(MenuBarItemsEnum.CopyFile),
                                GetItem(MenuBarItemsEnum.CutFile),
                                GetItem(MenuBarItemsEnum.PasteFile),
                                GetItem(MenuBarItemsEnum.DeleteFile),
                                GetItem(MenuBarItemsEnum.CreateNewFolder),
                                GetItem(MenuBarItemsEnum.AddToShortcuts)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.Settings",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.ChangeLanguage),
                                GetItem(MenuBarItemsEnum.UpdateZmc),

                                GetItem(MenuBarItemsEnum.CurrentTasks),

                                GetItem(MenuBarItemsEnum.ChooseUpdateSource)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.RenvetecNas",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.NASStats),
                                GetItem(MenuBarItemsEnum.CodecFLAC),
                                GetItem(MenuBarItemsEnum.CodecMP3),
                                GetItem(MenuBarItemsEnum.CodecALAC)
                            }
                        }
                    };

                // Playlist entries in the explorer get rename and delete items, whose predicates
                // check the playlist kind, plus AddToShortcuts. No file-selection items are
                // offered.
                case MenuBarContextHoldersEnum.RenvetecPlaylist:

                    return new[]
                    {
                        new MenuBarPanel
                        {
                            Title = "CrossBar.FileOperation",

                            HasFocusOnStart = false,

                            IsContextualPanel = true,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.RenamePlaylist),
                                GetItem(MenuBarItemsEnum.DeletePlaylist),
                                GetItem(MenuBarItemsEnum.AddToShortcuts)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.Settings",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.ChangeLanguage),
                                GetItem(MenuBarItemsEnum.UpdateZmc),

                                GetItem(MenuBarItemsEnum.CurrentTasks),

                                GetItem(MenuBarItemsEnum.ChooseUpdateSource)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.RenvetecNas",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.NASStats),
                                GetItem(MenuBarItemsEnum.CodecFLAC),
                                GetItem(MenuBarItemsEnum.CodecMP3),
                                GetItem(MenuBarItemsEnum.CodecALAC)
                            }
                        }
                    };

                // PlayAllMusic appears here as well, but its predicate treats the Shortcut context
                // specially and shows it only when the shortcut's target is a local or network
                // folder.
                case MenuBarContextHoldersEnum.Shortcut:

                    return new[]
                    {
                        new MenuBarPanel
                        {
                            Title = "CrossBar.FileOperation",

                            HasFocusOnStart = false,

                            IsContextualPanel = true,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.RemoveFromShortcuts),
                                GetItem(MenuBarItemsEnum.RemoveAllShortcuts),
                                GetItem(MenuBarItemsEnum.PlayAllMusic)
                            }
                        },
                        new MenuBarPanel
                        {
                            Title = "CrossBar.Settings",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.ChangeLanguage),
                                GetItem(MenuBarItemsEnum.UpdateZmc),

                                GetItem(MenuBarItemsEnum.CurrentTasks),

                                GetItem(MenuBarItemsEnum.ChooseUpdateSource)
                            }
                        },
                        new MenuBarPanel()
                        {
                            Title = "CrossBar.RenvetecNas",

                            HasFocusOnStart = false,

                            Items = new[]
                            {
                                GetItem(MenuBarItemsEnum.NASStats),
                                GetItem(MenuBarItemsEnum.CodecFLAC),
                                GetItem(MenuBarItemsEnum.CodecMP3),
                                GetItem(MenuBarItemsEnum.CodecALAC)
                            }
                        }
                    };
            }

            // This line is reached for any MenuBarContextHoldersEnum value that has no case above.
            return null;
        }


        /// <summary>
        /// Builds one panel for a MenuBarPanelEnum value. Unlike the panels from Get, these panels
        /// leave HasFocusOnStart and IsContextualPanel at their defaults. SortButtons and SortMedia
        /// produce identical panels, and values with no case return null.
        /// </summary>
        private static MenuBarPanel GetMenuBarPanelContext(MenuBarPanelEnum panel)
        {
            switch (panel)
            {
                case MenuBarPanelEnum.Settings:

                    return new MenuBarPanel
                    {
                        Title = "CrossBar.Settings",

                        Items = new[]
                        {
                            GetItem(MenuBarItemsEnum.Search),
                            GetItem(MenuBarItemsEnum.CurrentTasks)
                        }
                    };

                case MenuBarPanelEnum.SortButtons:

                    return new MenuBarPanel
                    {
                        Title = "CrossBar.Sorts",

                        Items = new[]
                        {
                            GetItem(MenuBarItemsEnum.Sort)
                        }
                    };

                case MenuBarPanelEnum.SortMedia:

                    return new MenuBarPanel
                    {
                        Title = "CrossBar.Sorts",

                        Items = new[]
                        {
                            GetItem(MenuBarItemsEnum.Sort)
                        }
                    };

                // The Disconnect item placed here quits the application through Application.Quit
                // rather than calling into the controller.
                case MenuBarPanelEnum.Connection:

                    return new MenuBarPanel
                    {
                        Title = "CrossBar.Connections",

                        Items = new[]
                        {
                            GetItem(MenuBarItemsEnum.Disconnect),
                            GetItem(MenuBarItemsEnum.About)
                        }
                    };
            }

            return null;
        }

        /// <summary>
        /// Returns a new MenuBarItem for the given kind, or null for a kind with no case. Button
        /// items set OnClick, while Toggle items set OnToggleValueChange and IsOn instead. Items
        /// that assign no IsVisible keep the property's default. Because the handlers come from
        /// RootController.Instance.MenuBar and are bound while this method runs, a null
        /// RootController.Instance or MenuBar at that moment fails the call for those kinds.
        /// </summary>
        public static MenuBarItem GetItem(MenuBarItemsEnum type)
        {
            switch (type)
            {
                // This item uses the Tasks item type rather than Button, sets no LogoResources and
                // is always visible. Its click handler is bound to the MenuBar that exists at
                // build time.
                case MenuBarItemsEnum.CurrentTasks:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Tasks,

                        Label = "CrossBar.NoTasks",

                        OnClick = RootController.Instance.MenuBar.ShowCurrentTasks,

                        IsVisible = () => true
                    };

                // Application.Quit is a static Unity method, so this item needs no controller
                // instance to be built. Unity ignores the call when running inside the editor.
                case MenuBarItemsEnum.Disconnect:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "CrossBar.Disconnect",

                        OnClick = Application.Quit,

                        IsVisible = () => true
                    };

                // The About item sets no IsVisible, so it keeps the default.
                case MenuBarItemsEnum.About:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.About",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-infos-96x96",

                        OnClick = RootController.Instance.MenuBar.ShowAbout
                    };

                // Visibility goes to the static AbstractUpdateHelper.IsUpdateAvailable, which runs
                // through the delegate each time visibility is evaluated. The item therefore
                // appears and disappears as that check changes, with no need to rebuild the menu.
                case MenuBarItemsEnum.UpdateZmc:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.UpdateZmc",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-download-96x96",

                        OnClick = RootController.Instance.MenuBar.UpdateZmc,

                        IsVisible = AbstractUpdateHelper.IsUpdateAvailable
                    };

                // No OnClick is assigned. The item carries only its ChooseUpdateSourceButton type,
                // an icon and an always-true visibility, so any behaviour comes from whatever
                // handles that item type.
                case MenuBarItemsEnum.ChooseUpdateSource:
                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.ChooseUpdateSourceButton,

                        Label = string.Empty,

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-download-beta-96x96",

                        IsVisible = () => true
                    };

                // The NAS statistics button is always visible and opens through the MenuBar bound
                // at build time.
                case MenuBarItemsEnum.NASStats:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "CrossBar.NasStats",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-statistiques-96x96",

                        OnClick = RootController.Instance.MenuBar.ShowNasStats,

                        IsVisible = () => true
                    };

                // The setter is bound to RootController.Instance at build time, while IsOn is a
                // lambda that reads CodecStatusFLAC again on every call. The displayed state
                // therefore follows the controller even if the status changes after the item is
                // built. Visibility is gated by IsRipAudioCodecHelperInitialized, also taken from
                // the instance present at build time.
                case MenuBarItemsEnum.CodecFLAC:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Toggle,

                        Label = "CrossBar.FLAC",
                        OnToggleValueChange = RootController.Instance.SetCodecFLAC,
                        IsOn = () => RootController.Instance.CodecStatusFLAC,

                        IsVisible = RootController.Instance.IsRipAudioCodecHelperInitialized
                    };

                // The ALAC toggle uses the same pattern as FLAC. The panels list the codecs as
                // FLAC, MP3, ALAC, because that order comes from Get and not from the order of
                // these cases.
                case MenuBarItemsEnum.CodecALAC:
                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Toggle,

                        Label = "CrossBar.ALAC",
                        OnToggleValueChange = RootController.Instance.SetCodecALAC,
                        IsOn = () => RootController.Instance.CodecStatusALAC,

                        IsVisible = RootController.Instance.IsRipAudioCodecHelperInitialized
                    };

                // The MP3 toggle uses the same pattern. The three codec toggles share one
                // visibility check, so they show or hide together.
                case MenuBarItemsEnum.CodecMP3:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Toggle,

                        Label = "CrossBar.MP3",
                        OnToggleValueChange = RootController.Instance.SetCodecMP3,
                        IsOn = () => RootController.Instance.CodecStatusMP3,

                        IsVisible = RootController.Instance.IsRipAudioCodecHelperInitialized
                    };

                // This item sets no IsVisible and reuses the single-item delete icon.
                case MenuBarItemsEnum.RemoveManualDevice:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.RemoveManualDevice",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-delete-96x96",

                        OnClick = RootController.Instance.MenuBar.DeleteManualDevice
                    };

                case MenuBarItemsEnum.PlayAllMusic:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.PlayAllMusic",

                        OnClick = RootController.Instance.MenuBar.PlayAllMusic,

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-play-96x96",

                        IsVisible = () =>
                        {
                            // Outside a Shortcut context the item is always visible. Inside one,
                            // the answer depends on what the shortcut points at.
                            if (RootController.Instance.MenuBar.ContextHolder.ContextHolderType ==
                                MenuBarContextHoldersEnum.Shortcut)
                            {
                                // A Shortcut context holder is expected to carry a ShortcutItem,
                                // and any other Source type makes this cast throw
                                // InvalidCastException.
                                var source = (MusicExplorerItem.ShortcutItem)RootController.Instance.MenuBar.ContextHolder.Source;

                                // A shortcut without a models container has no target to inspect,
                                // so the item is hidden.
                                if (source.ModelsContainer == null)
                                {
                                    return false;
                                }

                                // The models sit two levels deep. The shortcut's own container
                                // yields its ShortcutModel, and that model's container yields the
                                // target's BaseModel, so the Type read here belongs to the target
                                // and not to the shortcut.
                                var realItemType =
                                    source.ModelsContainer.GetCurrentModel<MusicExplorerItemModels.ShortcutModel>()
                                        .ModelsContainer.GetCurrentModel<MusicExplorerItemModels.BaseModel>().Type;

                                // Only LocalFolder and NetworkFolder targets show the item. A
                                // shortcut to a Track or a HardDisk, for example, falls through to
                                // false.
                                if (realItemType == Enum.ModelEnum.LocalFolder || realItemType == Enum.ModelEnum.NetworkFolder)
                                {
                                    return true;
                                }

                                return false;
                            }

                            return true;
                        }
                    };

                case MenuBarItemsEnum.AddToShortcuts:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.AddToShortcuts",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-favorite-add",

                        OnClick = RootController.Instance.MenuBar.AddToShortcuts,

                        IsVisible = () =>
                        {
                            // Any missing link in the singleton chain returns false instead of
                            // throwing. This matters because AddToShortcuts also appears in the
                            // None and Playlist contexts.
                            if (RootController.Instance == null || RootController.Instance.MenuBar == null ||
                                RootController.Instance.MenuBar.ContextHolder == null)
                            {
                                return false;
                            }

                            // Source must be an AbstractItem for this cast to succeed.
                            var source =
                                (MusicExplorerItem.AbstractItem)RootController.Instance.MenuBar.ContextHolder.Source;

                            if (source.ModelsContainer == null)
                                return false;

                            // The item is hidden when the container has no current model, for
                            // example before a model is set.
                            var currentModel =
                                source.ModelsContainer.GetCurrentModel<MusicExplorerItemModels.BaseModel>();

                            if (currentModel == null)
                                return false;

                            // These eight model types are the only ones that show the item. Any
                            // other type hides it, including a ModelEnum member added later and
                            // not listed here.
                            if (currentModel.Type == Enum.ModelEnum.HardDisk ||
                                currentModel.Type == Enum.ModelEnum.LocalFolder ||
                                currentModel.Type == Enum.ModelEnum.NetworkDevice ||
                                currentModel.Type == Enum.ModelEnum.NetworkFolder ||
                                currentModel.Type == Enum.ModelEnum.ShareFolder ||
                                currentModel.Type == Enum.ModelEnum.Track ||
                                currentModel.Type == Enum.ModelEnum.RenvetecPlayer ||
                                currentModel.Type == Enum.ModelEnum.RenvetecPlaylist)
                            {
                                return true;
                            }

                            return false;
                        }
                    };

                // This item shares its icon with RemoveAllShortcuts, and neither sets IsVisible.
                case MenuBarItemsEnum.RemoveFromShortcuts:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.RemoveFromShortcuts",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-favorite-delete",

                        OnClick = RootController.Instance.MenuBar.RemoveFromShortcuts
                    };

                case MenuBarItemsEnum.RemoveAllShortcuts:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.RemoveAllShortcuts",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-favorite-delete",

                        OnClick = RootController.Instance.MenuBar.RemoveAllShortcuts
                    };

                case MenuBarItemsEnum.SelectFile:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.SelectFile",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-select-96x96",

                        OnClick = RootController.Instance.MenuBar.SelectFile,

                        IsVisible = () =>
                        {
                            // Source is read without null checks, so ContextHolder, Source and its
                            // ModelsContainer must all be set whenever this predicate runs.
                            var source =
                              (MusicExplorerItem.AbstractItem)RootController.Instance.MenuBar
                                .ContextHolder.Source;

                            // The item shows only while the item's path is not selected.
                            // UnSelectFile tests the negation of the same call, so for any one
                            // item exactly one of the two entries is visible.
                            return !AbstractFileProcessHelper.Instance.IsSelected(source.ModelsContainer.GetPath());
                        }
                    };

                case MenuBarItemsEnum.UnSelectFile:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.UnSelectFile",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-unselect-96x96",

                        OnClick = RootController.Instance.MenuBar.UnSelectFile,

                        IsVisible = () =>
                        {
                            var source =
                              (MusicExplorerItem.AbstractItem)RootController.Instance.MenuBar
                                .ContextHolder.Source;

                            // This is the exact negation of the SelectFile test, using the same
                            // path lookup.
                            return AbstractFileProcessHelper.Instance.IsSelected(source.ModelsContainer.GetPath());
                        }
                    };

                // Unlike UnSelectAll, SelectAll has no predicate tied to the selection state.
                case MenuBarItemsEnum.SelectAll:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.SelectAll",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-select-all-96x96",

                        OnClick = RootController.Instance.MenuBar.SelectAll
                    };

                case MenuBarItemsEnum.UnSelectAll:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.UnSelectAll",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-unselect-all-96x96",

                        OnClick = RootController.Instance.MenuBar.UnSelectAll,

                        IsVisible = () =>
                        {
                            // The item shows only when at least one file is selected, because
                            // otherwise there is no selection to clear.
                            return AbstractFileProcessHelper.Instance.IsAnyFileSelected();
                        }
                    };

                case MenuBarItemsEnum.CopyFile:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.CopyFile",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-copy-96x96",

                        OnClick = RootController.Instance.MenuBar.CopyFiles,

                        IsVisible = () =>
                        {
                            // When nothing is selected, the item is always shown.
                            if (AbstractFileProcessHelper.Instance.IsAnyFileSelected() == false)
                            {
                                return true;
                            }

                            var source =
                              (MusicExplorerItem.AbstractItem)RootController.Instance.MenuBar
                                .ContextHolder.Source;

                            // When a selection exists, the item shows only if the context item is
                            // part of it. For example, with files A and B selected and the menu
                            // opened on C, IsAnyFileSelected is true and IsSelected(C) is false,
                            // so Copy is hidden. Opened on A instead, Copy is shown.
                            return AbstractFileProcessHelper.Instance.IsSelected(source.ModelsContainer.GetPath());
                        }
                    };

                case MenuBarItemsEnum.CutFile:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.CutFile",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-cut-96x96",

                        OnClick = RootController.Instance.MenuBar.CutFiles,

                        IsVisible = () =>
                        {
                            // Cut follows the same rule as CopyFile: it is hidden only when a
                            // selection exists that excludes the context item.
                            if (AbstractFileProcessHelper.Instance.IsAnyFileSelected() == false)
                            {
                                return true;
                            }

                            var source =
                              (MusicExplorerItem.AbstractItem)RootController.Instance.MenuBar
                                .ContextHolder.Source;

                            return AbstractFileProcessHelper.Instance.IsSelected(source.ModelsContainer.GetPath());
                        }
                    };

                case MenuBarItemsEnum.PasteFile:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.PasteFile",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-paste-96x96",

                        OnClick = RootController.Instance.MenuBar.PasteFile,

                        IsVisible = () =>
                        {
                            // Visibility depends only on IsAnyFileInBuffer, independent of the
                            // selection and of which item the menu was opened on.
                            return AbstractFileProcessHelper.Instance.IsAnyFileInBuffer();
                        }
                    };

                case MenuBarItemsEnum.RenameFile:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.RenameFile",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-rename-96x96",

                        OnClick = RootController.Instance.MenuBar.RenameFile,

                        IsVisible = () =>
                        {
                            // Rename shows only when the selection is empty. With any file
                            // selected it is hidden, even when the context item itself is one of
                            // the selected files.
                            return AbstractFileProcessHelper.Instance.IsAnyFileSelected() == false;
                        }
                    };

                case MenuBarItemsEnum.DeleteFile:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.DeleteFile",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-delete2-96x96",

                        OnClick = RootController.Instance.MenuBar.DeleteFiles,

                        IsVisible= () =>
                        {
                            // Delete follows the same visibility rule as CopyFile and CutFile: it
                            // is shown with no selection, or when the context item is selected.
                            if (AbstractFileProcessHelper.Instance.IsAnyFileSelected() == false)
                            {
                                return true;
                            }

                            var source =
                              (MusicExplorerItem.AbstractItem)RootController.Instance.MenuBar
                                .ContextHolder.Source;

                            return AbstractFileProcessHelper.Instance.IsSelected(source.ModelsContainer.GetPath());
                        }
                    };

                case MenuBarItemsEnum.RenamePlaylist:

                    // This item reuses the RenameFile label key and icon, but its click goes to
                    // RenamePlaylist.
                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.RenameFile",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-rename-96x96",

                        OnClick = RootController.Instance.MenuBar.RenamePlaylist,

                        IsVisible = () =>
                        {
                            // This predicate null-checks Source and uses type tests instead of a
                            // direct cast, so an unexpected Source type yields false rather than
                            // an exception. ContextHolder itself must still be set.
                            var currentItem = RootController.Instance.MenuBar.ContextHolder.Source;

                            if (currentItem == null)
                            {
                                return false;
                            }

                            // Plain playlists are always renamable. Renvetec playlists are
                            // renamable only when their type is Normal.
                            if (currentItem is MusicExplorerItem.PlaylistItem)
                            {
                                return true;
                            }

                            if (currentItem is MusicExplorerItem.RenvetecPlaylistItem)
                            {
                                var playlistItem = (MusicExplorerItem.RenvetecPlaylistItem) currentItem;

                                // GetCurrentModel<RenvetecPlaylistModel>() is dereferenced
                                // directly, so this item's current model must be of that type.
                                return playlistItem.ModelsContainer
                                           .GetCurrentModel<MusicExplorerItemModels.RenvetecPlaylistModel>()
                                           .PlaylistType == Enum.PlaylistTypeEnum.Normal;
                            }

                            return false;
                        }
                    };

                // This item reuses the DeleteFile label and icon. Its predicate matches
                // RenamePlaylist exactly: plain playlist items always show it, and the other
                // playlist item type shows it only when PlaylistType is Normal.
                case MenuBarItemsEnum.DeletePlaylist:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.DeleteFile",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-delete2-96x96",

                        OnClick = RootController.Instance.MenuBar.DeletePlaylist,

                        IsVisible = () =>
                         {
                             // The checks run in the same order as in RenamePlaylist, so the two
                             // items are always visible or hidden together for the same Source.
                             var currentItem = RootController.Instance.MenuBar.ContextHolder.Source;

                             if (currentItem == null)
                             {
                                 return false;
                             }

                             if (currentItem is MusicExplorerItem.PlaylistItem)
                             {
                                 return true;
                             }

                             if (currentItem is MusicExplorerItem.RenvetecPlaylistItem)
                             {
                                 var playlistItem = (MusicExplorerItem.RenvetecPlaylistItem)currentItem;

                                 return playlistItem.ModelsContainer
                                            .GetCurrentModel<MusicExplorerItemModels.RenvetecPlaylistModel>()
                                            .PlaylistType == Enum.PlaylistTypeEnum.Normal;
                             }

                             return false;
                         }
                    };

                // Get offers this item only in the MusicTrack context, and it sets no IsVisible.
                case MenuBarItemsEnum.AddToPlaylist:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.AddToPlaylist",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-playlist-add",

                        OnClick = RootController.Instance.MenuBar.AddToPlaylist
                    };

                // The new-folder item appears in the back-button, Folder and MusicTrack contexts
                // and sets no IsVisible.
                case MenuBarItemsEnum.CreateNewFolder:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "ContextMenu.CreateNewFolder",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-copy-96x96",

                        OnClick = RootController.Instance.MenuBar.CreateNewFolder
                    };

                // ChangeLanguage is part of every Settings panel that Get builds, together with
                // UpdateZmc, CurrentTasks and ChooseUpdateSource.
                case MenuBarItemsEnum.ChangeLanguage:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "CrossBar.ChangeLanguage",

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-language-96x96",

                        OnClick = RootController.Instance.MenuBar.ChangeLanguage
                    };

                // IsCurrentPlaylistEditable is bound to RenvetecMusicViewComponent.Instance at
                // build time, so that instance must exist whenever a PlaylistMusicTrack menu is
                // built. The same applies to the other move items and to RemoveMusicItem.
                case MenuBarItemsEnum.MoveMusicItemUp:

                    // OnClick and IsVisible come from two different singletons, the controller's
                    // MenuBar and the music view component, so both must be set before this item
                    // is built.
                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "PlaylistOperation.MoveMusicItemUp",
                        OnClick = RootController.Instance.MenuBar.MoveMusicItemUp,

                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-deplacer-haut",
                        IsVisible = Components.RenvetecMusicViewComponent.Instance.IsCurrentPlaylistEditable

                    };

                // The move-down item uses the same editability predicate as move-up. Only the
                // handler and the icon differ.
                case MenuBarItemsEnum.MoveMusicItemDown:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "PlaylistOperation.MoveMusicItemDown",
                        OnClick = RootController.Instance.MenuBar.MoveMusicItemDown,
                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-deplacer-bas",
                        IsVisible = Components.RenvetecMusicViewComponent.Instance.IsCurrentPlaylistEditable

                    };

                // Top and Bottom also use the same editability predicate, so a playlist that is
                // not editable hides all of these items at once.
                case MenuBarItemsEnum.MoveMusicItemTop:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "PlaylistOperation.MoveMusicItemTop",
                        OnClick = RootController.Instance.MenuBar.MoveMusicItemTop,
                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-deplacer-haut2",
                        IsVisible = Components.RenvetecMusicViewComponent.Instance.IsCurrentPlaylistEditable

                    };

                case MenuBarItemsEnum.MoveMusicItemBottom:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "PlaylistOperation.MoveMusicItemBottom",
                        OnClick = RootController.Instance.MenuBar.MoveMusicItemBottom,
                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-deplacer-bas2",
                        IsVisible = Components.RenvetecMusicViewComponent.Instance.IsCurrentPlaylistEditable

                    };
                // All five playlist-editing items share this one predicate, so they appear or hide
                // together for a given playlist.
                case MenuBarItemsEnum.RemoveMusicItem:

                    return new MenuBarItem
                    {
                        ItemType = MenuBarItemTypes.Button,

                        Label = "PlaylistOperation.RemoveMusicItem",
                        LogoResources = "ContextualViews/sprites/icons/96x96/icones-barre-haut-delete-96x96",
                      OnClick = RootController.Instance.MenuBar.RemoveMusicItem,
                        IsVisible = Components.RenvetecMusicViewComponent.Instance.IsCurrentPlaylistEditable

                    };
            }

            // This line is reached for any MenuBarItemsEnum value with no case above. Every item
            // kind that Get requests has a case, so the arrays Get builds never hold a null from
            // here.
            return null;
        }
    }
}
