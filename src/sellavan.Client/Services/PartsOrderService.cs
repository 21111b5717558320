/*
 * Client for the back end's Order endpoints. Each method forwards to the inherited Get or Post
 * with a fixed relative path, so every call carries the bearer token and throws on a non-success
 * status. Request models travel as JSON bodies through Post, while simple identifiers go in the
 * query string through Get. Results come back deserialized into the shared models, including
 * base64 file content for the Excel export.
 */
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;
using System.Net.Http;

namespace sellavan.Client.Services
{
    public class PartsOrderService : HttpClientBase, IPartsOrderService
    {
        /// <summary>
        /// The HTTP client factory and the authentication state provider are passed straight to
        /// HttpClientBase, which creates the named client.
        /// </summary>
        public PartsOrderService(IHttpClientFactory httpClientFactory, AuthenticationStateProviders.TokenAuthenticationStateProvider authenticationStateProvider)
            : base(httpClientFactory, authenticationStateProvider)
        { }

        public async Task<StringJsonResult> CreateOrder(CreatePartsOrderRequestModel model)
        {
            return await Post<StringJsonResult>("Order/CreateOrder", model);
        }

        public async Task<StringJsonResult> CloseOrder(ClosePartsOrderRequestModel model)
        {
            return await Post<StringJsonResult>("Order/CloseOrder", model);
        }

        /// <summary>
        /// GetOrders and GetOpenedOrders take the same request model and differ only in the
        /// endpoint path.
        /// </summary>
        public async Task<PartsOrdersWithTotalRows> GetOrders(GetPartsOrdersRequestModel model)
        {
            return await Post<PartsOrdersWithTotalRows>("Order/GetOrders", model);
        }

        public async Task<PartsOrdersWithTotalRows> GetOpenedOrders(GetPartsOrdersRequestModel model)
        {
            return await Post<PartsOrdersWithTotalRows>("Order/GetOpenedOrders", model);
        }

        public async Task<PartsOrdersWithTotalRows> GetOrderByDossierNumber(GetPartsOrdersByDossierNumberRequestModel model)
        {
            return await Post<PartsOrdersWithTotalRows>("Order/GetOrderByDossierNumber", model);
        }

        public async Task<GetSupplierPartsPriceResult> GetSupplierPartsPrice(PartsOrderSupplier supplier, string dossierId)
        {
            // The supplier and dossier id are wrapped in a request model here, so callers can pass
            // plain values.
            return await Post<GetSupplierPartsPriceResult>("Order/GetSupplierPartsPrice", new GetSupplierPartsPriceRequestModel { PartsOrderSupplier = supplier, DossierId = dossierId });
        }

        public async Task<IEnumerable< PartsOrderSupplier>> GetSuppliers()
        {
            return await Get<IEnumerable<PartsOrderSupplier>>("Order/GetSuppliers");
        }

        public async Task<PartsOrderDetail> GetOrderDetail(int orderId)
        {
            // The integer id is formatted straight into the query string; for example, 42 gives
            // Order/GetOrderDetail?orderId=42.
            return await Get<PartsOrderDetail>($"Order/GetOrderDetail?orderId={orderId}");
        }

        public async Task<PartsOrderInfo> GetOrderByDossierId(string dossierId)
        {
            return await Get<PartsOrderInfo>("Order/GetOrderByDossierId?dossierId=" + dossierId);
        }

        public async Task<StringJsonResult> SendMail(string dossierId)
        {
            return await Get<StringJsonResult>("Order/SendMailAuthorizedOrder?dossierId=" + dossierId);
        }

        public async Task<Base64FileResult> GetOrdersExcel(GetPartsOrdersRequestModel model)
        {
            return await Post<Base64FileResult>("Order/GetOrdersExcel", model);
        }
    }
}
