namespace PelbeNia.Models
{
    /// <summary>
    /// Google 登入結果, handed to the IGoogleManager.Login callback. The app reads none of its
    /// members.
    /// </summary>
    public class GoogleUser
    {
    }
}
