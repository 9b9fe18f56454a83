/*
 * Runs the music application's screens as one Unity controller. Start registers the component as
 * the static instance and opens the player authentication view; StartRenvetecMusic then builds the
 * music browser view and the sprite cache. Every popup follows the same path: a coroutine loads a
 * prefab from an asset bundle onto a canvas, stops if the load returned null, then wires answer
 * callbacks. Those callbacks run file or playlist operations through helper singletons, turn each
 * error code into a localized status message and usually refresh the music view. State shared
 * across calls is the view reference, the sprite cache, the disconnect popup and the current
 * playlist popup.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Components.About;
using Assets.Scripts.Components.Elements;
using Assets.Scripts.Components.FolderMobile;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.RenvetecExplorer;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.FileProcessHelpers;
using Assets.Scripts.Helpers.ImageHelpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using Assets.Scripts.Models.Popups;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Instance is null until Unity has called Start on this component, so callers that go through
    /// Instance must not run before that.
    /// </summary>
    public class RenvetecMusicController : AbstractApplicationController
    {
        /// <summary>
        /// Parent object for the music view built in StartRenvetecMusic; popups go on Canvas or on
        /// the current application's canvas instead.
        /// </summary>
        public GameObject CanvasForGridElements;
        /// <summary>
        /// Set in Start and not cleared anywhere in this class.
        /// </summary>
        private static RenvetecMusicController _instance;

        /// <summary>
        /// Null while the view is loading, when its prefab failed to load, and after
        /// DestroyRenvetecMusic.
        /// </summary>
        public RenvetecMusicViewComponent RenvetecMusicRef;

        /// <summary>
        /// Created only at the end of a successful StartRenvetecMusic; GetSpriteFromFile
        /// dereferences it, so sprites cannot be requested before the view exists.
        /// </summary>
        private CleverSpriteBufferHelper _cleverBuffer;

        /// <summary>
        /// Holds the player-timeout popup so PlayerReconnected can destroy it; only the most recent
        /// popup is held.
        /// </summary>
        private SimpleFlexibleQuestionPopupComponent _disconnectPopup;

        /// <summary>
        /// Replaced by a new ActionPopup on every ShowAddToPlaylist or ShowPlaylists call; the
        /// callbacks in AskNewPlaylistName close whichever popup is current when they run.
        /// </summary>
        public ActionPopup listePlaylistPopup;

        #region public methods

        /// <summary>
        /// Unity creates MonoBehaviours itself, so setup is done in Start rather than here.
        /// </summary>
        public RenvetecMusicController()
        {
            
        }
        

        /// <summary>
        /// Status messages go to the root controller's canvas, not to this controller's own Canvas.
        /// </summary>
        public override GameObject CanvasDisplayMessage
        {
            get { return RootController.Instance.Canvas.gameObject; }
        }

        /// <summary>
        /// _instance is set before the auth coroutine starts, so code reached from it can use
        /// Instance. OnExit is the action the quit confirmation runs.
        /// </summary>
        void Start()
        {
            _instance = this;
            OnExit = QuitApp;

            StartCoroutine(StartAuth());
        }

        public static RenvetecMusicController Instance
        {
            get { return _instance;}
        }

        /// <summary>
        /// Resets the licence flag, the initialisation flag and the selected player before showing
        /// the auth view, so a restart after a timeout begins from an unauthenticated state.
        /// </summary>
        public IEnumerator StartAuth()
        {
            RenvetecBusiness.Instance.IsLicenceValid = false;
            RenvetecBusiness.Instance.HasFinishedInitialisation = false;
            RenvetecHttpClient.selectedPlayer = null;

            MusicRemoteAuthSequenceComponent auth = null;
            // The loader reports its result through the callback; a null result means the prefab
            // did not load. Every popup method below uses the same pattern.
            yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<MusicRemoteAuthSequenceComponent>(
                    "ContextualViews/prefabs/auth/MusicRemoteAuthView",
                    Canvas,
                    result => auth = result
                    )
                );

            // The method ends here in both cases; once the view exists, nothing more is done with
            // it here.
            if (auth == null)
                yield break;
        }

        /// <summary>
        ///     Create Renvetec explorer view instense
        /// </summary>
        public IEnumerator StartRenvetecMusic()
        {
            // Cleared first so the null check below reflects this load only and not a view left
            // over from an earlier call.
            RenvetecMusicRef = null;
            yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<RenvetecMusicViewComponent>(
                "ContextualViews/prefabs/renvetecexplorer/RenvetecMusic",
                CanvasForGridElements,
                result => RenvetecMusicRef = result
                )
            );
            if (RenvetecMusicRef == null)
                yield break;

            // Unity draws later siblings on top, so the view goes behind every other child of the
            // grid canvas and popups stay above it.
            RenvetecMusicRef.transform.SetAsFirstSibling();

            // The view's raycaster follows the root controller's mouse flag, so pointer input
            // reaches the view only when the mouse is enabled.
            setCanvasRaycasterActive(RootController.Instance.IsMouseEnabled);

            // A new cache replaces any earlier one each time the view is rebuilt, so sprites
            // cached for a previous view are not reused.
            _cleverBuffer = new CleverSpriteBufferHelper(SpriteBufferRemoveStrategy.FIFO);
        }

        /// <summary>
        /// Removes the music view and then every child of the current application's canvas, popups
        /// included, such as the disconnect popup.
        /// </summary>
        public void DestroyRenvetecMusic()
        {
            if (RenvetecMusicRef != null && RenvetecMusicRef.gameObject != null)
            {
                Destroy(RenvetecMusicRef.gameObject);
                RenvetecMusicRef = null;
            }
            // Destroy takes effect at the end of the frame, so destroying children while iterating
            // the transform does not change this loop's contents.
            foreach (Transform canvas in RootController.Instance.CurrentApplication.Canvas.transform)
            {
                Destroy(canvas.gameObject);
            }
            
        }

        public void AskCredentials()
        {
            // The popup is built across frames, so this call returns before it appears.
            StartCoroutine(ShowAskCredentialsCoroutine());
        }

        /// <summary>
        /// Error messages are cleared only when the browsing helper is not yet set; the firmware
        /// check then runs before all pending errors are displayed.
        /// </summary>
        private IEnumerator ShowAskCredentialsCoroutine()
        {
            if (!AbstractMusicBrowsingHelper.Instance.IsSet)
            {
                BrowsingErrorMessage.ClearErrorMessages();
            }
            RootController.Instance.CheckFirmwareVersion();
            BrowsingErrorMessage.DisplayAllErrorMessages();

            PopupFolderAdvancedSmbNfsComponent popupCredential = null;
            yield return
                StartCoroutine(
                    Prefabs.Instance.InstanciateAssetBundleView<PopupFolderAdvancedSmbNfsComponent>(
                        "ContextualViews/prefabs/settings/FolderSelect/PopupAdvancedSmbNfs",
                        RootController.Instance.CurrentApplication.Canvas,
                        result => popupCredential = result
                        )
                    );
            if (popupCredential == null)
                yield break;

            // The popup opens prefilled with the credentials the browsing helper currently holds.
            popupCredential.InitTextField(AbstractMusicBrowsingHelper.Instance.User,
                AbstractMusicBrowsingHelper.Instance.Password);

            popupCredential.OnConfirm.AddListener(
                () =>
                    {
                        // Whatever the popup returns as its password result is stored as
                        // CryptedPassword, with no further processing here.
                        Credential credentialsToSet = new Credential();
                        credentialsToSet.User = popupCredential.UserResult;
                        credentialsToSet.CryptedPassword = popupCredential.PasswordResult;

                        StartCoroutine(AbstractMusicBrowsingHelper.Instance.SetLastCredentials(credentialsToSet,
                            (result) =>
                                {
                                    // A null result is treated like an error code. Either way only
                                    // a log entry is written, and the user sees no message.
                                    if (result == null || result.ErrorCode != ErrorCode.None)
                                    {
                                        Debug.LogError("Error during the saving of credential");
                                    }

                                    // Runs after both success and failure, so the last selected
                                    // item is reloaded with whatever credentials were actually
                                    // saved.
                                    RenvetecMusicViewComponent.Instance.RefreshLastSelected();
                                }));
                      
                    });
        }

        public void PlayerDisconnected()
        {
            // Called when the player stops answering; the popup it shows stays up until
            // PlayerReconnected or the user's answer removes it.
            StartCoroutine(PlayerDisconnectedCoroutine());
        }

        public void PlayerReconnected()
        {
            // Nothing is done when no disconnect popup is showing; the field is cleared so a later
            // call does not destroy it twice.
            if (_disconnectPopup != null && _disconnectPopup.gameObject != null)
            {
                Destroy(_disconnectPopup.gameObject);
                _disconnectPopup = null;
            }
        }

        private IEnumerator PlayerDisconnectedCoroutine()
        {
            // The loaded popup is written straight into the field, so PlayerReconnected can remove
            // it even while this coroutine still waits.
            yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                RootController.Instance.CurrentApplication.Canvas,
                result => _disconnectPopup = result
                )
                );

            if (_disconnectPopup == null)
                yield break;

            // A single default answer: picking it tears down the music view and every canvas
            // child, then restarts authentication, which resets the licence and player state.
            _disconnectPopup.Init(new SimpleFlexibleAnswerModel[]
            {
                new SimpleFlexibleAnswerModel()
                {
                    AnswerValue = "Music.SearchPlayer",
                    DefaultSelected = true,
                    DestroyOnSelect = true,
                    OnSelected = () =>
                    {
                        DestroyRenvetecMusic();
                        StartCoroutine(StartAuth());
                    }
                }
            }, "Messages.PlayerTimedOutTitle", "Messages.PlayerTimedOutMessage");


            // Keeps the coroutine alive until the popup closes.
            yield return StartCoroutine(_disconnectPopup.WaitForClose());
        }

        public void AskDeleteFileConfirmation(string[] files)
        {
            // The file paths are passed unchanged to DeleteFiles if the user confirms.
            StartCoroutine(AskDeleteFileConfirmationCoroutine(files));
        }

        private IEnumerator AskDeleteFileConfirmationCoroutine(string[] files)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                    Canvas,
                    result => confirmPop = result
                ));
            if (confirmPop == null)
                yield break;

            // OK starts the deletion; Cancel is preselected, so the default action deletes
            // nothing. DestroyThis is passed as the close callback for both answers.
            confirmPop.Init(new[]
            {
                new SimpleFlexibleAnswerModel()
                {
                    OnSelected = () => StartCoroutine(DeleteFiles(files)),
                    AnswerValue = "FileOperation.DeleteConfirmPopUpButtonOK",
                },
                new SimpleFlexibleAnswerModel()
                {
                    DefaultSelected = true,
                    AnswerValue = "Button.Cancel"
                }
            }, "FileOperation.DeleteConfirmPopUpTitle", "FileOperation.DeleteConfirmPopUpMessage",
                confirmPop.DestroyThis);
        }

        private IEnumerator DeleteFiles(string[] files)
        {
            // Starts with a non-null result so the switch below always has an object to read, even
            // if the helper never calls back.
            DeleteFilesResult deleteFilesResult = new DeleteFilesResult();
            yield return
                StartCoroutine(
                    AbstractFileProcessHelper.Instance.DeleteFiles(files, k => deleteFilesResult = k
                ));
            // Only a bad API key gets its own message; every other non-None code shows the generic
            // failure text for 3 seconds.
            switch (deleteFilesResult.ErrorCode)
            {
                case ErrorCode.None:
                    break;
                case ErrorCode.BadApiKey:
                    RootController.Instance.DisplayMessage("ErrorCode.BadApiKey", 3, StatusMessageType.Error);
                    break;
                default:
                    RootController.Instance.DisplayMessage("FileOperation.Failed", 3, StatusMessageType.Error);
                    break;
            }

            // The view refreshes after failures too, so it shows whatever the helper actually
            // removed.
            RenvetecMusicViewComponent.Instance.Refresh();
        }

        public void AskDeletePlaylistConfirmation(string name)
        {
            // Same confirmation flow as file deletion, but for one playlist named by name.
            StartCoroutine(AskDeletePlaylistConfirmationCoroutine(name));
        }

        private IEnumerator AskDeletePlaylistConfirmationCoroutine(string name)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                    Canvas,
                    result => confirmPop = result
                ));
            if (confirmPop == null)
                yield break;

            confirmPop.Init(new[]
            {
                new SimpleFlexibleAnswerModel()
                {
                    // The name captured here is the one passed to AskDeletePlaylistConfirmation;
                    // Cancel is again the preselected answer.
                    OnSelected = () => StartCoroutine(DeletePlaylist(name)),
                    AnswerValue = "FileOperation.DeleteConfirmPopUpButtonOK",
                },
                new SimpleFlexibleAnswerModel()
                {
                    DefaultSelected = true,
                    AnswerValue = "Button.Cancel"
                }
            }, "FileOperation.DeleteConfirmPopUpTitle", "FileOperation.DeleteConfirmPopUpMessage",
                confirmPop.DestroyThis);
        }

        private IEnumerator DeletePlaylist(string name)
        {
            // Starts with a non-null result so the switch can read ErrorCode even if the callback
            // never fires.
            DeletePlaylistResult deletePlaylistResult = new DeletePlaylistResult();
            yield return
                StartCoroutine(
                    AbstractMusicBusinessHelper.Instance.DeletePlaylist(name, k => deletePlaylistResult = k
                ));
            switch (deletePlaylistResult.ErrorCode)
            {
                case ErrorCode.None:
                    break;
                case ErrorCode.BadApiKey:
                    RootController.Instance.DisplayMessage("ErrorCode.BadApiKey", 3, StatusMessageType.Error);
                    break;
                default:
                    RootController.Instance.DisplayMessage("FileOperation.Failed", 3, StatusMessageType.Error);
                    break;
            }

            // Refreshes whether or not the deletion succeeded.
            RenvetecMusicViewComponent.Instance.Refresh();
        }

        public void AskToQuitAndCancelRunningFileTask()
        {
            // Asks before leaving while a file task is running.
            StartCoroutine(AskToQuitAndCancelRunningFileTaskCoroutine());
        }

        private IEnumerator AskToQuitAndCancelRunningFileTaskCoroutine()
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                    Canvas,
                    result => confirmPop = result
                ));
            if (confirmPop == null)
                yield break;

            confirmPop.Init(new[]
            {
                new SimpleFlexibleAnswerModel()
                {
                    // OnExit is QuitApp once Start has run; the null check keeps this answer
                    // harmless if nothing is assigned. "No" is the preselected answer.
                    OnSelected = () => { if (OnExit != null) OnExit(); },
                    AnswerValue = "FileOperation.QuitAndCancelTaskConfirmPopUpButtonOK",
                },
                new SimpleFlexibleAnswerModel()
                {
                    DefaultSelected = true,
                    AnswerValue = "Button.No"
                }
            }, "FileOperation.QuitAndCancelTaskConfirmPopUpTitle", "FileOperation.QuitAndCancelTaskConfirmPopUpMessage",
                confirmPop.DestroyThis);
        }

        public void AlertWhenExtensionChange(string currentPath, string newName)
        {
            // Shown when a rename would change a file's extension; the rename runs only if the
            // user confirms.
            StartCoroutine(AlertWhenExtensionChangeCoroutine(currentPath, newName));
        }

        public void SwitchPlayer()
        {
            // Opens the auth view again without resetting the licence, initialisation or
            // selected-player state the way StartAuth does.
            StartCoroutine(SwitchPlayerCoroutine());
        }

        private IEnumerator SwitchPlayerCoroutine()
        {
            MusicRemoteAuthSequenceComponent auth = null;
            yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<MusicRemoteAuthSequenceComponent>(
                    "ContextualViews/prefabs/auth/MusicRemoteAuthView",
                    Canvas,
                    result => auth = result));
            if (auth == null)
                yield break;

            // StartAuth leaves DestroyOnCancel unset; here it is set on the new view.
            auth.DestroyOnCancel = true;
        }

        private IEnumerator AlertWhenExtensionChangeCoroutine(string currentPath, string newName)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                    Canvas,
                    result => confirmPop = result
                ));
            if (confirmPop == null)
                yield break;

            // OK renames to the new name exactly as typed, changed extension included; Cancel is
            // preselected and leaves the file alone.
            confirmPop.Init(new[]
            {
                new SimpleFlexibleAnswerModel()
                {
                    OnSelected = () => StartCoroutine(RenameFileCoroutine(currentPath, newName)),
                    AnswerValue = "FileOperation.ExtensionChangeAlertPopUpButtonOK",
                },
                new SimpleFlexibleAnswerModel()
                {
                    DefaultSelected = true,
                    AnswerValue = "Button.Cancel"
                }
            }, "FileOperation.ExtensionChangeAlertPopUpTitle", "FileOperation.ExtensionChangeAlertPopUpMessage",
                confirmPop.DestroyThis);
        }

        public void AlertWhenAnErrorOccured()
        {
            // Only tells the user an error occurred; it starts no operation.
            StartCoroutine(AlertWhenAnErrorOccuredCoroutine());
        }

        private IEnumerator AlertWhenAnErrorOccuredCoroutine()
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                    Canvas,
                    result => confirmPop = result
                ));
            if (confirmPop == null)
                yield break;

            // A single OK answer that only closes the popup through DestroyThis.
            confirmPop.Init(new[]
            {
                new SimpleFlexibleAnswerModel()
                {
                    DefaultSelected = true,
                    AnswerValue = "Button.Ok"
                }
            }, "FileOperation.ErrorOccuredAlertPopUpTitle", "FileOperation.ErrorOccuredAlertPopUpMessage",
                confirmPop.DestroyThis);
        }

        public void AlertWhenTooMuchFileToCopy()
        {
            // Only informs the user; no copy is started or cancelled from this popup.
            StartCoroutine(AlertWhenTooMuchFileToCopyCoroutine());
        }

        private IEnumerator AlertWhenTooMuchFileToCopyCoroutine()
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                    Canvas,
                    result => confirmPop = result
                ));
            if (confirmPop == null)
                yield break;

            // A single OK answer, closed through DestroyThis.
            confirmPop.Init(new[]
            {
                new SimpleFlexibleAnswerModel()
                {
                    DefaultSelected = true,
                    AnswerValue = "Button.Ok"
                }
            }, "FileOperation.TooMuchFileAlertPopUpTitle", "FileOperation.TooMuchFileAlertPopUpMessage",
                confirmPop.DestroyThis);
        }

        /// <summary>
        /// With extensionChangeForbidden the user edits only the base name and the old extension is
        /// added back; otherwise the full name is editable and an extension change asks for
        /// confirmation first.
        /// </summary>
        public void ShowRenameFilePopup(string path, bool extensionChangeForbidden)
        {
            StartCoroutine(ShowRenameFilePopupCoroutine(path, extensionChangeForbidden));
        }

        private IEnumerator ShowRenameFilePopupCoroutine(string path, bool extensionChangeForbidden)
        {
            SimpleNamer simpleNamerComponent = null;
            yield return
                StartCoroutine(
                    Prefabs.Instance.InstanciateAssetBundleView<SimpleNamer>(
                        "ContextualViews/prefabs/popupwindows/SimpleNamer",
                        Canvas,
                        result => simpleNamerComponent = result
                        )
                    );

            if (simpleNamerComponent == null)
                yield break;

            simpleNamerComponent.Title.text = LocalizationComponent.TranslateText("FileOperation.RenamePopUpTitle");
            simpleNamerComponent.PlaceHolder.text = LocalizationComponent.TranslateText("FileOperation.RenameFilePlaceHolder");

            

            // Example: path ".../song.mp3" with the input changed to "song.flac" gives ".mp3"
            // against ".flac", so the alert opens; "track.mp3" renames at once. Folders skip the
            // check entirely.
            if (!extensionChangeForbidden)
            {
                var currentfilename = PathHelper.GetFileName(path);
                simpleNamerComponent.Input.text = currentfilename;
                simpleNamerComponent.OnSubmit.AddListener(() =>
                {
                    // The extension is compared with the name captured when the popup opened, not
                    // with the path.
                    if (!isFolder(path) && !isExtensionEquals(currentfilename, simpleNamerComponent.Input.text))
                    {
                        AlertWhenExtensionChange(path, simpleNamerComponent.Input.text);
                    }
                    else
                    {
                        StartCoroutine(RenameFileCoroutine(path, simpleNamerComponent.Input.text));
                    }
                });
            }
            else
            {
                // Only the base name is shown for editing, as PathHelper returns it.
                simpleNamerComponent.Input.text = PathHelper.GetFileNameWithoutExtension(path);
                simpleNamerComponent.OnSubmit.AddListener(() =>
                {
                        // Path.GetExtension keeps the leading dot: for ".../song.mp3" and the
                        // input "track", the new name is "track.mp3". An empty input gives ".mp3".
                        StartCoroutine(RenameFileCoroutine(path, simpleNamerComponent.Input.text + Path.GetExtension(path)));
                 
                });
            }
        }

        private IEnumerator RenameFileCoroutine(string oldPath, string newName)
        {
            // Starts with a non-null result so the switch can read ErrorCode if the helper never
            // calls back.
            RenameFileResult renameFileResult = new RenameFileResult();
            yield return
                StartCoroutine(AbstractFileProcessHelper.Instance.RenameFile(oldPath, newName, k => renameFileResult = k
                ));
            switch (renameFileResult.ErrorCode)
            {
                case ErrorCode.None:
                    break;
                // An existing target name gets its own message; bad API keys and any other errors
                // are reported as in the delete methods.
                case ErrorCode.Exist:
                    RootController.Instance.DisplayMessage("FileOperation.FileAlreadyExists", 3, StatusMessageType.Error);
                    break;
                case ErrorCode.BadApiKey:
                    RootController.Instance.DisplayMessage("ErrorCode.BadApiKey", 3, StatusMessageType.Error);
                    break;
                default:
                    RootController.Instance.DisplayMessage("FileOperation.Failed", 3, StatusMessageType.Error);
                    break;
            }
            // Runs after every outcome, so the list matches the real state.
            RenvetecMusicViewComponent.Instance.Refresh();
        }

        public void ShowRenamePlaylistPopup(string name, bool extensionChangeForbidden)
        {
            // The flag is passed on, but the playlist popup edits the whole name in either case.
            StartCoroutine(ShowRenamePlaylistPopupCoroutine(name, extensionChangeForbidden));
        }

        private IEnumerator ShowRenamePlaylistPopupCoroutine(string name, bool extensionChangeForbidden)
        {
            SimpleNamer simpleNamerComponent = null;
            yield return
                StartCoroutine(
                    Prefabs.Instance.InstanciateAssetBundleView<SimpleNamer>(
                        "ContextualViews/prefabs/popupwindows/SimpleNamer",
                        Canvas,
                        result => simpleNamerComponent = result
                        )
                    );

            if (simpleNamerComponent == null)
                yield break;

            simpleNamerComponent.Title.text = LocalizationComponent.TranslateText("FileOperation.RenamePopUpTitle");
            simpleNamerComponent.PlaceHolder.text = LocalizationComponent.TranslateText("FileOperation.RenameFilePlaceHolder");
            // Prefilled with the current name, which is also the old name sent with the rename.
            simpleNamerComponent.Input.text = name;

            // The new name is read when the user submits, so later edits before submitting are
            // included.
            simpleNamerComponent.OnSubmit.AddListener(() =>
            {
                StartCoroutine(
                        RenamePlaylistCoroutine(name, simpleNamerComponent.Input.text));
            });
  
        }

        private IEnumerator RenamePlaylistCoroutine(string oldName, string newName)
        {
            // Starts with a non-null result so the switch always reads an object.
            RenamePlaylistResult renamePlaylistResult = new RenamePlaylistResult();
            yield return
                StartCoroutine(AbstractMusicBusinessHelper.Instance.RenamePlaylist(oldName, newName, k => renamePlaylistResult = k
                ));
            switch (renamePlaylistResult.ErrorCode)
            {
                case ErrorCode.None:
                    break;
                // A name clash with another playlist shows the same "already exists" text that
                // file renames use.
                case ErrorCode.Exist:
                    RootController.Instance.DisplayMessage("FileOperation.FileAlreadyExists", 3, StatusMessageType.Error);
                    break;
                case ErrorCode.BadApiKey:
                    RootController.Instance.DisplayMessage("ErrorCode.BadApiKey", 3, StatusMessageType.Error);
                    break;
                default:
                    RootController.Instance.DisplayMessage("FileOperation.Failed", 3, StatusMessageType.Error);
                    break;
            }
            // The music view refreshes after every outcome.
            RenvetecMusicViewComponent.Instance.Refresh();
        }



        /// <summary>
        /// Checks the local file system through System.IO; it returns false both for files and for
        /// paths that do not exist locally, so such paths go through the extension check.
        /// </summary>
        private  bool isFolder(string path) {
            return Directory.Exists(path);
        }

      

        /// <summary>
        /// A public IEnumerator, so the caller must start it as a coroutine; calling it directly
        /// does nothing.
        /// </summary>
        public IEnumerator ShowCreateFolderPopup(string parentFolderPath, string newFolderName)
        {
            SimpleNamer simpleNamerComponent = null;
            yield return
                StartCoroutine(
                    Prefabs.Instance.InstanciateAssetBundleView<SimpleNamer>(
                        "ContextualViews/prefabs/popupwindows/SimpleNamer",
                        Canvas,
                        result => simpleNamerComponent = result
                        )
                    );

            if (simpleNamerComponent == null)
                yield break;

             simpleNamerComponent.Title.text = LocalizationComponent.TranslateText("FileOperation.CreateNewFolderPopUpTitle");
             simpleNamerComponent.PlaceHolder.text = LocalizationComponent.TranslateText("FileOperation.NewFolderPlaceHolder");
             simpleNamerComponent.Input.text = newFolderName;

            simpleNamerComponent.OnSubmit.AddListener(() =>
            {
                // Plain string concatenation, so parentFolderPath must end with a separator:
                // "/music/" + "new" gives "/music/new", but "/music" + "new" gives "/musicnew".
                var newPath = parentFolderPath + simpleNamerComponent.Input.text;
                StartCoroutine(CreateFolderCoroutine(newPath));

            });
        }

        /// <summary>
        /// Also public, so a folder can be created without the popup.
        /// </summary>
        public IEnumerator CreateFolderCoroutine(string newFolderPath)
        {
            CreateFolderResult result = new CreateFolderResult();
            // The helper's enumerator is yielded directly rather than through StartCoroutine;
            // Unity runs it as a nested coroutine and resumes here when it ends.
            yield return
                AbstractFileProcessHelper.Instance.CreateNewFolder(newFolderPath, k => result = k);
            switch (result.ErrorCode)
            {
                case ErrorCode.None:
                    break;
                // An existing folder shows the directory-specific message instead of the file one.
                case ErrorCode.Exist:
                    RootController.Instance.DisplayMessage("FileOperation.DirectoryAlreadyExists", 3, StatusMessageType.Error);
                    break;
                case ErrorCode.BadApiKey:
                    RootController.Instance.DisplayMessage("ErrorCode.BadApiKey", 3, StatusMessageType.Error);
                    break;
                default:
                    RootController.Instance.DisplayMessage("FileOperation.Failed", 3, StatusMessageType.Error);
                    break;
            }
            // The refresh runs whatever the outcome.
            RenvetecMusicViewComponent.Instance.Refresh();
        }

        public void AskIfReplaceFile()
        {
            // Asked when pasted files clash with existing ones; both answers go on with the paste.
            StartCoroutine(AskIfReplaceFileCoroutine());
        }

        private IEnumerator AskIfReplaceFileCoroutine()
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                    Canvas,
                    result => confirmPop = result
                ));
            if (confirmPop == null)
                yield break;

            // Replace is the preselected answer and pastes with overwrite; Ignore pastes without
            // replacing. Either way the paste buffer is cleared afterwards.
            confirmPop.Init(new[]
            {
                new SimpleFlexibleAnswerModel()
                {
                    DefaultSelected = true,
                    OnSelected = () => StartCoroutine(PasteFiles(true)),
                    AnswerValue = "FileOperation.ConflictAskPopUpButtonOK",
                },
                new SimpleFlexibleAnswerModel()
                {
                    OnSelected = () => StartCoroutine(PasteFiles(false)),
                    AnswerValue = "FileOperation.ConflictAskPopUpButtonIgnore"
                }
            }, "FileOperation.ConflictAskPopUpTitle", "FileOperation.ConflictAskPopUpMessage",
                confirmPop.DestroyThis);
        }

        /// <summary>
        /// Public IEnumerator, so callers must start it themselves; the removal runs only if the
        /// user confirms.
        /// </summary>
        public IEnumerator AskIfDeleteAllShortcutCoroutine()
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup",
                    Canvas,
                    result => confirmPop = result
                ));
            if (confirmPop == null)
                yield break;

            confirmPop.Init(new[]
            {
                new SimpleFlexibleAnswerModel()
                {
                    // Ignore is preselected, so the default answer keeps the shortcuts.
                    OnSelected = () => StartCoroutine(RemoveAllShortcutsCoroutine()),
                    AnswerValue = "FileOperation.DeleteAllShortcutButtonOK",
                },
                new SimpleFlexibleAnswerModel()
                {
                    DefaultSelected = true,
                    AnswerValue = "FileOperation.DeleteAllShortcutButtonIgnore"
                }
            }, "FileOperation.DeleteAllShortcutPopUpTitle", "FileOperation.DeleteAllShortcutPopUpMessage",
                confirmPop.DestroyThis);
        }

        private IEnumerator RemoveAllShortcutsCoroutine()
        {
            // Starts as null here, so a missing callback counts as failure in the check below.
            RemoveAllShortcutsResult removeAllShortcutsResult = null;
            yield return
                StartCoroutine(AbstractMusicBusinessHelper.Instance.RemoveAllShortcuts(result => removeAllShortcutsResult = result));
            // The view refreshes only on success; on failure only the error message is shown.
            if (removeAllShortcutsResult != null && removeAllShortcutsResult.ErrorCode == ErrorCode.None)
            {
                //"Tous les raccourcis vers la playlist ont été supprimés."
                RootController.Instance.DisplayMessage("Messages.RemoveAllShortcut", 2, StatusMessageType.Info);
                RenvetecMusicViewComponent.Instance.Refresh();
            }
            else
            {
                //"Une erreur est survenue lors de la suppression des raccourcis."
                RootController.Instance.DisplayMessage("Messages.RemoveAllShortcutError", 2, StatusMessageType.Error);
            }
        }

        /// <summary>
        /// Pastes the helper's buffered files into the folder the view currently shows, moving them
        /// when the helper marks the buffer as cut.
        /// </summary>
        public IEnumerator PasteFiles(bool replaceFiles)
        {
            PasteFilesResult result = new PasteFilesResult();
            string destinationPath = RenvetecMusicViewComponent.Instance.CurrentFolderPath;
            var filesToPaste = AbstractFileProcessHelper.Instance.FilesPasteBuffer;

            // With no current folder or no buffer it stops here with no message and leaves the
            // buffer and selection untouched.
            if (string.IsNullOrEmpty(destinationPath) || filesToPaste == null)
            {
                result.ErrorCode = ErrorCode.Failed;
                yield break;
            }

            yield return
                StartCoroutine(AbstractFileProcessHelper.Instance.PasteFiles(filesToPaste, destinationPath,
                    AbstractFileProcessHelper.Instance.IsCutFiles, replaceFiles, k => result = k));
            // Only a bad API key has its own message; all other non-None codes show the generic
            // failure.
            switch (result.ErrorCode)
            {
                case ErrorCode.None:
                    break;
                case ErrorCode.BadApiKey:
                    RootController.Instance.DisplayMessage("ErrorCode.BadApiKey", 3, StatusMessageType.Error);
                    break;
                default:
                    RootController.Instance.DisplayMessage("FileOperation.Failed", 3, StatusMessageType.Error);
                    break;
            }
            // Selection and buffer are cleared after every paste, successful or not, so a failed
            // paste cannot be retried from the same buffer. Unlike the other operations, no
            // refresh is made here.
            AbstractFileProcessHelper.Instance.ClearFileSelectedList();
            AbstractFileProcessHelper.Instance.ClearFilesInBuffer();
        }

        public void ShowAbout()
        {
            // A null callback is passed, so no reference to the about view is kept.
            StartCoroutine(
                Prefabs.Instance.InstanciateAssetBundleView<AboutComponent>(
                    "ContextualViews/prefabs/about/AboutRenvetec",
                    Canvas,
                    null
                    )
                );
        }

        #region Playlists

        /// <summary>
        /// Builds a name-to-playlist list for the popup from the favorite and excluded system
        /// playlists, each offered only if the track is not already in it, plus every custom
        /// playlist.
        /// </summary>
        public void ShowAddToPlaylist(StoredPlaylistsResult result, MusicTrack musicTrack)
        {
            if (musicTrack == null || result == null)
                return;

            listePlaylistPopup = new ActionPopup();

            Dictionary<string, Playlist> comboPopupValues = new Dictionary<string, Playlist>();

            var favoriteSystemPlaylist =
                result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Favorite).FirstOrDefault();

            // Membership is checked by exact path match. Example: a track already in favorites but
            // not in excluded makes the popup list excluded plus the custom playlists.
            if (favoriteSystemPlaylist.Musics.Find(x => x.Path == musicTrack.Path) == null)
                comboPopupValues.Add(favoriteSystemPlaylist.Name, favoriteSystemPlaylist);

            var excludedSystemPlaylist =
                result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Excluded).FirstOrDefault();

            if (excludedSystemPlaylist.Musics.Find(x => x.Path == musicTrack.Path) == null)
                comboPopupValues.Add(excludedSystemPlaylist.Name, excludedSystemPlaylist);

            foreach (Playlist customPlaylist in result.CustomPlaylists)
            {
                // Every playlist is keyed by its name, its file name on the player, which the
                // player keeps unique; a custom playlist may show a system playlist's display name.
                comboPopupValues.Add(customPlaylist.Name, customPlaylist);
            }

            // Fill receives the playlists and the localized title key before the popup is shown.
            listePlaylistPopup.Fill(comboPopupValues, "Music.ChoosePlaylist");

            // The popup is shown and wired only when it is not enabled after Fill.
            if (listePlaylistPopup == null || !listePlaylistPopup.enabled)
            {
                // Any action elements are replaced by one "new playlist" button.
                listePlaylistPopup.ActionElements = new List<UiElement>();
                var newPlaylistElement = new UiElement
                {
                    Caption = "Music.NewPlaylist",
                    Type = UiElementTypes.Button,
                    OnClickAction = () =>
                    {
                        // The button passes a copy of the custom playlists, so the duplicate-name
                        // check in AskNewPlaylistName runs against this snapshot.
                        StartCoroutine(AskNewPlaylistName(new List<Playlist>(result.CustomPlaylists),musicTrack));
                    },
                    Icon = "Resources/contextualviews/sprites/icons/24x24/icones-barre-haut-add-24x24"
                };
                listePlaylistPopup.ActionElements.Add(newPlaylistElement);

                // The selection is reset before the handler below is attached, so any change event
                // this reset raises reaches no handler.
                listePlaylistPopup.SetSelectedKey(null, true);
                listePlaylistPopup.Show(null, true);

                // Favorite and excluded choices switch the track's state; any other playlist gets
                // the track appended and saved. The popup closes straight away, before those
                // coroutines finish.
                listePlaylistPopup.SelectedValueChanged += value =>
                {
                    Playlist selectedPlaylist = listePlaylistPopup.SelectedValue as Playlist;

                    SwitchFavoriteResult switchFavoriteResult = new SwitchFavoriteResult();
                    switch (selectedPlaylist.Type)
                    {
                        case PlaylistTypeEnum.Favorite:
                            StartCoroutine(AbstractMusicBusinessHelper.Instance.SwitchFavMode(MusicTrackFavoriteStateEnum.Favorite, musicTrack, k => switchFavoriteResult = k));
                            break;
                        case PlaylistTypeEnum.Excluded:
                            StartCoroutine(AbstractMusicBusinessHelper.Instance.SwitchFavMode(MusicTrackFavoriteStateEnum.Excluded, musicTrack, k => switchFavoriteResult = k));
                            break;
                        default:
                            // The track is added to the in-memory playlist object before saving,
                            // so the object keeps it even when saving fails.
                            selectedPlaylist.Musics.Add(musicTrack);
                            StartCoroutine(MusicManager.Instance.PlaylistHelper.SavePlaylist(selectedPlaylist,
                                r =>
                                {
                                    if (r.ErrorCode != ErrorCode.None)
                                    {
                                        RootController.Instance.DisplayMessage("FileOperation.CantCreatePlaylist", 5,
                                            StatusMessageType.Error);
                                    }
                                }));
                            break;
                    }

                    listePlaylistPopup.Close();
                };
            }
        }

        /// <summary>
        /// Creates a Normal playlist holding just the given track, after checking its name against
        /// the custom playlists passed in.
        /// </summary>
        private IEnumerator AskNewPlaylistName(List<Playlist> playlists, MusicTrack musicTrack)
        {
            if (playlists == null || musicTrack == null)
                yield break;

            SimpleNamer simpleNamerComponent = null;
            yield return
                StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<SimpleNamer>(
                    "ContextualViews/prefabs/popupwindows/SimpleNamer", Instance.Canvas,
                    result => simpleNamerComponent = result));

            if (simpleNamerComponent == null)
                yield break;

            simpleNamerComponent.Title.text = LocalizationComponent.TranslateText("Music.NewPlaylist");
            simpleNamerComponent.PlaceHolder.text = LocalizationComponent.TranslateText("Music.NewPlaylistPlaceholder");

            simpleNamerComponent.OnSubmit.AddListener(
                () =>
                {

                    var newName = simpleNamerComponent.Input.text;

                    // Exact, case-sensitive comparison: "Rock" and "rock" count as different
                    // names. On a match the list popup closes and the playlists are reopened
                    // through MusicManager.
                    if (playlists.Exists(x => x.Name == simpleNamerComponent.Input.text))
                    {
                        RootController.Instance.DisplayMessage("FileOperation.PlaylistAlreadyExist",
                            5, StatusMessageType.Error);
                        listePlaylistPopup.Close();
                        MusicManager.Instance.ShowPlaylists();
                        return;
                    }

                    var listTracks = new List<MusicTrack>();
                    listTracks.Add(musicTrack);

                    // The name is used exactly as typed, even when it is empty.
                    var newPlaylist = new Playlist(newName, listTracks, PlaylistTypeEnum.Normal);

                    StartCoroutine(MusicManager.Instance.PlaylistHelper.SavePlaylist(newPlaylist,
                        result =>
                        {
                            if (result.ErrorCode != ErrorCode.None)
                            {
                                RootController.Instance.DisplayMessage("FileOperation.CantCreatePlaylist", 5,
                                    StatusMessageType.Error);
                            }
                            else
                            {
                                RootController.Instance.DisplayMessage("FileOperation.PlaylistSuccessfullyCreated",
                                    5, StatusMessageType.Info);
                            }
                            // The list popup closes after both success and failure, once the save
                            // has reported back.
                            listePlaylistPopup.Close();
                        }));
                });
        }

        /// <summary>
        /// Lists all system playlists and then all custom playlists; choosing one loads it by name.
        /// </summary>
        public void ShowPlaylists(StoredPlaylistsResult result)
        {

            listePlaylistPopup = new ActionPopup();

            Dictionary<string, Playlist> comboPopupValues = new Dictionary<string, Playlist>();

            // All playlists are keyed by name, as above, so the keys are distinct even where a
            // custom playlist shows a system playlist's display name.
            foreach (Playlist systemPlaylist in result.SystemPlaylists)
            {
                comboPopupValues.Add(systemPlaylist.Name, systemPlaylist);
            }

            foreach (Playlist customPlaylist in result.CustomPlaylists)
            {
                comboPopupValues.Add(customPlaylist.Name, customPlaylist);
            }

            // Same fill-then-check flow as ShowAddToPlaylist, without action buttons.
            listePlaylistPopup.Fill(comboPopupValues, "Music.ChoosePlaylist");

            if (listePlaylistPopup == null || !listePlaylistPopup.enabled)
            {
                listePlaylistPopup.SetSelectedKey(null, true);
                listePlaylistPopup.Show(null, true);

                // LoadPlaylist is given null for both callbacks, so this method handles neither
                // success nor failure of the load.
                listePlaylistPopup.SelectedValueChanged += (string value) =>
                {
                    StartCoroutine(AbstractMusicBusinessHelper.Instance.LoadPlaylist((listePlaylistPopup.SelectedValue as Playlist).Name, null, null));
                };

            }
        }

        #endregion
            
        #endregion

        /// <summary>
        /// A cache lookup keyed by file path comes first; on a miss the picture is loaded, cached
        /// if it is not null and handed to the callback. Needs _cleverBuffer from
        /// StartRenvetecMusic.
        /// </summary>
        public IEnumerator GetSpriteFromFile(string filePath, System.Action<Sprite> onSpriteLoaded)
            {
                // Without a callback the result would be discarded, so nothing is loaded.
                if (onSpriteLoaded == null)
                    yield break;

                Sprite sprite = null;

                // The zero arguments match the ones AddSprite uses below, so both refer to the
                // same cache entry.
                sprite = _cleverBuffer.GetSprite(filePath, 0, 0);
                
                if (sprite != null && onSpriteLoaded != null)
                {
                    onSpriteLoaded(sprite);
                    // A cache hit ends here and skips both the load and the asset unloading.
                    yield break;
                }

                yield return StartCoroutine(RenvetecBusiness.Instance.GetSpriteFromPictureFileCoroutine(filePath,
                    result => sprite = result));

                // Failed loads are not cached, so a later call tries the file again.
                if (sprite != null)
                {
                    _cleverBuffer.AddSprite(filePath, sprite, 0, 0);
                    
                }
                
                // Frees assets nothing references any more; this runs after every cache miss,
                // failed loads included.
                Resources.UnloadUnusedAssets();
                
                // The callback gets null when the load failed, so callers must handle a missing
                // sprite.
                if (onSpriteLoaded != null)
                    onSpriteLoaded(sprite);
            }

        /// <summary>
        /// Path.GetExtension compares case-sensitively and only the last extension: "a.MP3" and
        /// "a.mp3" differ and show the alert, while "a.tar.mp3" and "b.mp3" match.
        /// </summary>
        private bool isExtensionEquals(string previous, string current) {
            if (Path.GetExtension(previous) != Path.GetExtension(current))
                return false;

            return true;
        }

        /// <summary>
        /// Turns pointer input for this controller's Canvas on or off; a canvas without a
        /// GraphicRaycaster is left unchanged.
        /// </summary>
        public override void setCanvasRaycasterActive(bool enable) {
            GraphicRaycaster ray = Canvas.GetComponent<GraphicRaycaster>();
            if (ray != null) {
                ray.enabled = enable;
            }
        }
    }
}
