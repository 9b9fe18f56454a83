/*
 * Licence signature check outcomes, with Verified as the success value.
 */
namespace Renvetec.Security.Licence
{
    public enum VerifyResult
    {
        PublicKeyNotFound,
        NoSignatureFound,
        Verified,
        WrongSignature,
        Error
    }
}
