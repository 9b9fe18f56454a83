using Assets.Scripts.Business.Auth;
using Assets.Scripts.Components;
using Assets.Scripts.Helpers;
using UnityEngine;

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
