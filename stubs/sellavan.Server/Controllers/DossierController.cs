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
    private static StringJsonResult Success() => new() { Result = "" };
    private static StringJsonResult Failure(string message) => new() { Result = message, ErrorLevel = 2 };

    private User? CurrentUser => store.FindUser(User);

    private static IEnumerable<DossierCounter> Counters(IEnumerable<Dossier> dossiers) =>
        Store.CounterStatuses.Select(e => new DossierCounter { Status = e.Status, StatusLabel = e.Label, DossierCount = Store.WithStatus(dossiers, e.Status).Count() });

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
                    DossierNumber = store.Dossiers.Where(e => e.ParentId == null).Select(e => e.Info.DossierNumber).DefaultIfEmpty(0).Max() + 1,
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
    /// A file with no such line is an error.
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
        var read = 0;
        lock (store)
        {
            foreach (var line in text.Split('\n').Select(e => e.Trim()).Where(e => e.Length > 0))
            {
                var fields = line.Split(';', ',');
                if (fields.Length < 2 || !int.TryParse(fields[0].Trim(), out var number))
                {
                    continue;
                }
                read++;
                var dossier = store.Dossiers.FirstOrDefault(e => e.Info.DossierNumber == number);
                if (dossier == null)
                {
                    unknown.Add(fields[0].Trim());
                    continue;
                }
                dossier.Info.PO_Number = fields[1].Trim();
            }
        }
        if (read == 0)
            return Failure("Il file non contiene righe numero pratica;PO.");
        return unknown.Count == 0 ? Success() : Failure("Pratiche non trovate: " + string.Join(", ", unknown));
    }

    [HttpPost]
    public DossiersWithTotalCount GetDossiers(GetDossiersRequestModel model)
    {
        lock (store) return store.Page(Store.WithStatus(store.VisibleParents(CurrentUser), model.Status), model);
    }

    [HttpPost]
    public DossiersWithTotalCount GetDossiersByRepairer(GetDossiersByRepairerRequestModel model)
    {
        lock (store) return store.Page(Store.WithStatus(store.VisibleParents(CurrentUser).Where(e => e.AppointedRepairerIds.Contains(model.RepairerId)), model.Status), model);
    }

    [HttpPost]
    public Base64FileResult GetDossiersFile(GetDossiersFileRequestModel model)
    {
        lock (store) return Files.DossiersExcel(store, Store.WithStatus(store.VisibleParents(CurrentUser), model.DossierStatus));
    }

    [HttpPost]
    public Base64FileResult GetDossiersFileByPlate(GetDossiersFileByPlateRequestModel model)
    {
        var plate = model.Plate?.Trim() ?? "";
        lock (store) return Files.DossiersExcel(store, store.VisibleParents(CurrentUser).Where(e => string.Equals(e.Vehicle.Plate?.Trim(), plate, StringComparison.OrdinalIgnoreCase)));
    }

    [HttpPost]
    public Base64FileResult GetDossiersFileByRepairer(GetDossiersFileByRepairerRequestModel model)
    {
        lock (store) return Files.DossiersExcel(store, Store.WithStatus(store.VisibleParents(CurrentUser).Where(e => e.AppointedRepairerIds.Contains(model.RepairerId)), model.DossierStatus));
    }

    /// <summary>
    /// Opens a repairer's dossier, with an empty estimate, for each repairer not yet appointed, and
    /// waits for their estimates; "" on success.
    /// </summary>
    [HttpPost]
    public string AssignDossier(AssignDossierRequestModel model)
    {
        lock (store)
        {
            var parent = store.FindDossier(model.DossierId);
            if (parent == null || parent.ParentId != null)
                return "Pratica non trovata.";
            var repairers = (model.Repairers ?? []).Select(e => store.Repairers.FirstOrDefault(r => r.Id == e.Id)).OfType<Repairer>().ToList();
            if (repairers.Count == 0)
                return "Selezionare almeno un riparatore.";
            foreach (var repairer in repairers.Where(e => !parent.AppointedRepairerIds.Contains(e.Id)))
            {
                var number = parent.Info.DossierNumber * 10 + store.Children(parent).Count() + 1;
                var id = Guid.NewGuid().ToString();
                store.Dossiers.Add(new Dossier
                {
                    ParentId = parent.Id,
                    RepairerId = repairer.Id,
                    Location = parent.Location,
                    Creator = parent.Creator,
                    Supervisor = CurrentUser?.UserName,
                    Info = new DossierDetail.Info { Id = id, DossierNumber = number, DossierType = parent.Info.DossierType, CreationDate = DateTime.Now, AuctionStatus = 2 },
                    Vehicle = parent.Vehicle,
                    Defleet = parent.Defleet,
                    Estimate = new DossierDetail.DamageEstimate
                    {
                        Id = Guid.NewGuid().ToString(), DossierId = id, RepairerId = repairer.Id, RepairerName = repairer.Name, RepairerEmail = repairer.Email!,
                        DossierNumber = number, Plate = parent.Vehicle.Plate, AuctionStatus = DossierDetail.AuctionStatus.AuctionRequested
                    }
                });
                parent.AppointedRepairerIds.Add(repairer.Id);
            }
            parent.Supervisor = CurrentUser?.UserName;
            parent.Info.AuctionRequestedDate = parent.Info.AuctionStartDate = DateTime.Now;
            parent.Info.AuctionExpirationDate = model.ExpirationDate;
            parent.Info.AuctionStatus = 2;
            parent.AddHistory("affidata a " + string.Join(", ", repairers.Select(e => e.Name)), CurrentUser?.UserName);
            return "";
        }
    }

    [HttpGet]
    public IEnumerable<Repairer> GetRepairersAuction(string dossierId) => store.Repairers;

    [HttpGet]
    public IEnumerable<DossierDetail.DamageEstimate> GetDamageEstimates(string dossierId)
    {
        lock (store)
        {
            var parent = store.FindDossier(dossierId);
            return parent == null ? [] : store.Estimates(parent).ToList();
        }
    }

    [HttpGet]
    public StringJsonResult AuthorizeDamageEstimate(string dossierId)
    {
        lock (store)
        {
            if (store.ReceivedEstimate(dossierId) is not var (child, parent))
                return Failure("Il preventivo non è stato ricevuto.");
            store.Authorize(child, parent);
            parent.AddHistory($"preventivo di {child.Estimate!.RepairerName} autorizzato", CurrentUser?.UserName);
            return Success();
        }
    }

    [HttpGet]
    public StringJsonResult ChooseDamageEstimateWithAuthority(string dossierId)
    {
        lock (store)
        {
            if (store.ReceivedEstimate(dossierId) is not var (child, parent))
                return Failure("Il preventivo non è stato ricevuto.");
            store.Choose(child, parent);
            parent.Info.AuctionStatus = 10;
            parent.Info.OL_SendToAuthorityDate = DateTime.Now;
            parent.Authority = "Authority";
            parent.AddHistory($"preventivo di {child.Estimate!.RepairerName} inviato all'authority", CurrentUser?.UserName);
            return Success();
        }
    }

    [HttpPost]
    public StringJsonResult RejectDossier(RejectDossierRequestModel model)
    {
        lock (store)
        {
            var dossier = store.FindDossier(model.DossierId);
            if (dossier == null)
                return Failure("Pratica non trovata.");
            if (string.IsNullOrWhiteSpace(model.ReasonForReject))
                return Failure("Inserire il motivo del rifiuto.");
            dossier.Info.AuctionStatus = 7;
            dossier.Info.ReasonForRefusal = model.ReasonForReject;
            dossier.Info.OL_RejectedDate = DateTime.Now;
            dossier.AddHistory("rifiutata: " + model.ReasonForReject, CurrentUser?.UserName);
            return Success();
        }
    }

    /// <summary>
    /// The parent waits for estimates again: "Attesa" with none received, "Prev. ricevuti" with some.
    /// </summary>
    private void ReopenAuction(Dossier parent)
    {
        foreach (var child in store.Children(parent).Where(e => e.Estimate!.AuctionStatus == DossierDetail.AuctionStatus.EstimateConfirmed))
        {
            child.Estimate!.AuctionStatus = DossierDetail.AuctionStatus.EstimateSent;
            child.Info.AuctionStatus = (int)child.Estimate.AuctionStatus;
        }
        parent.Info.AuctionStatus = store.Estimates(parent).Any(e => e.AuctionEstimateSentDate != null) ? 13 : 2;
    }

    /// <summary>
    /// Gives a received estimate back to its repairer to change; the client then writes the reason to the repairer.
    /// </summary>
    [HttpGet]
    public StringJsonResult UnlockDossier(string dossierId, string? reasonForUnLock)
    {
        lock (store)
        {
            if (store.ReceivedEstimate(dossierId) is not var (child, parent))
                return Failure("Il preventivo non è stato ricevuto.");
            child.Estimate!.AuctionEstimateSentDate = child.Info.AuctionEstimateSentDate = null;
            child.Estimate.AuctionStatus = DossierDetail.AuctionStatus.AuctionRequested;
            child.Info.AuctionStatus = 2;
            ReopenAuction(parent);
            parent.AddHistory($"preventivo di {child.Estimate.RepairerName} sbloccato: {reasonForUnLock}", CurrentUser?.UserName);
            return Success();
        }
    }

    [HttpPost]
    public StringJsonResult DiscardDossier(RejectDossierRequestModel model)
    {
        lock (store)
        {
            var child = store.FindDossier(model.DossierId);
            var parent = store.FindDossier(child?.ParentId);
            if (child == null || parent == null)
                return Failure("Preventivo non trovato.");
            child.Estimate!.AuctionStatus = DossierDetail.AuctionStatus.EstimateRejected;
            child.Info.AuctionStatus = 5;
            child.Info.ReasonForRefusal = model.ReasonForReject;
            parent.AddHistory($"preventivo di {child.Estimate.RepairerName} scartato: {model.ReasonForReject}", CurrentUser?.UserName);
            return Success();
        }
    }

    /// <summary>
    /// The PDF of a repairer's estimate; for a parent, of its approved or only received estimate.
    /// </summary>
    [HttpGet]
    public Base64FileResult GetDamageEstimateReport(string dossierId)
    {
        lock (store)
        {
            var dossier = store.FindDossier(dossierId);
            var estimate = dossier?.ParentId != null ? dossier.Estimate : dossier == null ? null : store.ApprovedOrSingleReceived(dossier);
            return new Base64FileResult { Base64String = estimate == null ? null! : Files.EstimatePdf(estimate) };
        }
    }

    [HttpGet]
    public string CarReadyForPickup(string dossierId, string? pickupDate)
    {
        lock (store)
        {
            var dossier = store.FindDossier(dossierId);
            if (dossier == null)
                return "Pratica non trovata.";
            var languages = Request.GetTypedHeaders().AcceptLanguage.OrderByDescending(e => e.Quality ?? 1).Select(e => e.Value.Value!);
            dossier.ClosedDate = Files.ParseDate(pickupDate, languages) ?? DateTime.Now;
            dossier.Info.AuctionStatus = 8;
            dossier.AddHistory("auto pronta per il ritiro", CurrentUser?.UserName);
            return "";
        }
    }

    /// <summary>
    /// The dossiers of that plate, each with its approved or only received estimate.
    /// </summary>
    [HttpGet]
    public IEnumerable<HistoricalDamageEstimate> GetHistoricalEstimates(string? plate)
    {
        lock (store)
        {
            return store.Dossiers.Where(e => e.ParentId == null && string.Equals(e.Vehicle.Plate, plate?.Trim(), StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(e => e.Info.CreationDate)
                .Select(e => (Dossier: e, Estimate: store.ApprovedOrSingleReceived(e)))
                .Select(e => new HistoricalDamageEstimate
                {
                    DossierNumber = e.Dossier.Info.DossierNumber,
                    CreationDate = e.Dossier.Info.CreationDate.ToString("dd/MM/yyyy"),
                    Km = e.Dossier.Vehicle.Km,
                    Owner = e.Dossier.Location!,
                    TotalAmount = (double)(e.Estimate?.TotalAmount ?? 0),
                    Supervisor = e.Dossier.Supervisor!,
                    DossierType = e.Dossier.Info.DossierType,
                    Note = e.Dossier.Info.Note,
                    ReasonForRefusal = e.Dossier.Info.ReasonForRefusal,
                    AuctionStatus = e.Dossier.Info.AuctionStatus,
                    Repairer = e.Estimate?.RepairerName,
                    EstimateDetails = (e.Estimate?.EstimateDetails ?? []).Select(r => new HistoricalDamageEstimate.EstimateDetail
                    {
                        Partnumber = r.Partnumber, Description = r.Description, Side = r.Side, Quantity = r.Quantity, TimeLA = r.TimeLA, TimeVE = r.TimeVE,
                        TimeSR = r.TimeSR, TimeME = r.TimeME, DamageSR = r.DamageSR, DamageLA = r.DamageLA, DamageVE = r.DamageVE, Price = r.Price, PartSupplier = r.PartSupplier
                    }).ToList()
                }).ToList();
        }
    }

    [HttpGet]
    public DossierDetail.DamageEstimate? GetApprovedOrSingleReceivedDamageEstimate(int dossierNumber)
    {
        lock (store)
        {
            var parent = store.Dossiers.FirstOrDefault(e => e.ParentId == null && e.Info.DossierNumber == dossierNumber);
            return parent == null ? null : store.ApprovedOrSingleReceived(parent);
        }
    }

    [HttpGet]
    public StringJsonResult SaveDossierDetailForSupervisor(string dossierId, string? notes, int km, string? arfCode, int dossierType)
    {
        lock (store)
        {
            var dossier = store.FindDossier(dossierId);
            if (dossier == null)
                return Failure("Pratica non trovata.");
            dossier.Info.Note = notes!;
            dossier.Vehicle.Km = km;
            dossier.Info.ARF_Code = arfCode!;
            dossier.Info.DossierType = dossierType;
            dossier.AddHistory("dati modificati", CurrentUser?.UserName);
            return Success();
        }
    }

    /// <summary>
    /// Applies a change to one dossier's data; an unknown id fails.
    /// </summary>
    private StringJsonResult Update(string? dossierId, Action<Dossier> change)
    {
        lock (store)
        {
            var dossier = store.FindDossier(dossierId);
            if (dossier == null)
                return Failure("Pratica non trovata.");
            change(dossier);
            return Success();
        }
    }

    [HttpPost]
    public StringJsonResult UpdateOnRent(UpdateOnRentRequestModel model) => Update(model.DossierId, e => e.Info.IsOnRent = model.OnRent);

    [HttpPost]
    public StringJsonResult UpdateExtraFilter(UpdateExtraFilterRequestModel model) => Update(model.DossierId, e => e.Info.ExtraFilterId = model.ExtraFilterId);

    [HttpPost]
    public StringJsonResult UpdateAttention(UpdateAttentionRequestModel model) => Update(model.DossierId, e => e.Info.AttentionId = model.AttentionActionsID);

    [HttpPost]
    public StringJsonResult UpdateUnderAttention(UpdateUnderAttentionRequestModel model) => Update(model.DossierId, e => e.Info.UnderAttention = model.UnderAttention);

    [HttpGet]
    public IEnumerable<DossierDetail.ExtraFilter> GetExtraFilters() => store.ExtraFilters;

    [HttpGet]
    public IEnumerable<DossierDetail.Attention> GetAttentions() => store.Attentions;

    /// <summary>
    /// A new dossier, sent to the supervisor, with the vehicle, defleet data and request of the
    /// original; its id.
    /// </summary>
    [HttpGet]
    public string CloneDossierForSupervisor(string dossierId)
    {
        lock (store)
        {
            var original = store.FindDossier(dossierId);
            if (original == null || original.ParentId != null)
                return "";
            var clone = new Dossier
            {
                Location = original.Location,
                Creator = original.Creator,
                Vehicle = System.Text.Json.JsonSerializer.Deserialize<DossierDetail.Vehicle>(System.Text.Json.JsonSerializer.Serialize(original.Vehicle))!,
                Defleet = System.Text.Json.JsonSerializer.Deserialize<DossierDetail.DefleetData>(System.Text.Json.JsonSerializer.Serialize(original.Defleet))!,
                Info = new DossierDetail.Info
                {
                    Id = Guid.NewGuid().ToString(),
                    DossierNumber = store.Dossiers.Where(e => e.ParentId == null).Max(e => e.Info.DossierNumber) + 1,
                    DossierType = original.Info.DossierType,
                    Note = original.Info.Note,
                    ARF_Code = original.Info.ARF_Code,
                    IsOnRent = original.Info.IsOnRent,
                    CreationDate = DateTime.Now,
                    AuctionCreatedDate = DateTime.Now,
                    AuctionStatus = 1
                }
            };
            clone.AddHistory($"clonata dalla pratica {original.Info.DossierNumber}", CurrentUser?.UserName);
            store.Dossiers.Add(clone);
            return clone.Id;
        }
    }
}
