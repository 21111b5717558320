/*
 * Holds a vehicle's type, make, model and version as integer codes, each with an optional
 * description. It plugs into ValueObject so that two instances are equal when all four codes
 * match, whatever their description text. The constructor rejects any code at or below zero before
 * it stores anything.
 */
namespace sellavan.Shared.DDD;

public class BadaVehicle : ValueObject<BadaVehicle>
{
    public int TypeCode { get; set; }
    public string? TypeDesciption { get; set; }

    public int MakeCode { get; set; }
    public string? MakeDesciption { get; set; }

    public int ModelCode { get; set; }
    public string? ModelDesciption { get; set; }

    public int VersionCode { get; set; }
    public string? VersionDesciption { get; set; }

    /// <summary>
    /// Joins the make, model and version descriptions with single spaces and leaves out the type
    /// description. A null part becomes empty text, so make "Fiat", model null and version "1.3"
    /// give "Fiat  1.3".
    /// </summary>
    public string? VehicleFullDescription => $"{MakeDesciption} {ModelDesciption} {VersionDesciption}";

    public BadaVehicle(int typeCode, string typeDesciption,
        int makeCode, string makeDesciption,
        int modelCode, string modelDesciption,
        int versionCode, string versionDesciption)
    {
        // Checks run in the order type, make, model, version, so when several codes are bad the
        // exception is for the first one. Descriptions are not checked and may be null.
        if (typeCode <= 0)
            throw new ArgumentOutOfRangeException("typeCode cannot be <=0.");

        if (makeCode <= 0)
            throw new ArgumentOutOfRangeException("makeCode cannot be <=0.");

        if (modelCode <= 0)
            throw new ArgumentOutOfRangeException("modelCode cannot be <=0.");

        if (versionCode <= 0)
            throw new ArgumentOutOfRangeException("versionCode cannot be <=0.");

        TypeCode = typeCode;
        TypeDesciption = typeDesciption;

        MakeCode = makeCode;
        MakeDesciption = makeDesciption;

        ModelCode = modelCode;
        ModelDesciption = modelDesciption;

        VersionCode = versionCode;
        VersionDesciption = versionDesciption;
    }

    /// <summary>
    /// Descriptions are ignored, so the same four codes with different text compare equal.
    /// </summary>
    protected override bool EqualsCore(BadaVehicle other)
    {
        return TypeCode == other.TypeCode &&
            MakeCode == other.MakeCode &&
            ModelCode == other.ModelCode &&
            VersionCode == other.VersionCode;
    }

    protected override int GetHashCodeCore()
    {
        // Folds the four codes in a fixed order with multiply-by-397 and XOR, so swapping values
        // between fields usually changes the hash. Overflow wraps in the default unchecked
        // context.
        return ((TypeCode.GetHashCode() * 397 ^ MakeCode.GetHashCode()) * 397 ^ ModelCode.GetHashCode()) * 397 ^ VersionCode.GetHashCode();
    }
}
