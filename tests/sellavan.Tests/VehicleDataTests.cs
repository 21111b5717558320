/*
 * Covers the CSV uploads page and the tyres on board component, each test with its own context
 * signed in as the supervisor. Files are passed to the page's InputFile components by index, and
 * the results are checked through snackbars and by reading the data back from services or the
 * context's store.
 */
using System.Text;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using sellavan.Client.Components;
using sellavan.Client.Pages;
using sellavan.Client.Services;

namespace sellavan.Tests;

/// <summary>
/// The uploads page and the vehicle's other info and tyres.
/// </summary>
public class VehicleDataTests
{
    /// <summary>
    /// Input 0 takes the vehicle info upload and input 1 the PO upload; the text is sent as a file
    /// named dati.csv.
    /// </summary>
    private static void Upload(IRenderedComponent<Uploads> page, int input, string text) =>
        page.FindComponents<InputFile>()[input].UploadFiles(InputFileContent.CreateFromText(text, "dati.csv"));

    [Fact]
    public async Task OtherVehicleInfoFromTheUploadedCsvIsGivenByPlateAndABadFileIsExplained()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        var page = context.RenderWithProviders<Uploads>();
        var snackbar = context.Get<ISnackbar>();

        // Semicolon-separated with a header row; the plate is uploaded in lower case and read back
        // by its upper-case form, and type L comes back as LEASING.
        Upload(page, 0, "Targa;Modello;Tipo;Info1\nez789fg;PANDA-H;L;Gancio traino\n");
        page.WaitForAssertion(() => Assert.Contains(snackbar.ShownSnackbars, e => e.Message == "File inviato correttamente."));
        var info = await context.Get<IVehicleService>().GetOtherVehicleInfo("EZ789FG");
        Assert.Equal(("PANDA-H", "LEASING", "Gancio traino"), (info!.ModelCode, info.VehicleType, info.Info1));

        snackbar.Clear();
        // A row with only a plate and a model is rejected with a message that explains what is
        // missing, and the data from the earlier upload stays.
        Upload(page, 0, "EZ789FG;PANDA-H\n");
        page.WaitForAssertion(() => Assert.Contains(snackbar.ShownSnackbars, e => e.Message.Contains("mancano targa, modello o tipo veicolo")));
        Assert.Equal("PANDA-H", (await context.Get<IVehicleService>().GetOtherVehicleInfo("EZ789FG"))!.ModelCode);
    }

    [Fact]
    public async Task TheUploadedPoShowsInTheDossierNumber()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        var page = context.RenderWithProviders<Uploads>();

        // A header and one row linking dossier 1003 to PO 4500123, which the dossier then shows as
        // 1003 (PO-4500123).
        Upload(page, 1, "Pratica;PO\n1003;4500123\n");

        page.WaitForAssertion(() => Assert.Contains(context.Get<ISnackbar>().ShownSnackbars, e => e.Message == "File inviato correttamente."));
        Assert.Equal("1003 (PO-4500123)", context.Dossier(1003).DossierInfo.DossierNumberWithPO_Number);
    }

    [Fact]
    public async Task TyresOnBoardAreSavedAndReadBack()
    {
        await using var context = new AppTestContext();
        await context.SignInAsync("supervisore", "super123");
        var component = context.RenderWithProviders<TyreOnBoardComponent>(("Plate", "DK234HJ"));

        // The third radio button stands for F, and choosing it saves the value for the plate with
        // no further action.
        component.FindAll("input[type=radio]")[2].Click();

        component.WaitForAssertion(() => Assert.Equal("F", context.Store.TyresOnBoard.GetValueOrDefault("DK234HJ")));
        // A fresh render for the same plate must load F back as the radio group's value.
        var again = context.RenderWithProviders<TyreOnBoardComponent>(("Plate", "DK234HJ"));
        again.WaitForAssertion(() => Assert.Equal("F", again.FindComponent<MudRadioGroup<string>>().Instance.Value));
    }
}
