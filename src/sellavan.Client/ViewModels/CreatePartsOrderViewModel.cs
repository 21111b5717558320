/*
 * Collects parts orders for a dossier, at most one per supplier, before they are created.
 * Initialize must run first: it creates the supplier-to-price dictionary and clears the supplier
 * list, which RetrieveSuppliersAsync then fills. AddOrder fetches a supplier's parts price for the
 * dossier and stores it, and RemoveOrder drops it. CreateOrder, AuthorizeDamageEstimate and
 * SendMail forward to the parts-order and dossier services and return their results unchanged.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;
using System.Collections.Generic;
using System.Xml.Linq;

namespace sellavan.Client.ViewModels
{
    public class CreatePartsOrderViewModel : ICreatePartsOrderViewModel
    {
        private readonly IPartsOrderService _partsOrderService;
        private readonly IDossierService _dossierService;
        /// <summary>
        /// Null until Initialize runs; keyed by supplier, so each supplier holds one price result,
        /// with key matching following PartsOrderSupplier's equality.
        /// </summary>
        private IDictionary<PartsOrderSupplier, GetSupplierPartsPriceResult> _suppliersOrders;
        public CreatePartsOrderViewModel(IPartsOrderService partsOrderService, IDossierService dossierService)
        {
            _partsOrderService= partsOrderService;
            _dossierService = dossierService;
        }
        public async Task Initialize()
        {
            await Task.Delay(0);
            _suppliersOrders = new Dictionary<PartsOrderSupplier, GetSupplierPartsPriceResult>();
            Suppliers=null;
        }

        public System.Collections.Generic.IEnumerable<PartsOrderSupplier>? Suppliers { get; set; }

        /// <summary>
        /// Returns the live dictionary, so callers see later adds and removes.
        /// </summary>
        public IDictionary<PartsOrderSupplier, GetSupplierPartsPriceResult> SuppliersOrders
        {
            get { return _suppliersOrders; }
        }

        public async Task RetrieveSuppliersAsync()
        {
            Suppliers = await _partsOrderService.GetSuppliers();
        }

        public async Task AddOrder(PartsOrderSupplier supplier, string dossierId)
        {
            // A supplier already present is skipped without a new request, so adding it twice
            // keeps the first price; a null price result adds nothing.
            if(!_suppliersOrders.ContainsKey(supplier))
            {
                var result = await _partsOrderService.GetSupplierPartsPrice(supplier, dossierId);
                if (result != null)
                {
                    _suppliersOrders.Add(supplier, result);
                }
            }
        }
        public async Task RemoveOrder(PartsOrderSupplier supplier)
        {
            await Task.Delay(0);
            // Removing a supplier that is not present does nothing.
            if (_suppliersOrders.ContainsKey(supplier))
            {
                _suppliersOrders.Remove(supplier);
            }
        }
        public async Task<StringJsonResult?> CreateOrder(CreatePartsOrderRequestModel model)
        {
            return await _partsOrderService.CreateOrder(model);
        }
        public async Task<StringJsonResult?> AuthorizeDamageEstimate(string dossierId)
        {
            return await _dossierService.AuthorizeDamageEstimateWithOrder(dossierId);
        }
        public async Task<StringJsonResult?> SendMail(string dossierId)
        {
            return await _partsOrderService.SendMail(dossierId);
        }
    }
}
