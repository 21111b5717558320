// Stand-in back end: the files it answers (Excel through MiniExcel, PDF through PdfPig), base64-encoded.
using System.Globalization;
using MiniExcelLibs;
using sellavan.Shared.Models;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace sellavan.Server;

public static class Files
{
    private static readonly CultureInfo Italian = CultureInfo.GetCultureInfo("it-IT");

    /// <summary>
    /// An .xlsx with one sheet of the rows, their keys as the header.
    /// </summary>
    public static Base64FileResult Excel(IEnumerable<Dictionary<string, object?>> rows)
    {
        using var stream = new MemoryStream();
        stream.SaveAs(rows.ToList());
        return new Base64FileResult { Base64String = Convert.ToBase64String(stream.ToArray()) };
    }

    public static Base64FileResult DossiersExcel(Store store, IEnumerable<Dossier> dossiers) =>
        Excel(dossiers.OrderByDescending(e => e.Info.CreationDate).Select(store.ToInfo).Select(e => new Dictionary<string, object?>
        {
            ["Numero"] = e.Number,
            ["Stato"] = e.AuctionStatus,
            ["Tipo"] = e.Type.ToString(),
            ["Targa"] = e.VehiclePlate,
            ["Marca"] = e.VehicleMake,
            ["Modello"] = e.VehicleModel,
            ["Centro"] = e.Location,
            ["Riparatore"] = e.Repairer,
            ["Apertura"] = e.OpenedDate,
            ["Validazione"] = e.ValidationDate,
            ["Consegna prevista"] = e.ExpectedDeliveryDate,
            ["Totale validato"] = e.ValidatedTotalAmount,
            ["Allegati"] = e.AttachmentsCounter
        }));

    /// <summary>
    /// One A4 page: the estimate's header, its rows and its totals.
    /// </summary>
    public static string EstimatePdf(DossierDetail.DamageEstimate estimate)
    {
        var document = new PdfDocumentBuilder();
        var page = document.AddPage(PageSize.A4);
        var font = document.AddStandard14Font(Standard14Font.Helvetica);
        var bold = document.AddStandard14Font(Standard14Font.HelveticaBold);
        var y = 800d;
        void Line(string text, double x = 40, PdfDocumentBuilder.AddedFont? with = null, double size = 10)
        {
            page.AddText(text, size, new PdfPoint(x, y), with ?? font);
        }

        Line($"Preventivo pratica {estimate.DossierNumber} - Targa {estimate.Plate}", with: bold, size: 14);
        y -= 20;
        Line($"Riparatore: {estimate.RepairerName}");
        y -= 14;
        Line($"Consegna prevista: {estimate.DeliveryDate:dd/MM/yyyy}   Note: {estimate.Note}");
        y -= 24;
        foreach (var (header, x) in new[] { ("Codice", 40d), ("Descrizione", 130d), ("Q.ta", 340d), ("Prezzo", 390d), ("Sconto", 450d), ("Netto", 510d) })
            Line(header, x, bold);
        foreach (var row in estimate.EstimateDetails)
        {
            y -= 14;
            Line(row.Partnumber ?? "", 40);
            Line(row.Description ?? "", 130);
            Line(row.Quantity.ToString("N0", Italian), 340);
            Line(row.Price.ToString("N2", Italian), 390);
            Line(row.Discount1.ToString("N0", Italian) + "%", 450);
            Line(row.RowTotal.ToString("N2", Italian), 510);
        }
        y -= 24;
        foreach (var (label, amount) in new[] { ("Ricambi", estimate.PartsAmount), ("Manodopera", estimate.LabourAmount), ("Materiali", estimate.MaterialAmount), ("Smaltimento", estimate.GarbageAmount), ("Totale", estimate.TotalAmount) })
        {
            Line(label, 390, label == "Totale" ? bold : null);
            Line(amount.ToString("N2", Italian) + " EUR", 480, label == "Totale" ? bold : null);
            y -= 14;
        }
        return Convert.ToBase64String(document.Build());
    }

    /// <summary>
    /// A date as the browser's culture writes it: in the request's languages first, then it-IT,
    /// en-US or an invariant one.
    /// </summary>
    public static DateTime? ParseDate(string? text, IEnumerable<string> languages)
    {
        var requested = languages.Select(e => CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => string.Equals(c.Name, e, StringComparison.OrdinalIgnoreCase)));
        foreach (var culture in requested.OfType<CultureInfo>().Concat([Italian, CultureInfo.GetCultureInfo("en-US"), CultureInfo.InvariantCulture]))
        {
            if (DateTime.TryParse(text, culture, DateTimeStyles.None, out var date))
                return date;
        }
        return null;
    }
}
