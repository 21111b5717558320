/*
 * One CSV row mapped by column position through CsvHelper Index attributes: plate, model code,
 * vehicle type, then five optional info columns.
 */
using CsvHelper.Configuration.Attributes;

namespace sellavan.Shared.Models;

public class OtherVehicleInfoFromCsv
{
    [Index(0)]
    public string Plate { get; set; }

    [Index(1)]
    public string ModelCode { get; set; }

    /// <summary>
    /// Holds the raw value exactly as read from the CSV. The getter maps "O", "A", "D" and "L" to
    /// "RISK", "BBK", "DEALER" and "LEASING", and passes any other value, including null, through
    /// unchanged.
    /// </summary>
    private string _vehicleType;
    [Index(2)]
    public string VehicleType
    {
        get
        {
            return _vehicleType switch
            {
                "O" => "RISK",
                "A" => "BBK",
                "D" => "DEALER",
                "L" => "LEASING",
                _ => _vehicleType,
            };
        }
        set => _vehicleType = value;
    }

    [Index(3)]
    public string? Info1 { get; set; }

    [Index(4)]
    public string? Info2 { get; set; }

    [Index(5)]
    public string? Info3 { get; set; }
    
    [Index(6)]
    public string? Info4 { get; set; }
    
    [Index(7)]
    public string? Info5 { get; set; }
}
