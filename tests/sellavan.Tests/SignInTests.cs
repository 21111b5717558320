/*
 * Checks sign-in, sign-out and role answers, either by filling in the login form of the rendered
 * App or by signing in with SignInAsync and then querying TokenAuthenticationStateProvider. Each
 * test has its own AppTestContext. The sign-in state lives in the context's LocalStorage, so the
 * tests check that it is empty after a failed sign-in or a sign-out, and they backdate the expiry
 * kept there to expire a token. Throughout, a password input on the page is taken as the sign that
 * the login page is showing.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using sellavan.Client;
using sellavan.Client.AuthenticationStateProviders;

namespace sellavan.Tests;

public class SignInTests
{
    /// <summary>
    /// Depends on the order of the login form's inputs: the first is the user name and the second
    /// the password.
    /// </summary>
    private static void SignInThroughLoginPage(IRenderedComponent<App> app, string userName, string password)
    {
        var inputs = app.FindAll("input");
        inputs[0].Change(userName);
        inputs[1].Change(password);
        app.Find("form").Submit();
    }

    [Fact]
    public async Task RightCredentialsShowTheLayoutWithTheMenuAndTheUserName()
    {
        await using var context = new AppTestContext();
        var app = context.Render<App>();

        SignInThroughLoginPage(app, "supervisore", "super123");

        // The longer timeout covers the full sign-in through the app; the menu label appearing
        // shows that the layout has replaced the login page.
        app.WaitForAssertion(() => Assert.Contains("Messaggi fornitore", app.Markup), TimeSpan.FromSeconds(10));
        Assert.Contains("supervisore", app.Markup);
        Assert.Empty(app.FindAll("input[type=password]"));
    }

    [Fact]
    public async Task WrongPasswordStaysOnLoginWithTheError()
    {
        await using var context = new AppTestContext();
        var app = context.Render<App>();

        SignInThroughLoginPage(app, "supervisore", "wrong");

        app.WaitForAssertion(() => Assert.Contains("Nome utente o password non validi.", app.Markup), TimeSpan.FromSeconds(10));
        Assert.Single(app.FindAll("input[type=password]"));
        // A failed sign-in must leave nothing in local storage.
        Assert.Empty(context.LocalStorage);
    }

    [Fact]
    public async Task EmptyUserNameShowsTheValidationMessageAndCallsNothing()
    {
        await using var context = new AppTestContext();
        var app = context.Render<App>();

        SignInThroughLoginPage(app, "", "wrong");

        // The required-field message comes from form validation, and the missing credentials error
        // shows that no sign-in was attempted.
        app.WaitForAssertion(() => Assert.Contains("The UserName field is required.", app.Markup));
        Assert.DoesNotContain("Nome utente o password non validi.", app.Markup);
    }

    [Fact]
    public async Task AnExpiredTokenCountsAsSignedOut()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        // Moves the stored expiry one minute into the past in round-trip format; the provider must
        // then give no token and an anonymous user, even though the token is still stored.
        context.LocalStorage["authTokenExpiry"] = DateTime.UtcNow.AddMinutes(-1).ToString("o");
        var provider = context.Services.GetRequiredService<TokenAuthenticationStateProvider>();

        Assert.Null(await provider.GetTokenAsync());
        var state = await provider.GetAuthenticationStateAsync();
        Assert.False(state.User.Identity!.IsAuthenticated);
        var app = context.Render<App>();
        Assert.Single(app.FindAll("input[type=password]"));
    }

    [Fact]
    public async Task EachRoleCheckAnswersForItsRoleOnly()
    {
        // Each tuple holds a user, the password and the expected answers of IsLocation,
        // IsSupervisorViewer and IsRepairer; the supervisor answers false to all three.
        foreach (var (user, password, location, viewer, repairer) in new[]
        {
            ("roma", "roma123", true, false, false),
            ("visore", "visore123", false, true, false),
            ("rossi", "rossi123", false, false, true),
            ("supervisore", "super123", false, false, false)
        })
        {
            await using var context = new AppTestContext();
            await context.SignInAsync(user, password);
            var provider = context.Services.GetRequiredService<TokenAuthenticationStateProvider>();
            // Loads the authentication state first so that the role checks have a user to read.
            await provider.GetAuthenticationStateAsync();

            Assert.Equal(user, provider.UserName());
            Assert.Equal(location, provider.IsLocation());
            Assert.Equal(viewer, provider.IsSupervisorViewer());
            Assert.Equal(repairer, provider.IsRepairer());
        }
    }

    [Fact]
    public async Task SignOutReturnsToTheLoginPage()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        // A page that needs nothing from the back end.
        context.Services.GetRequiredService<NavigationManager>().NavigateTo("/nothing");
        var app = context.Render<App>();
        app.WaitForAssertion(() => Assert.Contains("Esci", app.Markup), TimeSpan.FromSeconds(10));

        // Esci is the sign-out link; after it the login page returns and local storage is emptied.
        app.FindAll(".mud-nav-link").Single(e => e.TextContent.Contains("Esci")).Click();

        app.WaitForAssertion(() => Assert.Single(app.FindAll("input[type=password]")), TimeSpan.FromSeconds(10));
        Assert.Empty(context.LocalStorage);
    }

    [Fact]
    public async Task TheMenuShowsTheUnreadMessageCounts()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        await context.Services.GetRequiredService<TokenAuthenticationStateProvider>().GetAuthenticationStateAsync();
        // The menu is rendered on its own with the user name passed in, after the provider's state
        // has been loaded.
        var menu = context.Render<sellavan.Client.Shared.NavMenu>(parameters => parameters.Add(e => e.UserInfo, "supervisore"));

        menu.WaitForAssertion(() =>
        {
            var badges = menu.FindAll(".mud-badge").Select(e => e.TextContent.Trim()).ToList();
            // The badges are expected in this order: 2 unread messages, then 1 unread manager
            // message.
            Assert.Equal(["2", "1"], badges);
        }, TimeSpan.FromSeconds(10));
    }
}
