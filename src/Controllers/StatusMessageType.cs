using Assets.Scripts.Api;
using Assets.Scripts.Api.Connection;
using Assets.Scripts.Api.Token;
using Assets.Scripts.Api.Users;
using Assets.Scripts.Business.Auth;
using Assets.Scripts.Components;
using Assets.Scripts.Components.PopUp;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.Cloud;
using Assets.Scripts.Helpers.Cloud.SslVerification;
using Assets.Scripts.Logic.Api.Connection;
using Assets.Scripts.Logic.Api.Token;
using UnityEngine;
using Renvetec.Api.Common;
using ProductEnum = Assets.Scripts.Logic.Api.Users.ProductEnum;
using ServerStatus = Assets.Scripts.Logic.Api.Connection.ServerStatus;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Info is zero, Error 1 and Admin 2, so an unset type reads as Info. Inserting a member
    /// renumbers those after it.
    /// </summary>
    public enum StatusMessageType
    {
        Info,
        Error,
        Admin
    }
}
