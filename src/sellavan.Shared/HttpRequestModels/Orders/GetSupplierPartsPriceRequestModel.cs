/*
 * Asks one supplier for part prices on a dossier, given by its id.
 */
using sellavan.Shared.Models;

namespace sellavan.Shared.HttpRequestModels.Orders;

public class GetSupplierPartsPriceRequestModel
{
    public PartsOrderSupplier PartsOrderSupplier { get; set; }
    public string DossierId { get; set; }
}
