/*
 * Status message categories: info, error and admin.
 */
namespace Assets.Scripts.Controllers
{
    public enum StatusMessageType
    {
        Info,
        Error,
        Admin
    }
}
