/*
 * Declares a paged parts-order list: RetrieveOrdersAsync takes page number and size,
 * OrdersPagedList is read-only, and VehiclePlate, DossierNumber, SupplierId and AllOrders are
 * settable inputs; GetOrdersExcel takes no arguments.
 */
using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;
using System.Net.Http;

namespace sellavan.Client.ViewModels {

    public interface IPartsOrdersViewModel {
        Task Initialize();
        PagedList<PartsOrderInfo> OrdersPagedList { get; }
        string VehiclePlate { get; set; }
        int DossierNumber { get; set; }
        int SupplierId { get; set; }
        Task RetrieveOrdersAsync(int pageNumber, int pageSize);
        Task<Base64FileResult> GetOrdersExcel();
        IEnumerable<PartsOrderSupplier> Suppliers { get; set; }
        Task RetrieveSuppliersAsync();
        bool AllOrders { get; set; }
        /// <summary>
        /// DateFrom and DateTo are nullable, so either end of the range may be left unset.
        /// </summary>
        DateTime? DateFrom { get; set; }
        DateTime? DateTo { get; set; }
        Task<PartsOrderDetail> GetOrderDetail(int orderId);
    }
}
