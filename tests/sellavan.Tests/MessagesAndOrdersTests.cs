/*
 * Drives the auction message lists and the parts order pages as a signed-in supervisor, checking
 * both the rendered table rows and the view models and store behind them. Each test creates its
 * own AppTestContext through SupervisorAsync and disposes it with await using, so no state carries
 * from one test to the next. The Search helper finds a search input by its placeholder and presses
 * Enter to run the search. Every row count and id asserted here comes from the data the context's
 * store starts with, so changing that data changes these expected numbers.
 */
using Bunit;
using MiniExcelLibs;
using MudBlazor;
using sellavan.Client.Components;
using sellavan.Client.Pages;
using sellavan.Client.Services;
using sellavan.Client.ViewModels;

namespace sellavan.Tests;

/// <summary>
/// The auction message lists, and the parts orders from their creation to their closing.
/// </summary>
public class MessagesAndOrdersTests
{
    /// <summary>
    /// Returns a context that is already signed in with the supervisor account; the caller owns it
    /// and must dispose it.
    /// </summary>
    private static async Task<AppTestContext> SupervisorAsync()
    {
        var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        return context;
    }

    /// <summary>
    /// The placeholder acts as the key of each search field, AA000BB for plate and 12345 for
    /// dossier number; Single throws if no input or several inputs carry it. Change sets the value
    /// and the Enter key-up then starts the search.
    /// </summary>
    private static void Search(IRenderedComponent<AuctionMessages> page, string placeholder, string text)
    {
        var input = page.FindAll("input").Single(e => e.GetAttribute("placeholder") == placeholder);
        input.Change(text);
        input.KeyUp(new Microsoft.AspNetCore.Components.Web.KeyboardEventArgs { Code = "Enter" });
    }

    [Fact]
    public async Task MessagesAreListedByThreadAndFilteredByPlateOrDossierNumber()
    {
        await using var context = await SupervisorAsync();
        // With ManagerMessages false the page lists the ordinary threads, and the test expects
        // three rows before any filter is applied.
        var page = context.RenderWithProviders<AuctionMessages>(("ManagerMessages", false));
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count));

        // The plate is typed in lower case, yet it must still match exactly one thread.
        Search(page, "AA000BB", "dk234hj");
        page.WaitForAssertion(() => Assert.Single(page.FindAll("tbody tr")));
        Assert.Contains("Il ricambio arriva lunedì.", page.Find("tbody").TextContent);

        // Clears the plate search before searching by dossier number, so the plate text cannot
        // narrow the next result.
        Search(page, "AA000BB", "");
        Search(page, "12345", "1003");
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("tbody tr").Count));

        // Pages through the view model directly: with no filter, page 2 of size 2 keeps TotalCount
        // at 3 while holding only the one remaining message (3 - 2 = 1).
        var viewModel = context.Get<IAuctionMessagesViewModel>();
        viewModel.SearchBy = AuctionMessagesSearchBy.none;
        await viewModel.RetrieveMessagesAsync(2, 2);
        Assert.Equal((3, 1), (viewModel.AuctionMessagesPagedList.TotalCount, viewModel.AuctionMessagesPagedList.Count));

        // ManagerMessages true switches the page to the manager threads, which are expected to
        // hold a single row.
        var manager = context.RenderWithProviders<AuctionMessages>(("ManagerMessages", true));
        manager.WaitForAssertion(() => Assert.Contains("Verificare la franchigia", manager.Markup));
        Assert.Single(manager.FindAll("tbody tr"));
    }

    [Fact]
    public async Task TheChosenPageSizeStaysAfterASearchOrAFilter()
    {
        await using var context = await SupervisorAsync();
        var messages = context.RenderWithProviders<AuctionMessages>(("ManagerMessages", false));
        messages.WaitForAssertion(() => Assert.Equal(3, messages.FindAll("tbody tr").Count));
        // Keeps the MudTable instance so RowsPerPage can be set and read back; SetRowsPerPage goes
        // through InvokeAsync because it changes component state on the renderer.
        var messageTable = messages.FindComponent<MudTable<sellavan.Shared.Models.AuctionMessageInfo>>().Instance;
        await messages.InvokeAsync(() => messageTable.SetRowsPerPage(20));
        Search(messages, "AA000BB", "dk234hj");
        messages.WaitForAssertion(() => Assert.Single(messages.FindAll("tbody tr")));
        Assert.Equal(20, messageTable.RowsPerPage);

        var orders = context.RenderWithProviders<PartsOrders>();
        orders.WaitForAssertion(() => Assert.Equal(2, orders.FindAll("tbody tr").Count));
        var orderTable = orders.FindComponent<MudTable<sellavan.Shared.Models.PartsOrderInfo>>().Instance;
        await orders.InvokeAsync(() => orderTable.SetRowsPerPage(20));
        // The switch widens the list from open orders to all orders, 2 rows to 3, and the table
        // must keep its page size of 20 after reloading.
        orders.Find(".mud-switch input").Change(true);
        orders.WaitForAssertion(() => Assert.Equal(3, orders.FindAll("tbody tr").Count));
        Assert.Equal(20, orderTable.RowsPerPage);
    }

    [Fact]
    public async Task ADossierNumberThatIsNotANumberFindsNothing()
    {
        await using var context = await SupervisorAsync();
        var page = context.RenderWithProviders<AuctionMessages>(("ManagerMessages", false));
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count));

        // Dossier number text that does not parse finds no rows and leaves DossierNumber at 0
        // instead of failing.
        Search(page, "12345", "abc");

        page.WaitForAssertion(() => Assert.Empty(page.FindAll("tbody tr")));
        Assert.Equal(0, context.Get<IAuctionMessagesViewModel>().DossierNumber);
    }

    [Fact]
    public async Task MarkingAMessageReadLowersTheUnreadCount()
    {
        await using var context = await SupervisorAsync();
        var page = context.RenderWithProviders<AuctionMessages>(("ManagerMessages", false));
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count));

        // The first row's button marks its message read; the test expects that row to be the
        // message with Id 3.
        page.FindAll("tbody tr")[0].QuerySelector("button")!.Click();

        page.WaitForAssertion(() => Assert.True(context.Store.AuctionMessages.Single(e => e.Id == 3).Readed));
        // The counters come from the service and not from the page, so they reflect stored state:
        // one unread ordinary message and one unread manager message are left.
        var counters = await context.Get<IAuctionMessageService>().GetMessagesCounters();
        Assert.Equal((1, 1), (counters.UnreadedMessages, counters.UnreadedManagerMessages));
    }

    [Fact]
    public async Task AMessageRowOpensItsDossier()
    {
        await using var context = await SupervisorAsync();
        var page = context.RenderWithProviders<AuctionMessages>(("ManagerMessages", false));
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count));

        // Clicking the sixth cell of the third row opens that message's dossier; the row is
        // expected to be message 1, which opening also marks as read.
        page.FindAll("tbody tr")[2].QuerySelectorAll("td")[5].Click();

        // The URI carries the dossier's internal Id, not its number 1003, so the Id is looked up
        // from the context.
        context.WaitUntil(() => context.Uri.EndsWith("/dossierdetail/" + context.Dossier(1003).DossierInfo.Id));
        Assert.True(context.Store.AuctionMessages.Single(e => e.Id == 1).Readed);
    }

    [Fact]
    public async Task AnOrderIsCreatedFromARepairersEstimateAndItsMailsRecorded()
    {
        await using var context = await SupervisorAsync();
        var id = context.Dossier(1005).DossierInfo.Id;
        // The page is rendered directly, so DossierId is passed as a parameter besides setting the
        // URI the page would have when reached by navigation.
        context.Get<Microsoft.AspNetCore.Components.NavigationManager>().NavigateTo($"/dossierdetail/{id}");
        var page = context.RenderWithProviders<DossierDetailForSupervisor>(("DossierId", id));
        page.WaitForAssertion(() => Assert.Contains("Ordina ricambi", page.Markup));

        // Opens the order dialog, waits for the supplier list, picks the Ricambi Italia row and
        // then confirms with Crea ordine; each wait lets the dialog render before the next lookup.
        page.FindAll("button").First(e => e.TextContent.Contains("Ordina ricambi")).Click();
        context.WaitForText("AutoParts Nord");
        context.FindAllEverywhere(".mud-dialog tbody tr").First(e => e.TextContent.Contains("Ricambi Italia")).Click();
        context.WaitForText("Crea ordine");
        context.FindAllEverywhere(".mud-dialog button").Single(e => e.TextContent.Contains("Crea ordine")).Click();

        // Creating the order also validates the repairer's estimate, so both snackbars are
        // expected.
        page.WaitForAssertion(() => Assert.Contains(context.Get<ISnackbar>().ShownSnackbars, e => e.Message == "Ordine creato"));
        Assert.Contains(context.Get<ISnackbar>().ShownSnackbars, e => e.Message == "Validato il preventivo del riparatore Carrozzeria Rossi");
        // The new order is the last one in the store, Id 4 after orders 1 to 3, with a total of
        // 224.40 over two parts.
        var order = context.Store.PartsOrders.Last();
        Assert.Equal((4, "Ricambi Italia", 224.40m, 2), (order.Id, order.SupplierName, order.TotalAmount, order.Parts.Count));
        Assert.Equal(9, context.Dossier(1005).DossierInfo.AuctionStatus);
        // Two mails are expected in the outbox for the repairer dossier the order belongs to.
        Assert.Equal(2, context.Store.Outbox.Count(e => e.DossierId == order.RepairerDossierId));
        page.WaitForAssertion(() => Assert.Contains("Ordine 4 - Ricambi Italia", page.Markup));
        var orders = context.RenderWithProviders<PartsOrders>();
        // The new order then appears in the open orders list, found by its text 10051.
        orders.WaitForAssertion(() => Assert.Contains("10051", orders.Find("tbody").TextContent));
    }

    [Fact]
    public async Task OrdersAreFilteredBySupplierClosingPeriodAndDossierNumber()
    {
        await using var context = await SupervisorAsync();
        var viewModel = context.Get<IPartsOrdersViewModel>();
        await viewModel.Initialize();
        // Reloads the first page of up to ten orders and returns their ids sorted, so the asserts
        // do not depend on row order.
        async Task<int[]> Orders()
        {
            await viewModel.RetrieveOrdersAsync(1, 10);
            return viewModel.OrdersPagedList.Select(e => e.OrderId).Order().ToArray();
        }

        // By default only orders 1 and 3 are listed; setting AllOrders also brings in order 2.
        Assert.Equal(new[] { 1, 3 }, await Orders());
        viewModel.AllOrders = true;
        Assert.Equal(new[] { 1, 2, 3 }, await Orders());
        // Filters stack, since each assignment stays set, so SupplierId is put back to 0 before
        // the closing-date range is applied.
        viewModel.SupplierId = 2;
        Assert.Equal(new[] { 2 }, await Orders());
        viewModel.SupplierId = 0;
        viewModel.DateFrom = new DateTime(2026, 11, 18);
        viewModel.DateTo = new DateTime(2026, 11, 19);
        // The closing dates 18 to 19 November 2026 leave only order 3.
        Assert.Equal(new[] { 3 }, await Orders());
        viewModel.DossierNumber = 1006;
        Assert.Equal(new[] { 1 }, await Orders());
    }

    [Fact]
    public async Task ExcelHoldsTheFilteredOrders()
    {
        await using var context = await SupervisorAsync();
        var viewModel = context.Get<IPartsOrdersViewModel>();
        await viewModel.Initialize();
        viewModel.AllOrders = true;
        viewModel.VehiclePlate = "gp456tu";

        // The export applies the same filters as the list, here all orders and plate gp456tu,
        // which leaves only order 2.
        var file = await viewModel.GetOrdersExcel();

        // The file arrives as Base64; MiniExcel reads it with the first row as headers and gives
        // numeric cells back as double, hence the casts and the 2d and 150d.
        using var stream = new MemoryStream(Convert.FromBase64String(file.Base64String));
        var row = Assert.Single(stream.Query(useHeaderRow: true).Cast<IDictionary<string, object>>());
        Assert.Equal((2d, "AutoParts Nord", 150d), ((double)row["Nr ordine"], (string)row["Fornitore"], (double)row["Totale concordato"]));
    }

    [Fact]
    public async Task TheOrderDetailShowsItsPartsAndLeadsToTheDossier()
    {
        await using var context = await SupervisorAsync();
        var page = context.RenderWithProviders<PartsOrderDetail>(("OrderId", 1));
        page.WaitForAssertion(() => Assert.Contains("Fanale posteriore sx", page.Markup));
        Assert.Contains("Ricambi Italia", page.Markup);

        // The first icon button on the detail page leads to the order's dossier, 1006.
        page.FindAll("button").First(e => e.ClassList.Contains("mud-icon-button")).Click();

        context.WaitUntil(() => context.Uri.EndsWith("/dossierdetail/" + context.Dossier(1006).DossierInfo.Id));
    }

    [Fact]
    public async Task ClosingAnOrderTakesItOutOfTheOpenOrders()
    {
        await using var context = await SupervisorAsync();
        var page = context.RenderWithProviders<PartsOrders>();
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("tbody tr").Count));

        // Finds order 1's row by its text 10061 and opens the close dialog from the row's button.
        page.FindAll("tbody tr").Single(e => e.TextContent.Contains("10061")).QuerySelector("button")!.Click();
        context.WaitForText("Chiudi ordine");
        var viewModel = context.Get<IClosePartsOrderViewModel>();
        // The model is null until the dialog has loaded order 1, so it is edited only after that.
        context.WaitUntil(() => viewModel.ClosePartsOrderModel?.OrderId == 1);
        // Sets the amount and the delivery date on the view model directly instead of through the
        // dialog's inputs.
        viewModel.ClosePartsOrderModel.TotalAmountAgreed = 450m;
        viewModel.ClosePartsOrderModel.DeliveryDate = DateTime.Today;
        // An exact trimmed match clicks only the button whose whole text is Chiudi ordine.
        context.FindAllEverywhere(".mud-dialog button").Single(e => e.TextContent.Trim() == "Chiudi ordine").Click();

        // Once the order is closed, the open list drops from two rows to one, and the stored order
        // keeps the agreed amount, the delivery date and a closing date.
        page.WaitForAssertion(() => Assert.Single(page.FindAll("tbody tr")));
        var order = context.Store.PartsOrders.Single(e => e.Id == 1);
        Assert.Equal((450m, DateTime.Today), (order.TotalAmountAgreed, order.DeliveryDate));
        Assert.NotNull(order.ClosingDate);
    }
}
