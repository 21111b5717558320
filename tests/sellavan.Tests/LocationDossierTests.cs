/*
 * Opens the location's dossier page as "roma" and checks the vehicle lookup, attachments, sending
 * to the supervisor and deletion. Results are read from the DossierDetail held by
 * IDossierForLocationViewModel, or from the Store. Dialogs and list popovers render in the
 * providers outside the page's component, so they are found through the context's markup.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using sellavan.Client.Components;
using sellavan.Client.Pages;
using sellavan.Client.ViewModels;
using sellavan.Shared.Models;

namespace sellavan.Tests;

/// <summary>
/// The location's dossier page: vehicle lookup, photos, sending and deleting.
/// </summary>
public class LocationDossierTests
{
    /// <summary>
    /// Waits for the send button's text, ignoring case, before returning. The caller disposes the
    /// context.
    /// </summary>
    private static async Task<(AppTestContext Context, IRenderedComponent<DossierForLocation> Page)> OpenDossier(int number)
    {
        var context = new AppTestContext();
        await context.SignInAsync("roma", "roma123");
        var page = context.RenderWithProviders<DossierForLocation>(("DossierId", context.Dossier(number).DossierInfo.Id));
        page.WaitForAssertion(() => Assert.Contains("Invia al supervisore", page.Markup, StringComparison.OrdinalIgnoreCase));
        return (context, page);
    }

    /// <summary>
    /// Returns the DossierDetail that the page loaded into the view model.
    /// </summary>
    private static DossierDetail Detail(AppTestContext context) => context.Get<IDossierForLocationViewModel>().DossierDetail!;

    /// <summary>
    /// Relies on markup order. The plate field is the first input that is not the file input, and
    /// the search is the first icon button.
    /// </summary>
    private static void SearchFleet(IRenderedComponent<DossierForLocation> page, string plate)
    {
        page.FindAll("input").First(e => e.GetAttribute("id") != "fileInput").Change(plate);
        page.FindAll("button").First(e => e.ClassList.Contains("mud-icon-button")).Click();
    }

    [Fact]
    public async Task FleetLookupFillsTheVehicleAndTheDefleetData()
    {
        var (context, page) = await OpenDossier(1001);
        await using var _ = context;

        SearchFleet(page, "GA123BC");
        context.WaitForText("Descrizione dal parco");
        // The plate's fleet lookup offers versions in a popover list. Picking one fills the
        // vehicle, the VIN and the defleet data asserted below.
        context.FindAllEverywhere(".mud-list-item").Single(e => e.TextContent.Trim() == "1.6 Diesel 120cv").Click();

        page.WaitForAssertion(() => Assert.Equal("1.6 Diesel 120cv", Detail(context).DossierVehicle.VersionDes));
        var detail = Detail(context);
        Assert.Equal(("Fiat", "Panda", 1012), (detail.DossierVehicle.MakeDes, detail.DossierVehicle.ModelDes, detail.DossierVehicle.VersionCode));
        Assert.Equal("ZFA31200000123456", detail.DossierVehicle.VinNumber);
        Assert.Equal(1, detail.DossierVehicle.SubType);
        Assert.Equal(("Rientro programmato", "CT-88231", 41250), (detail.DefleetDataInfo.DefleetInfo, detail.DefleetDataInfo.ContractID, detail.DefleetDataInfo.Km));
    }

    [Fact]
    public async Task AnUnknownPlateLeadsToTheCatalogueSelection()
    {
        var (context, page) = await OpenDossier(1001);
        await using var _ = context;

        SearchFleet(page, "ZZ000ZZ");
        context.WaitForText("Procedere con la selezione manuale del veicolo.");
        // An unknown plate opens the catalogue dialog, and its last input is the model search.
        context.FindAllEverywhere(".mud-dialog input").Last().Input("golf");
        context.WaitForText("Volkswagen Golf");
        context.FindAllEverywhere(".mud-list-item").First(e => e.TextContent.Contains("Volkswagen Golf")).Click();
        // The versions appear once Golf has been picked.
        context.WaitForText("Berlina 5p 1.6 Diesel 120cv");
        // Picking the same model again keeps its versions.
        context.FindAllEverywhere(".mud-list-item").First(e => e.TextContent.Contains("Volkswagen Golf")).Click();
        context.FindAllEverywhere(".mud-list-item").Single(e => e.TextContent.Trim() == "Berlina 5p 1.6 Diesel 120cv").Click();

        page.WaitForAssertion(() => Assert.Equal("Golf", Detail(context).DossierVehicle.ModelDes));
        // The version picked sets the make's name and code and the version code on the vehicle.
        Assert.Equal(("Volkswagen", 2077, 2012), (Detail(context).DossierVehicle.MakeDes, Detail(context).DossierVehicle.MakeCode, Detail(context).DossierVehicle.VersionCode));
    }

    [Fact]
    public async Task AttachmentsAreUploadedAndDeleted()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("roma", "roma123");
        var dossierId = context.Dossier(1001).DossierInfo.Id;
        var component = context.RenderWithProviders<NewAttachmentsComponent>(("DossierId", dossierId));
        component.WaitForAssertion(() => Assert.Contains("Nessun allegato disponibile", component.Markup));

        // A three-byte PDF is accepted and stored as the dossier's one attachment, shown with the
        // PDF icon.
        component.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary([1, 2, 3], "preventivo.pdf", contentType: "application/pdf"));

        component.WaitForAssertion(() => Assert.Single(context.Dossier(1001).Attachments));
        component.WaitForAssertion(() => Assert.Contains("/assets/icons/pdf_icon.png", component.Markup));
        // A PDF over 5MB is refused with a message, and the page goes on.
        component.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[6 * 1024 * 1024], "grande.pdf", contentType: "application/pdf"));
        component.WaitForAssertion(() => Assert.Contains(context.Get<ISnackbar>().ShownSnackbars, e => e.Message == "Il file grande.pdf supera la dimensione massima di 5MB."));
        Assert.Single(context.Dossier(1001).Attachments);
        // The delete button is found by its error-text class. Deleting it leaves the dossier with
        // no attachments.
        component.FindAll("button").First(e => e.ClassList.Contains("mud-error-text")).Click();
        component.WaitForAssertion(() => Assert.Contains(context.Get<ISnackbar>().ShownSnackbars, e => e.Message == "Allegato cancellato correttamente."));
        Assert.Empty(context.Dossier(1001).Attachments);
    }

    [Fact]
    public async Task SendingWarnsOnceWithoutPhotosThenHandsTheDossierToTheSupervisor()
    {
        var (context, page) = await OpenDossier(1001);
        await using var _ = context;
        var detail = Detail(context);
        // The dossier type and note are filled in directly on the loaded detail before sending.
        detail.DossierInfo.DossierType = 1;
        detail.DossierInfo.Note = "Paraurti da sostituire";
        var send = () => page.FindAll("button").Single(e => e.TextContent.Contains("Invia al supervisore", StringComparison.OrdinalIgnoreCase)).Click();

        // The first send only warns about the missing photos, and status stays 0.
        send();
        page.WaitForAssertion(() => Assert.Contains(context.Get<ISnackbar>().ShownSnackbars, e => e.Message == "Inserire le foto del veicolo."));
        Assert.Equal(0, context.Dossier(1001).DossierInfo.AuctionStatus);

        // The second send goes ahead without photos. It sets status 1 and a creation date and
        // returns to the root.
        send();
        page.WaitForAssertion(() => Assert.Equal(1, context.Dossier(1001).DossierInfo.AuctionStatus));
        Assert.EndsWith("/", context.Uri);
        Assert.NotNull(context.Dossier(1001).DossierInfo.AuctionCreatedDate);

        // The history must record that roma sent the dossier to the supervisor.
        var history = context.RenderWithProviders<DossierHistoryInfoComponent>(("DossierId", detail.DossierInfo.Id));
        history.WaitForAssertion(() => Assert.Contains("inviata al supervisore da roma", history.Markup));
    }

    [Fact]
    public async Task AnUnsentDossierIsDeletedAndASentOneIsRefused()
    {
        var (context, page) = await OpenDossier(1001);
        await using var _ = context;

        page.FindAll("button").Single(e => e.TextContent.Contains("Elimina pratica", StringComparison.OrdinalIgnoreCase)).Click();
        page.WaitForAssertion(() => Assert.Contains(context.Get<ISnackbar>().ShownSnackbars, e => e.Message == "Pratica eliminata correttamente."));
        // After deletion, looking up number 1001 gives null.
        Assert.Null(await context.Get<sellavan.Client.Services.IDossierService>().GetDossierDetail(1001));

        var viewModel = context.Get<IDossierForLocationViewModel>();
        await viewModel.RetrieveDossierDetailAsync(context.Dossier(1002).DossierInfo.Id);
        // Dossier 1002 is not deleted: the view model returns a non-blank refusal, and the dossier
        // is still in the Store.
        var refusal = await viewModel.DeleteDossier();
        Assert.False(string.IsNullOrWhiteSpace(refusal!.Result));
        Assert.Equal(1002, context.Dossier(1002).DossierInfo.DossierNumber);
    }
}
