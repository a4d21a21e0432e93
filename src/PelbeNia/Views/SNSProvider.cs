/*
 * Numbers SNS providers explicitly from 0, with None at -1 meaning no provider.
 */
namespace PelbeNia.Views
{
    /// <summary>
    /// SNS種類
    /// </summary>
    public enum SNSProvider
    {
        None = -1,
        Kakao = 0,
        Line = 1,
        Facebook = 2
    }
}
