/*
 * Declares an Apple sign-in service with an IsAvailable flag, an asynchronous sign-in returning an
 * AppleAccount, and an asynchronous credential-state lookup by user id.
 */
using System.Threading.Tasks;

namespace Toolbox.AppleSignIn
{
    public interface IAppleSignInService
    {
        bool IsAvailable { get; }

        Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);

        Task<AppleAccount> SignInAsync();
    }
}
