// Stand-in back end: issues the HS256 JWT that the client keeps and sends back as a bearer token.
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using sellavan.Shared.Models;

namespace sellavan.Server;

public class TokenIssuer(IConfiguration configuration)
{
    public LoginResult Issue(User user)
    {
        var expiry = DateTime.UtcNow.AddHours(configuration.GetValue("Jwt:Hours", 8));
        var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity([new Claim("name", user.UserName), new Claim("role", user.Role)]),
            Expires = expiry,
            SigningCredentials = new SigningCredentials(
                new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]!)), SecurityAlgorithms.HmacSha256)
        });
        return new LoginResult { Token = token, Expiry = expiry };
    }
}
