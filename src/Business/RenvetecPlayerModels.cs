/*
 * Player model names kept as string constants. Because the class is internal, they are visible
 * only within this assembly.
 */
namespace Assets.Scripts.Business
{
    internal static class RenvetecPlayerModels
    {
        public const string ZAP005 = "ZAP005";
        public const string ZAP006 = "ZAP006";
        public const string ZAP007 = "ZAP007";
        public const string Renvetec = "Renvetec";
        public const string Renvetec4KHDR = "Renvetec 4K HDR";
    }
}
