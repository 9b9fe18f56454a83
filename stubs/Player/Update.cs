// Plain stand-in for the networked music player device: its update from the remote. UpdateFromRemote "installs" the
// version asked: the state goes UpdateSet, UpdateDownloadStart, UpdateDownloadFinish, then the music API restarts
// (it answers nothing for a moment) with the new version, and the state is NoUpdate again.
using System;
using Assets.Scripts.API;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.Request;
using Assets.Scripts.Business.Result;
using Renvetec.Api.Common.Results;

namespace Stubs.Player
{
    public partial class PlayerStandIn
    {
        // Seconds from the start of an update; the download stays finished longer than the remote's 5 s poll.
        private const double SetFor = 1, DownloadFor = 5, InstallFor = 6, RestartFor = 2;

        private VersionInfo _installing;
        private DateTime _updateStart;

        /// Starts installing the version asked, if it is newer than the one installed; an update under way goes on.
        private UpdateFromRemoteResult UpdateFromRemote(UpdateFromRemoteRequest request)
        {
            if (_installing != null)
            {
                return new UpdateFromRemoteResult { UpdateLaunch = true };
            }
            Version asked;
            if (request.LastVersion == null || !Version.TryParse(request.LastVersion.Version, out asked) || asked <= new Version(ServerVersion))
            {
                return new UpdateFromRemoteResult { ErrorCode = ErrorCode.Failed };
            }
            _installing = request.LastVersion;
            _updateStart = DateTime.UtcNow;
            return new UpdateFromRemoteResult { UpdateLaunch = true };
        }

        private UpdateStateResult UpdateState()
        {
            var elapsed = UpdateProgress();
            return new UpdateStateResult
            {
                updateState = _installing == null ? UpdateStateEnum.NoUpdate
                    : elapsed < SetFor ? UpdateStateEnum.UpdateSet
                    : elapsed < SetFor + DownloadFor ? UpdateStateEnum.UpdateDownloadStart
                    : UpdateStateEnum.UpdateDownloadFinish
            };
        }

        /// Moves the update on; while the music API restarts, a request to it fails. Seconds since the update began.
        private double UpdateProgress()
        {
            if (_installing == null)
            {
                return 0;
            }
            var elapsed = (DateTime.UtcNow - _updateStart).TotalSeconds;
            if (elapsed >= SetFor + DownloadFor + InstallFor + RestartFor)
            {
                ServerVersion = _installing.Version;
                _installing = null;
                return 0;
            }
            if (elapsed >= SetFor + DownloadFor + InstallFor)
            {
                throw new InvalidOperationException("the music API is restarting");
            }
            return elapsed;
        }
    }
}
