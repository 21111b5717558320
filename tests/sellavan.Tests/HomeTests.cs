/*
 * Checks the home page as the supervisor and as the location user "roma": the counters, how the
 * repairer filter changes them, the plate and number searches, and creating a dossier. Searches
 * that open a page are checked through the URI with WaitUntil. Searches that fail are checked
 * through the snackbars shown.
 */
using Bunit;
using MudBlazor;
using Index = sellavan.Client.Pages.Index;
using sellavan.Client.Services;
using sellavan.Client.ViewModels;

namespace sellavan.Tests;

/// <summary>
/// The home page: counters, the repairer filter, the searches and the new dossier.
/// </summary>
public class HomeTests
{
    /// <summary>
    /// Maps each status to its count. ToDictionary throws if a status appears twice.
    /// </summary>
    private static Dictionary<int, int> Counts(IDossiersCountersViewModel viewModel) =>
        viewModel.DossierCounters!.ToDictionary(e => e.Status, e => e.DossierCount);

    [Fact]
    public async Task CountersCountTheDossiersEachUserMaySee()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        var page = context.RenderWithProviders<Index>();

        page.WaitForAssertion(() => Assert.Contains("Prev. ricevuti", page.Markup));
        var counts = Counts(context.Get<IDossiersCountersViewModel>());
        // The counters must come in this order, with 12 last.
        Assert.Equal([1, 2, 3, 13, 9, 10, 11, 14, 8, 7, 20, 200, 12], context.Get<IDossiersCountersViewModel>().DossierCounters!.Select(e => e.Status));
        Assert.Equal(2, counts[2]);
        Assert.Equal(2, counts[200]);
        Assert.Equal(13, counts[12]);

        // The location user needs a second context with its own server. It sees 7 of the 13
        // dossiers in status 12.
        await using var location = new AppTestContext();
        await location.SignInAsync("roma", "roma123");
        await location.Get<IDossiersCountersViewModel>().RetrieveDossierCountersAsync();
        Assert.Equal(7, Counts(location.Get<IDossiersCountersViewModel>())[12]);
    }

    [Fact]
    public async Task CountersForOneRepairerCountOnlyTheDossiersAppointedToIt()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        var viewModel = context.Get<IDossiersCountersViewModel>();

        // With repairer 3 set, status 12 counts 5 and status 200 counts 1. Setting 0 clears the
        // filter, and the count goes back to 13.
        context.Get<IFindDossiersState>().RepairerId = 3;
        await viewModel.RetrieveDossierCountersAsync();
        Assert.Equal(5, Counts(viewModel)[12]);
        Assert.Equal(1, Counts(viewModel)[200]);

        context.Get<IFindDossiersState>().RepairerId = 0;
        await viewModel.RetrieveDossierCountersAsync();
        Assert.Equal(13, Counts(viewModel)[12]);
    }

    [Fact]
    public async Task PlateSearchOpensTheListOrSaysNothingWasFound()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        var page = context.RenderWithProviders<Index>();

        // The plate is lower case with a trailing space and still finds dossier 1003's list. An
        // unknown plate shows a snackbar instead.
        page.Find("input#uppercase").Change("ez789fg ");
        page.FindAll("button").First(e => e.TextContent.Contains("Cerca")).Click();
        context.WaitUntil(() => context.Uri.EndsWith("/dossiers"));

        page.Find("input#uppercase").Change("ZZ000ZZ");
        page.FindAll("button").First(e => e.TextContent.Contains("Cerca")).Click();
        page.WaitForAssertion(() => Assert.Contains(context.Get<ISnackbar>().ShownSnackbars, e => e.Message == "La ricerca non ha prodotto risultati"));
    }

    [Fact]
    public async Task NumberSearchOfALocationOpensItsDossierOrSaysNothingWasFound()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("roma", "roma123");
        var page = context.RenderWithProviders<Index>();
        var snackbar = context.Get<ISnackbar>();

        // A non-numeric entry, 1008 and 9999 each show exactly one snackbar. Clear runs between
        // them so that Assert.Single counts only the current search.
        foreach (var text in new[] { "abc", "1008", "9999" })
        {
            page.FindAll("input").Single(e => e.GetAttribute("placeholder") == "12345").Change(text);
            page.FindAll("button").Last(e => e.TextContent.Contains("Cerca")).Click();
            page.WaitForAssertion(() => Assert.Single(snackbar.ShownSnackbars));
            snackbar.Clear();
        }

        page.FindAll("input").Single(e => e.GetAttribute("placeholder") == "12345").Change("1002");
        page.FindAll("button").Last(e => e.TextContent.Contains("Cerca")).Click();
        // Number 1002 belongs to the location, so the search opens it on the location's route.
        context.WaitUntil(() => context.Uri.EndsWith("/dossierforlocation/" + context.Dossier(1002).DossierInfo.Id));
    }

    [Fact]
    public async Task NewDossierOpensAnEmptyDossierOfTheLocationWithTheNextNumber()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("roma", "roma123");
        var page = context.RenderWithProviders<Index>();

        page.FindAll("button").Single(e => e.TextContent.Contains("Nuova pratica")).Click();

        context.WaitUntil(() => context.Uri.Contains("/dossierforlocation/"));
        // The new dossier takes the next number, 1014. It starts at status 0, with no creation
        // date and no plate.
        var created = context.Dossier(1014);
        Assert.EndsWith(created.DossierInfo.Id, context.Uri);
        Assert.Equal(0, created.DossierInfo.AuctionStatus);
        Assert.Null(created.DossierInfo.AuctionCreatedDate);
        Assert.Null(created.DossierVehicle.Plate);
    }
}
