/*
 * Declares asynchronous parts-order calls: supplier lists and per-dossier supplier prices, paged
 * order listings, order creation and closing, detail lookups, mail sending and an Excel export.
 * Each member returns a Task.
 */
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    public interface IPartsOrderService {
        Task<IEnumerable<PartsOrderSupplier>> GetSuppliers();
        Task<GetSupplierPartsPriceResult> GetSupplierPartsPrice(PartsOrderSupplier supplier, string dossierId);
        /// <summary>
        /// GetOrders, GetOpenedOrders and GetOrderByDossierNumber all return
        /// PartsOrdersWithTotalRows; GetOrdersExcel reuses the GetOrders request model.
        /// </summary>
        Task<PartsOrdersWithTotalRows> GetOrders(GetPartsOrdersRequestModel model);
        Task<PartsOrdersWithTotalRows> GetOpenedOrders(GetPartsOrdersRequestModel model);
        Task<PartsOrdersWithTotalRows> GetOrderByDossierNumber(GetPartsOrdersByDossierNumberRequestModel model);
        Task<StringJsonResult> CreateOrder(CreatePartsOrderRequestModel model);
        Task<StringJsonResult> CloseOrder(ClosePartsOrderRequestModel model);
        Task<PartsOrderDetail> GetOrderDetail(int orderId);
        Task<PartsOrderInfo> GetOrderByDossierId(string dossierId);
        Task<StringJsonResult> SendMail(string dossierId);
        Task<Base64FileResult> GetOrdersExcel(GetPartsOrdersRequestModel model);
    }
}
