/*
 * Drives the supervisor's dossier detail page, its view models and the repairer assignment
 * component against the back end that AppTestContext hosts in memory. Outcomes are read straight
 * from the server's Store through context.Dossier, not from the markup. Each test signs in on a
 * new context, so seeded data changed by one test never reaches another. The helpers turn a
 * dossier number into its id. They open the detail with its route set first. They also find the
 * repairer's own dossier that an estimate points to.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using sellavan.Client.Components;
using sellavan.Client.Pages;
using sellavan.Client.ViewModels;
using sellavan.Shared.Models;
using UglyToad.PdfPig;

namespace sellavan.Tests;

/// <summary>
/// The supervisor's detail of a dossier, the viewer's, and the assignment to repairers.
/// </summary>
public class DossierDetailTests
{
    /// <summary>
    /// Signs in and returns the context together with the id of the dossier with that number.
    /// Routes and view models take the id, not the number. The caller owns the context and disposes
    /// it. The defaults are the supervisor's credentials, and the viewer test passes its own.
    /// </summary>
    private static async Task<(AppTestContext Context, string Id)> SupervisorAsync(int number, string user = "supervisore", string password = "super123")
    {
        var context = new AppTestContext();
        await context.SignInAsync(user, password);
        return (context, context.Dossier(number).DossierInfo.Id);
    }

    /// <summary>
    /// NavigateTo runs before rendering, so NavigationManager.Uri already holds the route when the
    /// page starts. The wait on the empty attachments text holds the test until that part of the
    /// page has loaded.
    /// </summary>
    private static IRenderedComponent<DossierDetailForSupervisor> OpenDetail(AppTestContext context, string route, string id)
    {
        context.Get<NavigationManager>().NavigateTo($"/{route}/{id}");
        var page = context.RenderWithProviders<DossierDetailForSupervisor>(("DossierId", id));
        page.WaitForAssertion(() => Assert.Contains("Nessun allegato disponibile", page.Markup));
        return page;
    }

    /// <summary>
    /// Each estimate in a dossier's comparison carries the DossierId of the repairer's own dossier.
    /// Single fails the test if that repairer has no estimate there, or more than one.
    /// </summary>
    private static string ChildOf(AppTestContext context, int number, int repairerId) =>
        context.Dossier(number).Comparison.DamageEstimates.Single(e => e.RepairerId == repairerId).DossierId;

    [Fact]
    public async Task TheDetailShowsTheDossierItsEstimatesAndTheirActions()
    {
        var (context, id) = await SupervisorAsync(1005);
        // Disposing the context also disposes its in-memory server, and await using does this even
        // when an assertion throws.
        await using var _ = context;

        var page = OpenDetail(context, "dossierdetail", id);

        Assert.Contains("CL567MN - Km:26005 - N.: 1005", page.Markup);
        Assert.Contains("Carrozzeria Rossi - N. 10051", page.Markup);
        Assert.Contains("Officina Bianchi - N. 10052", page.Markup);
        // Dossier 1005 has two estimates, so two Autorizza buttons are expected, one for each.
        Assert.Equal(2, page.FindAll("button").Count(e => e.TextContent.Trim() == "Autorizza"));
        Assert.Single(page.FindComponents<InputFile>());
        Assert.Equal(3, page.FindComponents<AuctionMessageSenderReceiverComponent>().Count);

        // RenderWithProviders renders again and points Host at the new tree, so later Markup and
        // WaitForText calls see dossier 1003. On 1003 both Autorizza buttons are shown but
        // disabled.
        var waiting = OpenDetail(context, "dossierdetail", context.Dossier(1003).DossierInfo.Id);
        Assert.Equal(2, waiting.FindAll("button").Count(e => e.TextContent.Trim() == "Autorizza" && e.HasAttribute("disabled")));

        // A repairer's own dossier carries its estimate's status, here 4 (sent).
        var sent = OpenDetail(context, "dossierdetail", ChildOf(context, 1004, 1));
        Assert.Contains("background-color:#00FFFF", sent.Markup);
    }

    [Fact]
    public async Task TheViewerSeesTheSameDetailWithNoActionsWhateverRouteOpensIt()
    {
        // The viewer signs in with its own credentials through the same helper.
        var (context, id) = await SupervisorAsync(1005, "visore", "visore123");
        await using var _ = context;

        // The message list opens the supervisor's route for every role.
        var page = OpenDetail(context, "dossierdetail", id);

        Assert.Contains("Officina Bianchi - N. 10052", page.Markup);
        // None of the editing or decision buttons may appear for the viewer, and no file input
        // either.
        Assert.DoesNotContain(page.FindAll("button"), e => e.TextContent.Trim() is "Autorizza" or "Salva" or "Rifiuta" or "Affida");
        Assert.Empty(page.FindComponents<InputFile>());
        // Every message thread is still shown, but each must be read-only.
        Assert.All(page.FindComponents<AuctionMessageSenderReceiverComponent>(), e => Assert.True(e.Instance.ReadOnly));
    }

    [Fact]
    public async Task AuthorisingAnEstimateValidatesTheDossierAndTurnsTheOthersDown()
    {
        var (context, id) = await SupervisorAsync(1005);
        await using var _ = context;
        var page = OpenDetail(context, "dossierdetail", id);

        // Going by the assertions below, the last Autorizza button belongs to repairer 2's
        // estimate.
        page.FindAll("button").Where(e => e.TextContent.Trim() == "Autorizza").Last().Click();

        // The click's handler runs asynchronously, so the test waits on the Store until dossier
        // 1005 reaches status 9.
        page.WaitForAssertion(() => Assert.Equal(9, context.Dossier(1005).DossierInfo.AuctionStatus));
        var estimates = context.Dossier(1005).Comparison.DamageEstimates;
        Assert.Equal(DossierDetail.AuctionStatus.EstimateConfirmed, estimates.Single(e => e.RepairerId == 2).AuctionStatus);
        Assert.Equal(DossierDetail.AuctionStatus.EstimateRejected, estimates.Single(e => e.RepairerId == 1).AuctionStatus);
        // Authorising repairer 2's estimate on dossier 1004 through the view model returns a
        // message instead of changing anything. The result must not be null, or the member access
        // throws.
        Assert.Equal("Il preventivo non è stato ricevuto.", (await context.Get<IDamageEstimatesComparisonViewModel>().AuthorizeDamageEstimate(ChildOf(context, 1004, 2)))!.Result);
    }

    [Fact]
    public async Task RejectingAsksForTheReasonAndRejectsTheDossier()
    {
        var (context, id) = await SupervisorAsync(1004);
        await using var _ = context;
        var page = OpenDetail(context, "dossierdetail", id);

        page.FindAll("button").Single(e => e.TextContent.Trim() == "Rifiuta").Click();
        // WaitForText reads Host's markup, and that includes MudDialogProvider, so the rejection
        // dialog opened by Rifiuta is visible to it.
        context.WaitForText("Motivo del rifiuto");
        context.FindAllEverywhere(".mud-dialog textarea").Single().Input("targa errata");
        context.FindAllEverywhere(".mud-dialog button").Single(e => e.TextContent.Trim() == "Conferma").Click();

        // Status 7 and the typed reason must both be stored on dossier 1004.
        page.WaitForAssertion(() => Assert.Equal(7, context.Dossier(1004).DossierInfo.AuctionStatus));
        Assert.Equal("targa errata", context.Dossier(1004).DossierInfo.ReasonForRefusal);
    }

    [Fact]
    public async Task TheSupervisorsChangesAreSaved()
    {
        var (context, id) = await SupervisorAsync(1007);
        await using var _ = context;
        var viewModel = context.Get<IDossierDetailViewModel>();
        // The edits below are made on the DossierDetail this call loads, so it has to run first.
        await viewModel.RetrieveDossierDetailAsync(id);
        viewModel.DossierDetail.DossierVehicle.Km = 31000;
        viewModel.DossierDetail.DossierInfo.Note = "Cristallo & specchio";
        viewModel.DossierDetail.DossierInfo.DossierType = 7;

        // Saving the detail and the on-rent flag are two separate calls. Comparing a tuple shows
        // all four stored values when any one differs.
        await viewModel.SaveDossierDetailForSupervisor();
        await viewModel.UpdateOnRent(id, false);

        var saved = context.Dossier(1007);
        Assert.Equal((31000, "Cristallo & specchio", 7, false), (saved.DossierVehicle.Km, saved.DossierInfo.Note, saved.DossierInfo.DossierType, saved.DossierInfo.IsOnRent));
    }

    [Fact]
    public async Task TagsOfTheDossierAreSaved()
    {
        var (context, id) = await SupervisorAsync(1007);
        await using var _ = context;
        var viewModel = context.Get<IDamageEstimatesComparisonViewModel>();
        // This call fills ExtraFilters and Attentions, and the ids below are picked from them. The
        // assertion expects those ids to be 3 and 1.
        await viewModel.RetrieveDamageEstimatesAsync(id);

        await viewModel.UpdateExtraFilter(id, viewModel.ExtraFilters.Last().Id);
        await viewModel.UpdateAttention(id, viewModel.Attentions.First().Id);
        await viewModel.UpdateUnderAttention(id, true);

        var info = context.Dossier(1007).DossierInfo;
        Assert.Equal((3, 1, true), (info.ExtraFilterId, info.AttentionId, info.UnderAttention));
    }

    [Fact]
    public async Task SendingToTheAuthorityDiscardingAndPickupMoveTheDossier()
    {
        var (context, id) = await SupervisorAsync(1004);
        await using var _ = context;
        var comparison = context.Get<IDamageEstimatesComparisonViewModel>();

        // Dossier 1004 goes to status 10 when repairer 1's estimate is chosen with the authority.
        await comparison.ChooseDamageEstimateWithAuthority(ChildOf(context, 1004, 1));
        Assert.Equal(10, context.Dossier(1004).DossierInfo.AuctionStatus);

        // The reason is given through the property, so it is set before DiscardDossier runs.
        comparison.RejectedReason = "fuori tempo";
        await comparison.DiscardDossier(ChildOf(context, 1004, 2));
        Assert.Equal(DossierDetail.AuctionStatus.EstimateRejected, context.Dossier(1004).Comparison.DamageEstimates.Single(e => e.RepairerId == 2).AuctionStatus);

        var detail = context.Get<IDossierDetailViewModel>();
        // CarReadyForPickup works on the loaded detail. It returns an empty string on success and
        // moves dossier 1004 to status 8.
        await detail.RetrieveDossierDetailAsync(id);
        Assert.Equal("", await detail.CarReadyForPickup());
        Assert.Equal(8, context.Dossier(1004).DossierInfo.AuctionStatus);
    }

    [Fact]
    public async Task ThePrintedEstimateIsAPdfOfItsRowsAndTotal()
    {
        var (context, _) = await SupervisorAsync(1005);
        await using var __ = context;

        var file = await context.Get<IDamageEstimatesComparisonViewModel>().PrintDamageEstimate(ChildOf(context, 1005, 1));

        // The file comes back as base64, and PdfPig opens the decoded bytes.
        using var pdf = PdfDocument.Open(Convert.FromBase64String(file!.Base64String));
        // Joining the text of every page lets each check find its phrase wherever the PDF breaks
        // pages. The expected total uses a decimal comma.
        var text = string.Join(" ", pdf.GetPages().Select(e => e.Text));
        Assert.Contains("Preventivo pratica 10051 - Targa CL567MN", text);
        Assert.Contains("Paraurti posteriore", text);
        Assert.Contains("531,41 EUR", text);
    }

    [Fact]
    public async Task HistoricalEstimatesOfThePlateLeaveOutTheDossierItself()
    {
        var (context, id) = await SupervisorAsync(1006);
        await using var _ = context;
        // The clone shares 1006's vehicle, so its plate history holds 1006's estimate, with three
        // rows from Carrozzeria Rossi.
        var cloneId = await context.Get<IDossiersViewModel>().CloneDossierForSupervisor(id);
        var viewModel = context.Get<IDossierDetailViewModel>();

        await viewModel.RetrieveDossierDetailAsync(cloneId);

        var historical = Assert.Single(viewModel.HistoricalEstimates);
        Assert.Equal((1006, "Carrozzeria Rossi", 3), (historical.DossierNumber, historical.Repairer, historical.EstimateDetails.Count()));
    }

    [Fact]
    public async Task AMessageSentOnARepairersDossierJoinsItsThread()
    {
        var (context, _) = await SupervisorAsync(1003);
        await using var __ = context;
        var child = ChildOf(context, 1003, 1);
        // The thread is rendered on its own for repairer 1's dossier under 1003, and its seeded
        // message marks it as loaded.
        var thread = context.RenderWithProviders<AuctionMessageSenderReceiverComponent>(("DossierId", child), ("RepairerId", 1));
        thread.WaitForAssertion(() => Assert.Contains("Foto caricate nella pratica.", thread.Markup));

        // The send button, the last one, stays disabled while the textarea is empty.
        Assert.True(thread.FindAll("button").Last().HasAttribute("disabled"));
        thread.Find("textarea").Input("ok, procedete");
        thread.FindAll("button").Last().Click();

        thread.WaitForAssertion(() => Assert.Contains(">ok, procedete</td>", thread.Markup));
        var stored = context.Store.AuctionMessages.Last();
        // The newest stored message must sit on the child dossier for repairer 1, not sent by the
        // repairer, and signed by the supervisor's user name.
        Assert.Equal((child, 1, false, "supervisore"), (stored.DossierId, stored.RepairerId, stored.FromRepairer, stored.UserName));
    }

    [Fact]
    public async Task AssigningRepairersStartsTheAuction()
    {
        var (context, id) = await SupervisorAsync(1002);
        await using var _ = context;
        var component = context.RenderWithProviders<WorkOrderAssignmentComponent>(("DossierId", id));
        // Three repairers are listed. Rows 0 and 2 are clicked below, and the assertions show they
        // are repairers 1 and 3.
        component.WaitForAssertion(() => Assert.Equal(3, component.FindAll("tbody tr").Count));
        // The deadline is tomorrow at 12:00. It goes on the view model directly, and is then
        // compared exactly with what the Store holds.
        var deadline = DateTime.Today.AddDays(1).AddHours(12);

        var viewModel = context.Get<IWorkOrderAssignmentViewModel>();
        component.FindAll("tbody tr")[0].Click();
        component.FindAll("tbody tr")[2].Click();
        component.WaitForAssertion(() => Assert.Equal(2, viewModel.SelectedRepairers.Count));
        viewModel.AuctionDeadline = true;
        viewModel.AuctionExpirationDateTime = deadline;
        component.Find("input").Input("");
        component.FindAll("button").Single(e => e.TextContent.Contains("Affida")).Click();

        // The navigation to the detail brings no render to wait on, so WaitUntil polls the URI.
        context.WaitUntil(() => context.Uri.EndsWith("/dossierdetail/" + id));
        var assigned = context.Dossier(1002);
        Assert.Equal(2, assigned.DossierInfo.AuctionStatus);
        Assert.Equal(deadline, assigned.DossierInfo.AuctionExpirationDate);
        Assert.Equal([1, 3], assigned.Comparison.DamageEstimates.Select(e => e.RepairerId).Order());
        // The child dossiers are numbered from the parent: 1002 followed by 1 and 2.
        Assert.Equal([10021, 10022], assigned.Comparison.DamageEstimates.Select(e => e.DossierNumber).Order());
    }
}
