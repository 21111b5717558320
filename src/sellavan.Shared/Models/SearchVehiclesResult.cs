/*
 * Result of a vehicle search. It holds identification, contract, tyre and fleet fields for one
 * vehicle, plus a catalogue tree of makes, models and versions. Each level's child list starts
 * empty, so code can add to Makes, Models and Versions without null checks.
 */
namespace sellavan.Shared.Models;

public class SearchVehiclesResult
{
    public string? Plate { get; set; }
    public string? Vin { get; set; }
    public string? VehicleModelDesc { get; set; }
    public DateTime? RegistrationDate { get; set; }
    public string? ContractStatus { get; set; }
    public string? TyreState { get; set; }
    public int Km { get; set; }
    public string? ContractID { get; set; }
    public string? LegacyModelCode { get; set; }
    public string? ContractDuration { get; set; }
    public string? SaleType { get; set; }
    public string? DefleetInfo { get; set; }
    public string? CarClass { get; set; }
    public string? R2B { get; set; }
    public string? ChainType { get; set; }
    public bool Chainable { get; set; }
    public string? TyreLenght { get; set; }
    public string? Motivazione { get; set; }
    public string? CarGroup { get; set; }
    public DateTime? UpdateDate { get; set; }

    /// <summary>
    /// Root of the tree: each Make holds Models, and each Model holds Versions.
    /// </summary>
    public List<Make> Makes { get; set; } = new();

    /// <summary>
    /// A make under a VehicleTypeCode, owning its models.
    /// </summary>
    public class Make
    {
        public int VehicleTypeCode { get; set; }
        public int Code { get; set; }
        public string? Description { get; set; }
        public List<Model> Models { get; set; } = new();
    }

    /// <summary>
    /// A model with a SubType code, optional DateFrom and DateTo values and BuilderInfos text,
    /// owning its versions.
    /// </summary>
    public class Model
    {
        public int Code { get; set; }
        public string? Description { get; set; }
        public int SubType { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string? BuilderInfos { get; set; }
        public List<Version> Versions { get; set; } = new();
    }

    /// <summary>
    /// Leaf level: numeric engine size and power in both CV and kW. Body, doors, fuel, cylinders,
    /// traction and engine codes are kept as text.
    /// </summary>
    public class Version
    {
        public int Code { get; set; }
        public string? Description { get; set; }
        public int EngineCC { get; set; }
        public int CVPower { get; set; }
        public int KWPower { get; set; }
        public string? Body { get; set; }
        public string? Doors { get; set; }
        public string? Fuel { get; set; }
        public string? Cylinders { get; set; }
        public string? Traction { get; set; }
        public string? EngineCodes { get; set; }
    }
}
