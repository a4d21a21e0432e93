/*
 * Lists the results of an Apple credential check; an unset value equals Authorized, which is 0.
 */
namespace Toolbox.AppleSignIn
{
    public enum AppleSignInCredentialState
    {
        Authorized,
        Revoked,
        NotFound,
        Unknown
    }
}
