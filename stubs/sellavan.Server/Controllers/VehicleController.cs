// Stand-in back end: other vehicle info from the uploaded CSV, and the tyres on board, by plate.
using System.Globalization;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.HttpRequestModels.Vehicles;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class VehicleController(Store store) : ControllerBase
{
    private static readonly string[] TyreCodes = [SendTyreOnBoardRequestModel.Summery, SendTyreOnBoardRequestModel.Winter, SendTyreOnBoardRequestModel.FourSeasons];

    [HttpGet]
    public OtherVehicleInfoFromCsv? GetOtherVehicleInfo(string? plate)
    {
        lock (store) return store.OtherVehicleInfos.FirstOrDefault(e => string.Equals(e.Plate, plate?.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    [HttpGet]
    public string? GetTyreOnBoard(string? plate)
    {
        lock (store) return store.TyresOnBoard.GetValueOrDefault(plate?.Trim().ToUpper() ?? "");
    }

    [HttpPost]
    public StringJsonResult SendTyreOnBoard(SendTyreOnBoardRequestModel model)
    {
        if (string.IsNullOrWhiteSpace(model.Plate) || !TyreCodes.Contains(model.TyreOnBoard))
        {
            return new StringJsonResult { Result = "Targa o gomme non valide.", ErrorLevel = 2 };
        }
        lock (store) store.TyresOnBoard[model.Plate.Trim().ToUpper()] = model.TyreOnBoard;
        return new StringJsonResult { Result = "" };
    }

    /// <summary>
    /// Rows of plate, model code, vehicle type and up to five infos, split by "," or ";", with or
    /// without a header; each row replaces what its plate had.
    /// </summary>
    [HttpPost]
    public StringJsonResult UploadOtherVehicleInfoCsv(UploadOtherVehicleInfoCsvModel model)
    {
        List<OtherVehicleInfoFromCsv> rows;
        try
        {
            var text = Encoding.UTF8.GetString(Convert.FromBase64String(model.Base64File ?? ""));
            var configuration = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                HasHeaderRecord = false,
                DetectDelimiter = true,
                DetectDelimiterValues = [",", ";"],
                // Plate, model code and vehicle type are required; the infos may be left out.
                MissingFieldFound = args =>
                {
                    if (args.Index < 3)
                        throw new CsvHelper.MissingFieldException(args.Context, $"Riga {args.Context.Parser!.Row}: mancano targa, modello o tipo veicolo.");
                }
            };
            using var reader = new CsvReader(new StringReader(text), configuration);
            rows = reader.GetRecords<OtherVehicleInfoFromCsv>()
                .Where(e => !string.Equals(e.Plate, "Plate", StringComparison.OrdinalIgnoreCase) && !string.Equals(e.Plate, "Targa", StringComparison.OrdinalIgnoreCase))
                .ToList();
        }
        catch (FormatException)
        {
            return new StringJsonResult { Result = "Il file non è leggibile.", ErrorLevel = 2 };
        }
        catch (CsvHelperException e)
        {
            return new StringJsonResult { Result = e.Message.Split(Environment.NewLine)[0], ErrorLevel = 2 };
        }
        if (rows.Count == 0 || rows.Any(e => string.IsNullOrWhiteSpace(e.Plate)))
        {
            return new StringJsonResult { Result = "Il file non contiene righe con una targa.", ErrorLevel = 2 };
        }
        lock (store)
        {
            foreach (var row in rows)
            {
                row.Plate = row.Plate.Trim().ToUpper();
                store.OtherVehicleInfos.RemoveAll(e => e.Plate == row.Plate);
                store.OtherVehicleInfos.Add(row);
            }
        }
        return new StringJsonResult { Result = "" };
    }
}
