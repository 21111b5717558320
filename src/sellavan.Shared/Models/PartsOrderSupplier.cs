/*
 * Supplier entry whose identity is its Id alone: Equals and GetHashCode ignore Name. ToString
 * returns Name as the display text.
 */
namespace sellavan.Shared.Models;

public class PartsOrderSupplier
{
    public int Id { get; set; }
    public string Name { get; set; } = null!;

    public override bool Equals(object? obj)
    {
        PartsOrderSupplier? other = obj as PartsOrderSupplier;

        if (other == null)
            return false;

        return other.Id == Id;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    public override string ToString()
    {
        return Name;
    }
}
