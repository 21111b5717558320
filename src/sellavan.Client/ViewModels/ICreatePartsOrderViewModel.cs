/*
 * Declares building parts orders per supplier: AddOrder takes a supplier and dossier id,
 * RemoveOrder only a supplier, and three calls return StringJsonResult.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;
using System.Net.Http;

namespace sellavan.Client.ViewModels {

    public interface ICreatePartsOrderViewModel {
        Task Initialize();
        IEnumerable<PartsOrderSupplier> Suppliers { get; set; }
        Task RetrieveSuppliersAsync();
        /// <summary>
        /// Keyed by PartsOrderSupplier, so each supplier holds at most one price result at a time.
        /// </summary>
        IDictionary<PartsOrderSupplier, GetSupplierPartsPriceResult> SuppliersOrders { get; }
        Task AddOrder(PartsOrderSupplier supplier, string dossierId);
        Task RemoveOrder(PartsOrderSupplier supplier);
        Task<StringJsonResult> CreateOrder(CreatePartsOrderRequestModel model);
        Task<StringJsonResult> AuthorizeDamageEstimate(string dossierId);
        Task<StringJsonResult> SendMail(string dossierId);
    }
}
