// Stand-in back end: the in-memory store, seeded from seed.json at start; every change lives until the process ends.
using System.Text.Json;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;

namespace sellavan.Server;

public class User
{
    public string UserName { get; set; } = "";
    public string Password { get; set; } = "";
    /// <summary>Location, Supervisor, SupervisorViewer or Repairer.</summary>
    public string Role { get; set; } = "";
    public string? Location { get; set; }
    public int? RepairerId { get; set; }
}

public class AuctionMessage
{
    public int Id { get; set; }
    public string DossierId { get; set; } = "";
    /// <summary>0 for the manager thread.</summary>
    public int RepairerId { get; set; }
    public string Message { get; set; } = "";
    public bool FromRepairer { get; set; }
    public string UserName { get; set; } = "";
    public DateTime Date { get; set; }
    public bool Readed { get; set; }
}

/// <summary>
/// A parent dossier ("pratica madre"), or a repairer's dossier when ParentId is set.
/// </summary>
public class Dossier
{
    public string? ParentId { get; set; }
    public int RepairerId { get; set; }
    public List<int> AppointedRepairerIds { get; set; } = [];
    public string? Location { get; set; }
    public string? Creator { get; set; }
    public string? Supervisor { get; set; }
    public string? Authority { get; set; }
    public DateTime? ExpectedDeliveryDate { get; set; }
    public DateTime? ValidationDate { get; set; }
    public DateTime? ClosedDate { get; set; }
    public List<string> History { get; set; } = [];
    public DossierDetail.Info Info { get; set; } = new();
    public DossierDetail.Vehicle Vehicle { get; set; } = new();
    public DossierDetail.DefleetData Defleet { get; set; } = new();
    public DossierDetail.DamageEstimate? Estimate { get; set; }

    public string Id => Info.Id;

    /// <summary>
    /// Late: the expected delivery has passed and the vehicle is not back.
    /// </summary>
    public bool IsLate => ExpectedDeliveryDate < DateTime.Now && Info.AuctionStatus != 8;

    public void AddHistory(string action, string? userName) => History.Add($"{DateTime.Now:dd/MM/yyyy HH:mm} {action} da {userName}");
}

public class SupplierPrice
{
    public string PartNumber { get; set; } = "";
    public string? Description { get; set; }
    public decimal Price { get; set; }
    /// <summary>Percent.</summary>
    public decimal Discount { get; set; }
}

public class Supplier
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public string? SupplierInfo { get; set; }
    public List<SupplierPrice> PriceList { get; set; } = [];
}

public class PartsOrder
{
    public int Id { get; set; }
    public string RepairerDossierId { get; set; } = "";
    public int SupplierId { get; set; }
    public string SupplierName { get; set; } = "";
    public DateTime CreationDate { get; set; }
    public List<CreatePartsOrderRequestModel.Part> Parts { get; set; } = [];
    public decimal TotalAmount { get; set; }
    public decimal RepairerTotalAmount { get; set; }
    public decimal? TotalAmountAgreed { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public DateTime? ClosingDate { get; set; }
    public string? SupplierOrderBase64_pdf { get; set; }
}

/// <summary>
/// A mail the back end would send; it stays here and leaves the machine.
/// </summary>
public record OutboxMail(string DossierId, string Kind, string To, DateTime Date);

public class Store
{
    public List<User> Users { get; set; } = [];
    public List<Repairer> Repairers { get; set; } = [];
    public List<AuctionMessage> AuctionMessages { get; set; } = [];
    public List<Dossier> Dossiers { get; set; } = [];
    public List<DossierDetail.Attachment> Attachments { get; set; } = [];
    public List<SearchVehiclesResult> Fleet { get; set; } = [];
    public List<BadaVehicleModel> Catalogue { get; set; } = [];
    public List<OtherVehicleInfoFromCsv> OtherVehicleInfos { get; set; } = [];
    public Dictionary<string, string> TyresOnBoard { get; set; } = [];
    public List<DossierDetail.ExtraFilter> ExtraFilters { get; set; } = [];
    public List<DossierDetail.Attention> Attentions { get; set; } = [];
    public List<Supplier> Suppliers { get; set; } = [];
    public List<PartsOrder> PartsOrders { get; set; } = [];
    public List<OutboxMail> Outbox { get; set; } = [];

    public User? FindUser(System.Security.Claims.ClaimsPrincipal principal) =>
        Users.FirstOrDefault(e => string.Equals(e.UserName, principal.Identity?.Name, StringComparison.OrdinalIgnoreCase));

    public Dossier? FindDossier(string? id) => Dossiers.FirstOrDefault(e => e.Id == id);

    /// <summary>
    /// The parent dossiers the user may see: a Location user only its location's.
    /// </summary>
    public IEnumerable<Dossier> VisibleParents(User? user) =>
        Dossiers.Where(e => e.ParentId == null && (user?.Role != "Location" || e.Location == user.Location));

    /// <summary>
    /// 12 is every dossier, 200 the late ones, any other status its own.
    /// </summary>
    public static IEnumerable<Dossier> WithStatus(IEnumerable<Dossier> dossiers, int status) => status switch
    {
        12 => dossiers,
        200 => dossiers.Where(e => e.IsLate),
        _ => dossiers.Where(e => e.Info.AuctionStatus == status)
    };

    /// <summary>
    /// The home page's counters, in display order; 12 is every dossier.
    /// </summary>
    public static readonly (int Status, string Label)[] CounterStatuses =
    [
        (1, "Da inviare"), (2, "Attesa"), (3, "Comparazione"), (13, "Prev. ricevuti"), (9, "Prev. validati"),
        (10, "In Authority"), (11, "Validate In"), (14, "Negate In"), (8, "Rientrate"), (7, "OL Rigettato"),
        (20, "Autoapprovazione"), (200, "In ritardo"), (12, "Tutte")
    ];

    /// <summary>
    /// One page of the rows: PageNumber counts from 1, and a PageNumber or PageSize of 0 gives every row.
    /// </summary>
    public static IEnumerable<T> PageOf<T>(IReadOnlyList<T> rows, int pageNumber, int pageSize) =>
        pageNumber <= 0 || pageSize <= 0 ? rows : rows.Skip((pageNumber - 1) * pageSize).Take(pageSize);

    /// <summary>
    /// Newest first, one page.
    /// </summary>
    public DossiersWithTotalCount Page(IEnumerable<Dossier> dossiers, GetDossiersRequestModel model)
    {
        var rows = dossiers.OrderByDescending(e => e.Info.CreationDate).ToList();
        return new DossiersWithTotalCount { Dossiers = PageOf(rows, model.PageNumber, model.PageSize).Select(ToInfo).ToList(), TotalCount = rows.Count };
    }

    public IEnumerable<Dossier> Children(Dossier parent) => Dossiers.Where(e => e.ParentId == parent.Id);

    public IEnumerable<DossierDetail.DamageEstimate> Estimates(Dossier parent) => Children(parent).Select(e => e.Estimate!);

    /// <summary>
    /// A repairer's dossier with its parent, when the repairer has sent its estimate.
    /// </summary>
    public (Dossier Child, Dossier Parent)? ReceivedEstimate(string? dossierId)
    {
        var child = FindDossier(dossierId);
        var parent = FindDossier(child?.ParentId);
        return child?.Estimate?.AuctionEstimateSentDate == null || parent == null ? null : (child, parent);
    }

    /// <summary>
    /// Approves one repairer's estimate and turns the others down.
    /// </summary>
    public void Choose(Dossier child, Dossier parent)
    {
        foreach (var other in Children(parent))
        {
            other.Estimate!.AuctionStatus = other == child ? DossierDetail.AuctionStatus.EstimateConfirmed : DossierDetail.AuctionStatus.EstimateRejected;
            other.Info.AuctionStatus = (int)other.Estimate.AuctionStatus;
        }
    }

    /// <summary>
    /// Validates the dossier with the chosen estimate.
    /// </summary>
    public void Authorize(Dossier child, Dossier parent)
    {
        Choose(child, parent);
        parent.Info.AuctionStatus = 9;
        parent.Info.OL_AcceptedDate = parent.ValidationDate = DateTime.Now;
    }

    /// <summary>
    /// The approved estimate, else the only one received.
    /// </summary>
    public DossierDetail.DamageEstimate? ApprovedOrSingleReceived(Dossier parent)
    {
        var received = Estimates(parent).Where(e => e.AuctionEstimateSentDate != null).ToList();
        return received.FirstOrDefault(e => e.AuctionStatus == DossierDetail.AuctionStatus.EstimateConfirmed) ?? (received.Count == 1 ? received[0] : null);
    }

    public DossierDetail ToDetail(Dossier dossier) => new()
    {
        DossierInfo = dossier.Info,
        DossierVehicle = dossier.Vehicle,
        DefleetDataInfo = dossier.Defleet,
        DossierRepairer = Repairers.FirstOrDefault(e => e.Id == dossier.RepairerId) ?? new Repairer(),
        Comparison = new DossierDetail.DamageEstimateComparison { DamageEstimates = Estimates(dossier).ToList() },
        Attachments = Attachments.Where(e => e.DossierId == dossier.Id).ToList(),
        AppointedRepairers = Repairers.Where(e => dossier.AppointedRepairerIds.Contains(e.Id)).ToList()
    };

    public DossierInfo ToInfo(Dossier dossier)
    {
        var estimates = Estimates(dossier).Where(e => e.AuctionEstimateSentDate != null).ToList();
        var chosen = estimates.FirstOrDefault(e => e.AuctionStatus == DossierDetail.AuctionStatus.EstimateConfirmed);
        return new DossierInfo
        {
            Id = dossier.Id,
            Number = dossier.Info.DossierNumber,
            Status = dossier.Info.State,
            Type = (DossierTypes)dossier.Info.DossierType,
            VehiclePlate = dossier.Vehicle.Plate,
            VehicleType = dossier.Vehicle.TypeDes,
            VehicleMake = dossier.Vehicle.MakeDes,
            VehicleModel = dossier.Vehicle.ModelDes,
            VehicleSubType = dossier.Vehicle.SubType switch { 1 => "Car", 3 => "Van", _ => "" },
            VehicleKm = dossier.Vehicle.Km,
            Note = dossier.Info.Note,
            Creator = dossier.Creator!,
            ValidatedTotalAmount = chosen?.TotalAmount ?? 0,
            RepairerTotalAmount = chosen?.RepairerPartsTotalAmount ?? 0,
            PartsNetworkTotalAmount = chosen?.SupplierPartsTotalAmount ?? 0,
            TotalLabourAmount = chosen?.LabourAmount ?? 0,
            TotalPartsAmount = chosen?.PartsAmount ?? 0,
            Supervisor = dossier.Supervisor!,
            Authority = dossier.Authority!,
            OpenedDate = dossier.Info.CreationDate,
            ValidationDate = dossier.ValidationDate,
            ExpectedDeliveryDate = dossier.ExpectedDeliveryDate,
            ClosedDate = dossier.ClosedDate,
            AuctionStatus = dossier.Info.AuctionStatus,
            AuctionRequestedDate = dossier.Info.AuctionRequestedDate,
            FirstEstimateArrivedDate = estimates.Min(e => e.AuctionEstimateSentDate),
            AttachmentsCounter = Attachments.Count(e => e.DossierId == dossier.Id),
            Location = dossier.Location!,
            Repairer = chosen?.RepairerName ?? string.Join(", ", Repairers.Where(e => dossier.AppointedRepairerIds.Contains(e.Id)).Select(e => e.Name)),
            OnRent = dossier.Info.IsOnRent == true,
            ReasonForRefusal = dossier.Info.ReasonForRefusal,
            ExtraFilterId = dossier.Info.ExtraFilterId,
            ChildCount = Children(dossier).Count(),
            ReceivedChildCount = estimates.Count
        };
    }

    /// <summary>
    /// A message with its parent dossier's data; a message on a parent is its own parent.
    /// </summary>
    public AuctionMessageInfo ToMessageInfo(AuctionMessage message)
    {
        var dossier = FindDossier(message.DossierId);
        var parent = FindDossier(dossier?.ParentId) ?? dossier;
        return new AuctionMessageInfo
        {
            AuctionMessageId = message.Id,
            DossierParentId = parent?.Id!,
            DossierParentNumber = parent?.Info.DossierNumber ?? 0,
            RepairerId = message.RepairerId,
            Plate = parent?.Vehicle.Plate!,
            ModelloDes = parent?.Vehicle.ModelDes!,
            Repairer = Repairers.FirstOrDefault(e => e.Id == message.RepairerId)?.Name!,
            Location = parent?.Location!,
            Message = message.Message,
            MessageDate = message.Date.ToString("dd/MM/yyyy HH:mm"),
            Readed = message.Readed,
            UserName = message.UserName
        };
    }

    public PartsOrderInfo ToOrderInfo(PartsOrder order)
    {
        var child = FindDossier(order.RepairerDossierId);
        return new PartsOrderInfo
        {
            OrderId = order.Id,
            DossierNumber = child?.Info.DossierNumber ?? 0,
            CreationDate = order.CreationDate,
            TotalAmount = order.TotalAmount,
            TotalAmountAgreed = order.TotalAmountAgreed,
            RepairerTotalAmount = order.RepairerTotalAmount,
            DeliveryDate = order.DeliveryDate,
            Supplier = order.SupplierName,
            VehiclePalte = child?.Vehicle.Plate!,
            VehicleModel = child?.Vehicle.ModelDes!,
            ClosingDate = order.ClosingDate
        };
    }

    public static Store Load(string path) =>
        JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
}
