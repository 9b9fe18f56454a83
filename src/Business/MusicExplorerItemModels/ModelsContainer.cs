/*
 * Holds a navigation path as an ordered list of models and derives values from it. GetPath walks
 * the list front to back and joins each step's text into one string, recursing into shortcut
 * paths. GetCurrentModel reads the last step. GetDeviceNameOrIp, GetWorkgroup and IsRenvetecShare
 * look for the first network or share step. When the path has none, they look one level into the
 * first shortcut's own path instead. GetCurrentModel tolerates a null PathModels and GetPath logs
 * the resulting exception, but the other three throw.
 */
using Assets.Scripts.Business.Enum;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class ModelsContainer
    {
        public List<BaseModel> PathModels { get; set; }

        /// <summary>
        /// Returns null when the list is null or empty, or when the last step is not a T, because
        /// the as-cast yields null instead of throwing.
        /// </summary>
        public T GetCurrentModel<T>() where T : BaseModel
        {
            if (PathModels == null) return null;
            return PathModels.LastOrDefault() as T;
        }

        [CanBeNull]
        public string GetPath()
        {
            // Example: [NetworkDevice "NAS", ShareFolder "Music", NetworkFolder "Rock", Track
            // "a.flac"] builds //NAS/Music/Rock/a.flac. Container steps end with a slash and file
            // steps do not, so plain concatenation is enough.
            string source = string.Empty;
            try
            {

                foreach (BaseModel model in PathModels)
                {
                    string path = string.Empty;

                    // If a step's object is not of the class its Type names, the as-cast yields
                    // null and the property access throws into the catch below.
                    switch (model.Type)
                    {
                        case ModelEnum.LocalFolder:
                            path = (model as LocalFolderModel).FolderName + "/";
                            break;
                        case ModelEnum.PlaylistTrack:
                            // Returns at once with this file name alone, discarding the path built
                            // so far and any later steps.
                            return (model as PlaylistTrackModel).FileName;
                        case ModelEnum.Track:
                            path = (model as TrackModel).FileName;
                            break;
                        case ModelEnum.Playlist:
                            path = (model as PlaylistModel).FileName;
                            break;
                        case ModelEnum.RenvetecPlaylist:
                            // The file name is expanded by BusinessPath.GetPlaylistPath instead of
                            // being appended raw.
                            path = BusinessPath.GetPlaylistPath((model as RenvetecPlaylistModel).FileName);
                            break;
                        case ModelEnum.NetworkDevice:
                            path = "//" + (model as NetworkDeviceModel).DeviceName + "/";
                            break;
                        case ModelEnum.ShareFolder:
                            path = (model as ShareFolderModel).FolderName + "/";
                            break;
                        case ModelEnum.NetworkFolder:
                            path = (model as NetworkFolderModel).FolderName + "/";
                            break;
                        case ModelEnum.RenvetecPlayer:
                            path = "//" + (model as RenvetecPlayerModel).Ip + "/";
                            break;
                        case ModelEnum.HardDisk:
                            path = (model as HardDiskModel).DiskName + "/";
                            break;

                        case ModelEnum.Shortcut:
                            // Inlines the shortcut's own path here, e.g. a shortcut to
                            // //NAS/Music/ followed by Track "a.flac" gives //NAS/Music/a.flac.
                            path = (model as ShortcutModel).ModelsContainer.GetPath();
                            break;
                    }

                    // Types with no case above, such as RenvetecShares, add nothing. Neither do
                    // empty names.
                    if (!string.IsNullOrEmpty(path))
                    {
                        source += path;
                    }
                }

            }
            catch (Exception e)
            {
                // Any failure, including a null PathModels, is logged, and the partial string
                // built up to that point is returned.
                Debug.LogError(e.Message);
            }

            return source;
        }

        public string GetDeviceNameOrIp()
        {
            // Only the first network step counts: a NetworkDevice gives its DeviceName and a
            // RenvetecPlayer gives its Ip. PathModels must not be null, because nothing here
            // catches the exception.
            BaseModel network = PathModels.Where(k => k.Type == ModelEnum.NetworkDevice || k.Type == ModelEnum.RenvetecPlayer).FirstOrDefault();
            if (network == null)
            {
                // chemin containe un raccourci
                ShortcutModel shortcutModel = PathModels.Where(k => k.Type == ModelEnum.Shortcut).FirstOrDefault() as ShortcutModel;
                if (shortcutModel == null) return null;
                // Looks into the first shortcut only, and only one level deep.
                network = shortcutModel.ModelsContainer.PathModels.Where(k => k.Type == ModelEnum.NetworkDevice || k.Type == ModelEnum.RenvetecPlayer).FirstOrDefault();
            }

            if (network == null) return null;

            if (network is NetworkDeviceModel) return ((NetworkDeviceModel)network).DeviceName;
            if (network is RenvetecPlayerModel) return ((RenvetecPlayerModel)network).Ip;

            return null;
        }

        public string GetWorkgroup()
        {
            // Uses the same lookup as GetDeviceNameOrIp. Players carry no workgroup, so a
            // RenvetecPlayer step yields null.
            BaseModel network = PathModels.Where(k => k.Type == ModelEnum.NetworkDevice || k.Type == ModelEnum.RenvetecPlayer).FirstOrDefault();
            if (network == null)
            {
                // chemin containe un raccourci
                ShortcutModel shortcutModel = PathModels.Where(k => k.Type == ModelEnum.Shortcut).FirstOrDefault() as ShortcutModel;
                if (shortcutModel == null) return null;
                network = shortcutModel.ModelsContainer.PathModels.Where(k => k.Type == ModelEnum.NetworkDevice || k.Type == ModelEnum.RenvetecPlayer).FirstOrDefault();
            }

            if (network == null) return null;

            if (network is NetworkDeviceModel) return ((NetworkDeviceModel)network).Workgroup;
            if (network is RenvetecPlayerModel) return null;

            return null;
        }

        /// <summary>
        /// True when this path, or the first shortcut in it, contains a RenvetecShares step.
        /// </summary>
        public bool IsRenvetecShare()
        {
            BaseModel renvetecShare = PathModels.Where(k => k.Type == ModelEnum.RenvetecShares).FirstOrDefault();
            if (renvetecShare != null) return true;

            ShortcutModel shortcutModel = PathModels.Where(k => k.Type == ModelEnum.Shortcut).FirstOrDefault() as ShortcutModel;
            if (shortcutModel == null) return false;
            renvetecShare = shortcutModel.ModelsContainer.PathModels.Where(k => k.Type == ModelEnum.RenvetecShares).FirstOrDefault();
            if (renvetecShare != null) return true;

            return false;
        }
    }
}
