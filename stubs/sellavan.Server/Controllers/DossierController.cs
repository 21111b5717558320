// Stand-in back end: the dossiers ("pratiche"), their attachments, history and fleet lookup.
using System.Text;
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class DossierController(Store store) : ControllerBase
{
    /// <summary>
    /// The home page's counters, in display order.
    /// </summary>
    private static readonly (int Status, string Label)[] CounterStatuses =
    [
        (1, "Da inviare"), (2, "Attesa"), (3, "Comparazione"), (13, "Prev. ricevuti"), (9, "Prev. validati"),
        (10, "In Authority"), (11, "Validate In"), (14, "Negate In"), (8, "Rientrate"), (7, "OL Rigettato"),
        (20, "Autoapprovazione"), (200, "In ritardo"), (12, "Tutte")
    ];

    private static StringJsonResult Success() => new() { Result = "" };
    private static StringJsonResult Failure(string message) => new() { Result = message, ErrorLevel = 2 };

    private User? CurrentUser => store.FindUser(User);

    private static IEnumerable<DossierCounter> Counters(IEnumerable<Dossier> dossiers) =>
        CounterStatuses.Select(e => new DossierCounter { Status = e.Status, StatusLabel = e.Label, DossierCount = Store.WithStatus(dossiers, e.Status).Count() });

    [HttpGet]
    public IEnumerable<DossierCounter> GetDossiersCounters()
    {
        lock (store) return Counters(store.VisibleParents(CurrentUser)).ToList();
    }

    [HttpPost]
    public IEnumerable<DossierCounter> GetDossiersCountersByRepairer(GetDossiersCountersByRepairerRequestModel model)
    {
        lock (store) return Counters(store.VisibleParents(CurrentUser).Where(e => e.AppointedRepairerIds.Contains(model.RepairerId))).ToList();
    }

    [HttpPost]
    public DossiersWithTotalCount GetDossiersByPlate(GetDossiersByPlateRequestModel model)
    {
        var plate = model.Plate?.Trim() ?? "";
        lock (store) return store.Page(store.VisibleParents(CurrentUser).Where(e => string.Equals(e.Vehicle.Plate?.Trim(), plate, StringComparison.OrdinalIgnoreCase)), model);
    }

    [HttpGet]
    public DossierDetail? GetDossierDetail(string dossierId)
    {
        lock (store)
        {
            var dossier = store.FindDossier(dossierId);
            return dossier == null ? null : store.ToDetail(dossier);
        }
    }

    [HttpGet]
    public DossierDetail? GetDossierDetailByDossierNumber(int dossierNumber)
    {
        lock (store)
        {
            var dossier = store.VisibleParents(CurrentUser).FirstOrDefault(e => e.Info.DossierNumber == dossierNumber);
            return dossier == null ? null : store.ToDetail(dossier);
        }
    }

    /// <summary>
    /// A new, empty dossier of the signed-in location; its id, or "" for a user without a location.
    /// </summary>
    [HttpGet]
    public string CreateDossier()
    {
        var user = CurrentUser;
        if (user?.Role != "Location")
        {
            return "";
        }
        lock (store)
        {
            var dossier = new Dossier
            {
                Location = user.Location,
                Creator = user.UserName,
                Info = new DossierDetail.Info
                {
                    Id = Guid.NewGuid().ToString(),
                    DossierNumber = store.Dossiers.Select(e => e.Info.DossierNumber).DefaultIfEmpty(0).Max() + 1,
                    CreationDate = DateTime.Now
                }
            };
            dossier.AddHistory("creata", user.UserName);
            store.Dossiers.Add(dossier);
            return dossier.Id;
        }
    }

    /// <summary>
    /// Keeps what the location filled in and hands the dossier to the supervisor; "" on success,
    /// else what is missing.
    /// </summary>
    [HttpPost]
    public string SendDossierToSupervisor(SendDossierToSupervisorRequestModel model)
    {
        var detail = model.DossierDetail;
        lock (store)
        {
            var dossier = store.FindDossier(detail?.DossierInfo?.Id);
            if (dossier == null || detail == null)
                return "Pratica non trovata.";
            if (dossier.Info.AuctionCreatedDate != null)
                return "La pratica è già stata inviata al supervisore.";
            if (string.IsNullOrWhiteSpace(detail.DossierVehicle.Plate))
                return "Inserire la targa.";
            if (detail.DossierInfo.DossierType == 0)
                return "Selezionare il tipo pratica.";
            if (string.IsNullOrWhiteSpace(detail.DossierInfo.Note))
                return "Inserire l'intervento richiesto.";

            var vehicle = detail.DossierVehicle;
            dossier.Vehicle.Plate = vehicle.Plate.Trim();
            dossier.Vehicle.TypeCode = vehicle.TypeCode;
            dossier.Vehicle.TypeDes = vehicle.TypeDes;
            dossier.Vehicle.MakeCode = vehicle.MakeCode;
            dossier.Vehicle.MakeDes = vehicle.MakeDes;
            dossier.Vehicle.ModelCode = vehicle.ModelCode;
            dossier.Vehicle.ModelDes = vehicle.ModelDes;
            dossier.Vehicle.VersionCode = vehicle.VersionCode;
            dossier.Vehicle.VersionDes = vehicle.VersionDes;
            dossier.Vehicle.VinNumber = vehicle.VinNumber;
            dossier.Vehicle.RegistrationDate = vehicle.RegistrationDate;
            dossier.Vehicle.Km = vehicle.Km;
            dossier.Vehicle.SubType = vehicle.SubType;
            dossier.Info.DossierType = detail.DossierInfo.DossierType;
            dossier.Info.IsOnRent = detail.DossierInfo.IsOnRent;
            dossier.Info.ARF_Code = detail.DossierInfo.ARF_Code;
            dossier.Info.Note = detail.DossierInfo.Note;
            dossier.Defleet = detail.DefleetDataInfo;
            dossier.Info.AuctionCreatedDate = DateTime.Now;
            dossier.Info.AuctionStatus = 1;
            dossier.AddHistory("inviata al supervisore", CurrentUser?.UserName);
            return "";
        }
    }

    [HttpGet]
    public IEnumerable<DossierDetail.Attachment> GetDossierAttachs(string dossierId)
    {
        lock (store) return store.Attachments.Where(e => e.DossierId == dossierId).ToList();
    }

    /// <summary>
    /// Stores the attachment and answers its id; a file of a type the client does not send
    /// arrives empty and is not stored.
    /// </summary>
    [HttpPost]
    public string SendDossierAttachment(DossierDetail.Attachment attachment)
    {
        if (attachment.DossierId == null || attachment.Name == null || attachment.Base64Image == null)
        {
            return "";
        }
        lock (store)
        {
            attachment.Id = Guid.NewGuid().ToString();
            attachment.Content = null!;
            store.Attachments.Add(attachment);
            store.FindDossier(attachment.DossierId)?.AddHistory($"allegato {attachment.Name} aggiunto", CurrentUser?.UserName);
            return attachment.Id;
        }
    }

    [HttpGet]
    public GetDossierAttachmentsCountResponse GetDossierAttachmentsCounter(string dossierId)
    {
        lock (store) return new GetDossierAttachmentsCountResponse { Count = store.Attachments.Count(e => e.DossierId == dossierId) };
    }

    [HttpGet]
    public StringJsonResult DeleteAttachment(string dossierId, string attachmentId)
    {
        lock (store)
        {
            return store.Attachments.RemoveAll(e => e.DossierId == dossierId && e.Id == attachmentId) > 0
                ? Success()
                : Failure("Allegato non trovato.");
        }
    }

    /// <summary>
    /// Deletes a dossier that has not been sent to the supervisor, with its attachments.
    /// </summary>
    [HttpGet]
    public StringJsonResult DeleteDossier(string dossierId)
    {
        lock (store)
        {
            var dossier = store.FindDossier(dossierId);
            if (dossier == null)
                return Failure("Pratica non trovata.");
            if (dossier.Info.AuctionCreatedDate != null)
                return Failure("La pratica è già stata inviata al supervisore e non può essere eliminata.");
            store.Dossiers.Remove(dossier);
            store.Attachments.RemoveAll(e => e.DossierId == dossierId);
            return Success();
        }
    }

    /// <summary>
    /// The fleet vehicle with that plate (or VIN) and its catalogue candidates; an unknown vehicle
    /// answers no candidates.
    /// </summary>
    [HttpGet]
    public SearchVehiclesResult SearchFleetVehicle(string? plate, string? vin)
    {
        return store.Fleet.FirstOrDefault(e => string.Equals(e.Plate, plate?.Trim(), StringComparison.OrdinalIgnoreCase)
                                               || (!string.IsNullOrWhiteSpace(vin) && string.Equals(e.Vin, vin.Trim(), StringComparison.OrdinalIgnoreCase)))
               ?? new SearchVehiclesResult { Plate = plate?.Trim().ToUpper() };
    }

    [HttpGet]
    public string GetDossierHistoryInfo(string dossierId)
    {
        lock (store) return string.Join("; ", store.FindDossier(dossierId)?.History ?? []);
    }

    /// <summary>
    /// A CSV of "dossier number;PO number" lines (a comma also separates); a header line is skipped.
    /// </summary>
    [HttpPost]
    public StringJsonResult UploadPO(UploadPO_Model model)
    {
        string text;
        try
        {
            text = Encoding.UTF8.GetString(Convert.FromBase64String(model.Base64File ?? ""));
        }
        catch (FormatException)
        {
            return Failure("Il file non è leggibile.");
        }
        var unknown = new List<string>();
        lock (store)
        {
            foreach (var line in text.Split('\n').Select(e => e.Trim()).Where(e => e.Length > 0))
            {
                var fields = line.Split(';', ',');
                if (fields.Length < 2 || !int.TryParse(fields[0].Trim(), out var number))
                {
                    continue;
                }
                var dossier = store.Dossiers.FirstOrDefault(e => e.Info.DossierNumber == number);
                if (dossier == null)
                {
                    unknown.Add(fields[0].Trim());
                    continue;
                }
                dossier.Info.PO_Number = fields[1].Trim();
            }
        }
        return unknown.Count == 0 ? Success() : Failure("Pratiche non trovate: " + string.Join(", ", unknown));
    }
}
