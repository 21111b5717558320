// Stand-in back end: sign-in against the users of seed.json.
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[AllowAnonymous]
[Route("api/[controller]/[action]")]
public class LoginController(Store store, TokenIssuer tokenIssuer) : ControllerBase
{
    /// <summary>
    /// Wrong credentials still answer a LoginResult, with no token.
    /// </summary>
    [HttpPost]
    public LoginResult GetToken(Credentials credentials)
    {
        var user = store.Users.FirstOrDefault(e => string.Equals(e.UserName, credentials.UserName, StringComparison.OrdinalIgnoreCase)
                                                   && e.Password == credentials.Password);
        return user == null ? new LoginResult() : tokenIssuer.Issue(user);
    }
}
