/*
 * Declares one asynchronous call exchanging a user name and password for a LoginResult.
 */
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    public interface ILogonService {
        Task<LoginResult> GetToken(string userName, string password);
    }
}
