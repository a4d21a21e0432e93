namespace Toolbox.AppleSignIn
{
    /// <summary>
    /// Apple 登入結果, returned by IAppleSignInService.SignInAsync. The app reads none of its members.
    /// </summary>
    public class AppleAccount
    {
    }
}
