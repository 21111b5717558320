/*
 * Checks the statistics page, the Excel reports of IStatisticViewModel and the supervisors'
 * dashboard, with each test signed in as the supervisor. Reports come back as Base64 Excel files,
 * which Numbers decodes with MiniExcel and reduces to a sorted array of one numeric column, so
 * each assert compares sets of dossier or order numbers. Dashboard tests click chips, switches and
 * checkboxes, then read the chart data or the Attesa count, and they cross-check the figures on
 * data fetched from IDashboardHttpRepository directly.
 */
using Bunit;
using MiniExcelLibs;
using sellavan.Client.Components;
using sellavan.Client.Pages;
using sellavan.Client.Services;
using sellavan.Client.ViewModels;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Tests;

/// <summary>
/// The statistics and the supervisors' dashboard.
/// </summary>
public class StatisticsAndDashboardTests
{
    /// <summary>
    /// The report period runs from 1 November to 31 December 2026.
    /// </summary>
    private static readonly DateTime November = new(2026, 11, 1);
    private static readonly DateTime December = new(2026, 12, 31);

    private static async Task<AppTestContext> SupervisorAsync()
    {
        var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        return context;
    }

    /// <summary>
    /// MiniExcel returns numeric cells as double, so each value is cast to double and then to int;
    /// the column defaults to Numero, and sorting makes row order irrelevant.
    /// </summary>
    private static int[] Numbers(Base64FileResult file, string column = "Numero")
    {
        using var stream = new MemoryStream(Convert.FromBase64String(file.Base64String));
        return stream.Query(useHeaderRow: true).Cast<IDictionary<string, object>>().Select(e => (int)(double)e[column]).Order().ToArray();
    }

    /// <summary>
    /// Sets the period on the view model and returns it; the tests rely on Get returning the same
    /// instance the rendered page uses.
    /// </summary>
    private static IStatisticViewModel Period(AppTestContext context)
    {
        var viewModel = context.Get<IStatisticViewModel>();
        viewModel.DateFrom = November;
        viewModel.DateTo = December;
        return viewModel;
    }

    [Fact]
    public async Task MonthlyCountersCountTheOpenedAndTheWorkedDossiers()
    {
        await using var context = await SupervisorAsync();
        Period(context);
        var page = context.RenderWithProviders<Statistics>();
        page.WaitForAssertion(() => Assert.Contains("Pratiche lavorate", page.Markup));

        // Clicking Aggiorna loads the monthly counters for the period set earlier.
        page.FindAll("button").Single(e => e.TextContent.Contains("Aggiorna")).Click();

        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("tbody tr").Count));
        var counters = context.Get<IStatisticViewModel>().StatisticDossiersCounters.Select(e => (e.Period, e.Totals, e.Worked));
        // One row per month: November has 9 opened and 6 worked, December 4 opened and none
        // worked.
        Assert.Equal([("11/2026", 9, 6), ("12/2026", 4, 0)], counters);
    }

    [Fact]
    public async Task AReportByTypeHoldsItsDossiersAndTheRepairersOnlyTheirs()
    {
        await using var context = await SupervisorAsync();
        var viewModel = Period(context);

        Assert.Equal(new[] { 1006, 1007, 1008, 1009, 1010, 1012 }, Numbers(await viewModel.GetStatistic(StatisticType.Validated, November, December)));
        // The extra argument 3 narrows the validated report to one repairer's dossiers, 4 of the
        // 6.
        Assert.Equal(new[] { 1008, 1009, 1010, 1012 }, Numbers(await viewModel.GetStatistic(StatisticType.Validated, November, December, 3)));
        // The parts orders report has no Numero column, so it is read by its Nr ordine column.
        Assert.Equal(new[] { 1 }, Numbers(await viewModel.GetStatistic(StatisticType.PartsOrders, November, December, 1), "Nr ordine"));
    }

    [Fact]
    public async Task AMonthlySummaryHoldsTheDossiersWorkedThatMonth()
    {
        await using var context = await SupervisorAsync();

        // The summary is asked for by month and year, and 11/2026 holds the same six dossiers as
        // the validated report.
        var file = await Period(context).GetStatistic(SummaryStatisticType.WorkedSummary, 11, 2026);

        Assert.Equal([1006, 1007, 1008, 1009, 1010, 1012], Numbers(file));
    }

    [Fact]
    public async Task TheExtraFilterReportHoldsTheDossiersOfTheFilter()
    {
        await using var context = await SupervisorAsync();
        var viewModel = Period(context);

        // Extra filter 1 over the period, with the flag set, gives dossiers 1005 and 1006 and a
        // sheet that includes a Manodopera column.
        var file = await viewModel.GetStatisticByExtraFilter(1, viewModel.DateFrom, viewModel.DateTo, true);

        Assert.Equal([1005, 1006], Numbers(file));
        using var stream = new MemoryStream(Convert.FromBase64String(file.Base64String));
        Assert.Contains("Manodopera", stream.GetColumns(useHeaderRow: true));
    }

    [Fact]
    public async Task TheInvoiceReportHoldsTheDossiersInvoicedInThePeriod()
    {
        await using var context = await SupervisorAsync();
        var viewModel = Period(context);

        Assert.Equal(new[] { 1008, 1010 }, Numbers(await viewModel.GetInvoiceReport(viewModel.DateFrom, viewModel.DateTo)));
        // Moving the start to 1 December leaves out dossier 1010 and keeps 1008.
        viewModel.DateFrom = new DateTime(2026, 12, 1);
        Assert.Equal(new[] { 1008 }, Numbers(await viewModel.GetInvoiceReport(viewModel.DateFrom, viewModel.DateTo)));
    }

    [Fact]
    public async Task TheDashboardFollowsTheChosenSupervisorsStatusesAndTypes()
    {
        await using var context = await SupervisorAsync();
        var page = context.RenderWithProviders<Dashboard>();
        page.WaitForAssertion(() => Assert.Contains("Attesa (2)", page.Markup));

        // A status chip takes its dossiers out of the repairers' chart.
        double Vendors() => page.FindComponents<MudBlazor.MudChart>()[0].Instance.ChartSeries[0].Data.Sum();
        // Takes the total of the first chart's first series before any chip changes, as the
        // baseline for the later comparisons.
        var all = Vendors();
        page.FindAll(".mud-chip").First(e => e.TextContent.StartsWith("Prev. validati")).Click();
        page.WaitForAssertion(() => Assert.True(Vendors() < all));

        // Switching the supervisors off and on brings the chips back selected, and the chart counts them.
        page.FindComponent<DashboardSupervisors>().Find(".mud-switch input").Change(false);
        page.FindComponent<DashboardSupervisors>().Find(".mud-switch input").Change(true);
        page.WaitForAssertion(() => Assert.Equal(all, Vendors()));

        // The first box is the first supervisor's.
        page.FindAll(".mud-checkbox input")[0].Change(false);
        // With the first supervisor unchecked, the Attesa count falls from 2 to 1.
        page.WaitForAssertion(() => Assert.Contains("Attesa (1)", page.Markup));

        // Reads the dashboard data through the repository without the page and builds the view for
        // both supervisors.
        var data = await context.Get<IDashboardHttpRepository>().GetDashboardData(November, December, null);
        var both = data.GetDashboardForUsers(["supervisore", "supervisore2"]);
        // Counters with status 200 are left out, and the remaining statuses add up to 10 dossiers.
        Assert.Equal(10, both.Counters.Where(e => e.Status != 200).Sum(e => e.DossierCount));
        // With the status list [9], Carrozzeria Rossi comes first with a count of 1.
        Assert.Equal("Carrozzeria Rossi", both.GetTopVendors([9]).First().RepairerName);
        Assert.Equal(1, both.GetTopVendors([9]).First().Counter);
        // Grouping by type gives a single group for type 3, and six dossiers across the six types
        // listed.
        Assert.Single(both.GetSupervisorsCountersGroupedByDossierType([3]));
        Assert.Equal(6, both.GetSupervisorsCountersGroupedByDossierType([1, 2, 7, 8, 3, 10]).Sum(e => e.DossiersTotal));
    }

    [Fact]
    public async Task AfterTheSelectAllSwitchesTheBoxesShowTheSelection()
    {
        await using var context = await SupervisorAsync();
        var page = context.RenderWithProviders<Dashboard>();
        page.WaitForAssertion(() => Assert.Contains("Attesa (2)", page.Markup));
        var supervisors = page.FindComponent<DashboardSupervisors>();
        var types = page.FindComponent<DashboardDossierTypes>();

        // Supervisors off, then types off and on again: with no supervisor selected no Attesa
        // count shows, while every type box is checked.
        supervisors.Find(".mud-switch input").Change(false);
        types.Find(".mud-switch input").Change(false);
        types.Find(".mud-switch input").Change(true);

        page.WaitForAssertion(() => Assert.DoesNotContain("Attesa (", page.Markup));
        Assert.All(supervisors.FindAll(".mud-checkbox input"), e => Assert.False(e.HasAttribute("checked")));
        Assert.All(types.FindAll(".mud-checkbox input"), e => Assert.True(e.HasAttribute("checked")));
        // Checking the first supervisor again brings back its count of 1.
        supervisors.FindAll(".mud-checkbox input")[0].Change(true);
        page.WaitForAssertion(() => Assert.Contains("Attesa (1)", page.Markup));
    }

    [Fact]
    public async Task TheValidatedDossiersExportHoldsTheChosenTypesAndSupervisors()
    {
        await using var context = await SupervisorAsync();

        // Asks the repository directly for the type 1 dossiers validated by supervisore2 in the
        // period, which are expected to be 1008 and 1010.
        var file = await context.Get<IDashboardHttpRepository>().GetValidateDossiers(new GetValidateDossiersRequestModel
        {
            DateFrom = November, DateTo = December, DossierTypes = [1], Supervisors = ["supervisore2"]
        });

        Assert.Equal([1008, 1010], Numbers(file));
    }
}
