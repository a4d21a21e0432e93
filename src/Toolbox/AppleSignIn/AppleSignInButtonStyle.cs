/*
 * Lists three Apple sign-in button styles; an unset value is Black, which is 0.
 */
namespace Toolbox.AppleSignIn
{
    public enum AppleSignInButtonStyle
    {
        Black,
        White,
        WhiteOutline
    }
}
