/*
 * Declares closing a parts order identified by the settable OrderId, with a settable
 * ClosePartsOrderModel and parameterless retrieve and close calls.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;
using System.Net.Http;

namespace sellavan.Client.ViewModels {
    public interface IClosePartsOrderViewModel {
        Task Initialize();
        int OrderId { get; set; }
        ClosePartsOrderRequestModel ClosePartsOrderModel { get; set; }
        Task RetrieveClosePartsOrderModelAsync();
        Task ClosePartsOrder();
    }
}
