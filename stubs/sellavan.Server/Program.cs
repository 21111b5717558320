// Stand-in for the sellavan back end (not in this repository): it serves the Blazor client and answers
// every api/ call the client makes from an in-memory store seeded from seed.json.
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.IdentityModel.Tokens;
using sellavan.Server;

var builder = WebApplication.CreateBuilder(args);
// The client's files come from its project's static web assets, in every environment.
builder.WebHost.UseStaticWebAssets();

builder.Services.AddSingleton(Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json")));
builder.Services.AddSingleton<TokenIssuer>();
builder.Services.AddControllers(options =>
    {
        // Every answer is JSON: a string as a JSON string, and null as a JSON null.
        options.OutputFormatters.RemoveType<StringOutputFormatter>();
        options.OutputFormatters.RemoveType<HttpNoContentOutputFormatter>();
    })
    // The shared models' computed properties (colours, labels) are the client's to compute.
    .AddJsonOptions(options => options.JsonSerializerOptions.IgnoreReadOnlyProperties = true);
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options =>
    {
        options.MapInboundClaims = false;
        options.TokenValidationParameters = new TokenValidationParameters
        {
            ValidateIssuer = false,
            ValidateAudience = false,
            IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(builder.Configuration["Jwt:Key"]!)),
            NameClaimType = "name",
            RoleClaimType = "role",
            ClockSkew = TimeSpan.Zero
        };
    });
builder.Services.AddAuthorization();

var app = builder.Build();

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();
app.UseRouting();
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers().RequireAuthorization();
// An api/ path that no controller answers is not found, rather than the client's page.
app.MapFallback("api/{**path}", () => Results.NotFound());
app.MapFallbackToFile("index.html");

app.Run();

public partial class Program { }
