/*
 * Checks the dossier list page and IDossiersViewModel as the supervisor against the in-memory back
 * end. The tests cover paging, filters, the Excel export and actions on a row, each judged by what
 * the Store holds afterwards. The plate and repairer filters live in IFindDossiersState. The tests
 * set them before rendering or calling the view model, which reads them from there.
 */
using Bunit;
using MiniExcelLibs;
using sellavan.Client.Pages;
using sellavan.Client.Services;
using sellavan.Client.ViewModels;

namespace sellavan.Tests;

/// <summary>
/// The dossier lists and the actions on their rows.
/// </summary>
public class DossierListTests
{
    /// <summary>
    /// The caller disposes the returned context with await using.
    /// </summary>
    private static async Task<AppTestContext> SupervisorAsync()
    {
        var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        return context;
    }

    [Fact]
    public async Task ACounterOpensItsDossiersPageByPage()
    {
        await using var context = await SupervisorAsync();

        // The label arrives with a plus in place of the space, and the heading must show "In
        // ritardo".
        var page = context.RenderWithProviders<Dossiers>(("StatusLabel", "In+ritardo"), ("Status", 200));
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("tbody tr").Count));
        Assert.Contains("In ritardo", page.Find("h4").TextContent);
        Assert.Contains("BU901DE", page.Markup);

        var viewModel = context.Get<IDossiersViewModel>();
        viewModel.DossierStatus = 12;
        // Status 12 holds 13 dossiers, so page 2 at 10 per page holds the remaining 3.
        await viewModel.RetrieveDossiersAsync(2, 10);
        Assert.Equal(13, viewModel.DossiersPagedList.TotalCount);
        Assert.Equal(3, viewModel.DossiersPagedList.Count);

        // Setting RepairerId narrows status 2 to repairer 3's dossier only, 1013.
        context.Get<IFindDossiersState>().RepairerId = 3;
        viewModel.DossierStatus = 2;
        await viewModel.RetrieveDossiersAsync(1, 10);
        Assert.Equal([1013], viewModel.DossiersPagedList.Select(e => e.Number));
    }

    [Fact]
    public async Task TheChosenPageSizeStaysWhenThePageRendersAgain()
    {
        await using var context = await SupervisorAsync();
        var page = context.RenderWithProviders<Dossiers>(("StatusLabel", "Tutte"), ("Status", 12));
        page.WaitForAssertion(() => Assert.Equal(10, page.FindAll("tbody tr").Count));

        var table = page.FindComponent<MudBlazor.MudTable<sellavan.Shared.Models.DossierInfo>>().Instance;
        // SetRowsPerPage runs through InvokeAsync so that it runs on the renderer's dispatcher.
        // All 13 rows then fit on one page.
        await page.InvokeAsync(() => table.SetRowsPerPage(20));
        page.WaitForAssertion(() => Assert.Equal(13, page.FindAll("tbody tr").Count));
        page.FindAll("button").Single(e => e.TextContent.Contains("Excel")).Click();
        // In Loose mode bunit records the download call without any handler for it. The test waits
        // for it because the export gives no render to wait on.
        context.WaitUntil(() => context.JSInterop.Invocations.Any(e => e.Identifier == "downloadFromBase64"));

        // The page has rendered again after the export, and the chosen 20 rows per page must still
        // hold.
        Assert.Equal(20, table.RowsPerPage);
    }

    [Fact]
    public async Task ACounterListsItsStatusWhateverPlateWasSearchedBefore()
    {
        await using var context = await SupervisorAsync();
        // A plate left over from an earlier search must not narrow a counter's list to nothing.
        context.Get<IFindDossiersState>().Plate = "ZZ999ZZ";

        var page = context.RenderWithProviders<Dossiers>(("StatusLabel", "Prev.+ricevuti"), ("Status", 13));

        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("tbody tr")));
    }

    [Fact]
    public async Task ThePlateSearchListsTheDossiersOfThePlateAndARowOpensItsDetail()
    {
        await using var context = await SupervisorAsync();
        // The plate is given in lower case and must still match the one seeded dossier.
        context.Get<IFindDossiersState>().Plate = "ez789fg";

        var page = context.RenderWithProviders<Dossiers>();
        page.WaitForAssertion(() => Assert.Single(page.FindAll("tbody tr")));
        page.Find("tbody tr td").Click();

        // Clicking the row's first cell opens the detail of dossier 1003.
        context.WaitUntil(() => context.Uri.EndsWith("/dossierdetail/" + context.Dossier(1003).DossierInfo.Id));
    }

    [Fact]
    public async Task ExcelHoldsEveryDossierOfTheList()
    {
        await using var context = await SupervisorAsync();
        var viewModel = context.Get<IDossiersViewModel>();
        viewModel.DossierStatus = 2;

        var file = await viewModel.GetDossiersFile();

        using var stream = new MemoryStream(Convert.FromBase64String(file.Base64String));
        // MiniExcel reads each row as a dictionary keyed by the header. Numero comes back as a
        // double and is cast to int.
        var numbers = stream.Query(useHeaderRow: true).Select(e => (int)(double)((IDictionary<string, object>)e)["Numero"]).Order();
        Assert.Equal([1003, 1013], numbers);
    }

    [Fact]
    public async Task QuickViewShowsTheApprovedOrOnlyReceivedEstimate()
    {
        await using var context = await SupervisorAsync();
        var viewModel = context.Get<IDossiersViewModel>();

        // Dossiers 1006 and 1004 each give three estimate rows, while 1005 and 1003 give null.
        Assert.Equal(3, (await viewModel.GetEstimateDetails(1006))!.Count());
        Assert.Equal(3, (await viewModel.GetEstimateDetails(1004))!.Count());
        Assert.Null(await viewModel.GetEstimateDetails(1005));
        Assert.Null(await viewModel.GetEstimateDetails(1003));
    }

    [Fact]
    public async Task ActionsFromTheListActOnTheOnlyEstimateAndAreRefusedWithTwo()
    {
        await using var context = await SupervisorAsync();
        var viewModel = context.Get<IDossiersViewModel>();
        var id = context.Dossier(1005).DossierInfo.Id;

        // Dossier 1007 is authorised from the list with an empty result and reaches status 9.
        // Dossier 1005 has two estimates, so both actions are refused and it stays at status 3.
        Assert.Equal("", (await viewModel.AuthorizeDossier(context.Dossier(1007).DossierInfo.Id)).Result);
        Assert.Equal(9, context.Dossier(1007).DossierInfo.AuctionStatus);

        Assert.Equal("Operazione non consentita", (await viewModel.AuthorizeDossier(id)).Result);
        Assert.Equal("Operazione non consentita", (await viewModel.UnlockDossier(id, "foto")).Result);
        Assert.Equal(3, context.Dossier(1005).DossierInfo.AuctionStatus);
    }

    [Fact]
    public async Task UnlockingTheOnlyEstimateReopensItAndTellsTheRepairer()
    {
        await using var context = await SupervisorAsync();
        var viewModel = context.Get<IDossiersViewModel>();

        var result = await viewModel.UnlockDossier(context.Dossier(1006).DossierInfo.Id, "manca foto");

        // After unlocking, 1006 goes back to status 2 and its only estimate loses its sent date.
        // The reason is posted in repairer 1's thread under the supervisor's name.
        Assert.Equal(0, result.ErrorLevel);
        Assert.Equal(2, context.Dossier(1006).DossierInfo.AuctionStatus);
        var estimate = Assert.Single(context.Dossier(1006).Comparison.DamageEstimates);
        Assert.Null(estimate.AuctionEstimateSentDate);
        var thread = await context.Get<IAuctionMessageService>().GetRepairerMessagesByDossierId(estimate.DossierId);
        Assert.Contains(thread, e => e.Message == "manca foto" && e.RepairerId == 1 && e.UserName == "supervisore");
    }

    [Fact]
    public async Task CloningOpensANewDossierWithTheSameVehicle()
    {
        await using var context = await SupervisorAsync();
        var page = context.RenderWithProviders<Dossiers>(("StatusLabel", "Prev.+validati"), ("Status", 9));
        page.WaitForAssertion(() => Assert.Single(page.FindAll("tbody tr")));

        var cloneId = await context.Get<IDossiersViewModel>().CloneDossierForSupervisor(context.Dossier(1006).DossierInfo.Id);

        // The clone gets 1014, the next number after the seeded ones. It keeps the plate and
        // model, starts at status 1 and has no estimates.
        var clone = context.Dossier(1014);
        Assert.Equal(cloneId, clone.DossierInfo.Id);
        Assert.Equal(("BM890PQ", "Panda", 1), (clone.DossierVehicle.Plate, clone.DossierVehicle.ModelDes, clone.DossierInfo.AuctionStatus));
        Assert.Empty(clone.Comparison.DamageEstimates);
    }
}
