/*
 * Prepares and submits the closing of a parts order. Initialize resets OrderId and the request
 * model; once OrderId is set, RetrieveClosePartsOrderModelAsync loads the order detail and copies
 * its fields into a new request model, and ClosePartsOrder sends that model to the service.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels
{
    public class ClosePartsOrderViewModel : IClosePartsOrderViewModel
    {
        private readonly IPartsOrderService _partsOrderService;
        public ClosePartsOrderViewModel(IPartsOrderService partsOrderService)
        {
            _partsOrderService = partsOrderService;
        }
        public async Task Initialize()
        {
            // Task.Delay(0) completes at once, so Initialize finishes without waiting.
            await Task.Delay(0);
            OrderId = 0;
            ClosePartsOrderModel = new ClosePartsOrderRequestModel();
        }
        public int OrderId { get; set; }

        public ClosePartsOrderRequestModel ClosePartsOrderModel { get; set; }

        public async Task ClosePartsOrder()
        {
            await _partsOrderService.CloseOrder(ClosePartsOrderModel);
        }
        public async Task RetrieveClosePartsOrderModelAsync()
        {
            PartsOrderDetail? orderDetail = await _partsOrderService.GetOrderDetail(OrderId);
            // Replaces any request model built earlier; a missing TotalAmountAgreed becomes 0.
            ClosePartsOrderModel = new ClosePartsOrderRequestModel() 
            { 
                OrderId= orderDetail.OrderId,
                DeliveryDate= orderDetail.DeliveryDate,
                TotalAmountAgreed= orderDetail.TotalAmountAgreed??0,
                SupplierOrderBase64_pdf = orderDetail.SupplierOrderBase64_pdf  
            };
        }
    }
}
