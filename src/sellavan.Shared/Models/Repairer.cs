/*
 * Repairer record with contact details, a location and a region.
 */
namespace sellavan.Shared.Models;

public class Repairer
{
    public int Id { get; set; }
    public string Name { get; set; } = null!;
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? Phone { get; set; }
    public string? Email { get; set; }
    public string? LocationDesc { get; set; }
    public string? RepairerLocationId { get; set; }
    /// <summary>
    /// Name followed by the address in brackets; a null Address gives "Name ()".
    /// </summary>
    public string? RepairerFull => Name + " (" + Address + ")";
    public int RegionId { get; set; }

    public override bool Equals(object? obj)
    {
        if (obj == null)
            return false;

        var other = obj as Repairer;

        if (other == null)
            return false;

        // Two repairers with the same Id but different RepairerLocationId are unequal yet share a
        // hash code, because equal objects always have equal Ids.
        return Id == other.Id &&
            RepairerLocationId == other.RepairerLocationId;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }
}
