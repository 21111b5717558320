/*
 * Base for value objects where T is the concrete subclass itself. Equals, GetHashCode, == and !=
 * all route to the subclass's EqualsCore and GetHashCodeCore, which are the only members a
 * subclass must supply.
 */
namespace sellavan.Shared.DDD;

public abstract class ValueObject<T> where T : ValueObject<T>
{
    protected abstract bool EqualsCore(T other);
    protected abstract int GetHashCodeCore();

    public override bool Equals(object? obj)
    {
        var valueObject = obj as T;

        if (valueObject is null)
        {
            return false;
        }

        // The runtime types must match exactly, so a subclass of T never equals a plain T.
        if (GetType() != obj!.GetType())
        {
            return false;
        }

        return EqualsCore(valueObject);
    }

    public override int GetHashCode()
    {
        return GetHashCodeCore();
    }

    /// <summary>
    /// Two nulls are equal and one null is unequal; otherwise Equals decides.
    /// </summary>
    public static bool operator ==(ValueObject<T>? a, ValueObject<T>? b)
    {
        if (a is null && b is null)
        {
            return true;
        }
        if (a is null || b is null)
        {
            return false;
        }
        return a.Equals(b);
    }

    public static bool operator !=(ValueObject<T>? a, ValueObject<T>? b)
    {
        return !(a == b);
    }
}
