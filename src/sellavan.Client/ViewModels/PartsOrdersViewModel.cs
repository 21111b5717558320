/*
 * Keeps the parts-order search filters and the last loaded page for the client, loading data
 * through IPartsOrderService. Initialize resets every filter and the cached page.
 * RetrieveOrdersAsync then chooses between a dossier-number lookup and a filtered search, and
 * GetOrdersExcel exports using the filters without paging. RetrieveSuppliersAsync fills a supplier
 * list with a blank first entry for selection.
 */
using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;
using System.Net.Http.Json;
namespace sellavan.Client.ViewModels
{
    public class PartsOrdersViewModel : IPartsOrdersViewModel
    {
        private readonly IPartsOrderService _partsOrderService;
        /// <summary>
        /// Null until RetrieveOrdersAsync runs, and reset to null by Initialize or by a null
        /// service result.
        /// </summary>
        private PagedList<PartsOrderInfo> _ordersPagedList;

        public PartsOrdersViewModel(IPartsOrderService partsOrderService)
        {
            _partsOrderService = partsOrderService;
        }

        public async Task Initialize()
        {
            await Task.Delay(0);
            _ordersPagedList = null;

            VehiclePlate = null;
            DossierNumber = 0;
            SupplierId = 0;
            AllOrders = false;
            DateFrom = null;
            DateTo = null;
        }



        public string VehiclePlate { get; set; }
        public int DossierNumber { get; set; }
        public int SupplierId { get; set; }
        public bool AllOrders { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public PagedList<PartsOrderInfo> OrdersPagedList => _ordersPagedList;

        /// <summary>
        /// Sends the plate, date, supplier and AllOrders filters without paging values.
        /// DossierNumber is not included, so the export follows the filtered search even while a
        /// dossier number is set.
        /// </summary>
        public async Task<Base64FileResult> GetOrdersExcel()
        {
            return await _partsOrderService.GetOrdersExcel(new GetPartsOrdersRequestModel()
            {
                CreationDateFrom = DateFrom,
                CreationDateTo = DateTo,
                AllOrders = AllOrders,
                Plate = VehiclePlate,
                SupplierId = SupplierId
            });
        }

        public IEnumerable<PartsOrderSupplier>? Suppliers { get; set; }
        public async Task RetrieveSuppliersAsync()
        {
            Suppliers = await _partsOrderService.GetSuppliers();

            if (Suppliers != null)
            {
                var suppliers = Suppliers.ToList();

                // Puts a blank entry with Id 0 at the front. Zero is the value Initialize gives
                // SupplierId, so a freshly reset selection matches this entry.
                suppliers.Insert(0, new PartsOrderSupplier() { Id = 0, Name = "" });

                Suppliers = suppliers;
            }



        }

        /// <summary>
        /// A DossierNumber of 0 selects the filtered search. Any other value looks orders up by
        /// dossier number and ignores plate, dates, supplier and AllOrders.
        /// </summary>
        public async Task RetrieveOrdersAsync(int pageNumber, int pageSize)
        {

            PartsOrdersWithTotalRows? partsOrdersWithTotalRows = null;

            if (DossierNumber == 0)
            {
                GetPartsOrdersRequestModel getPartsOrdersRequestModel = new GetPartsOrdersRequestModel()
                {
                    PageNumber = pageNumber,
                    PageSize = pageSize,
                    CreationDateFrom = DateFrom,
                    CreationDateTo = DateTo,
                    AllOrders = AllOrders,
                    Plate = VehiclePlate,
                    SupplierId = SupplierId
                };
                partsOrdersWithTotalRows = await _partsOrderService.GetOrders(getPartsOrdersRequestModel);
            }
            else
            {
                GetPartsOrdersByDossierNumberRequestModel getPartsOrdersByDossierNumberRequestModel = new GetPartsOrdersByDossierNumberRequestModel()
                {
                    DossierNumber = DossierNumber,
                    PageNumber = pageNumber,
                    PageSize = pageSize
                };
                partsOrdersWithTotalRows = await _partsOrderService.GetOrderByDossierNumber(getPartsOrdersByDossierNumberRequestModel);
            }

            // For example, TotalRows 130 with pageNumber 3 and pageSize 50 becomes a PagedList
            // built from this page's rows together with 130, 3 and 50.
            _ordersPagedList = partsOrdersWithTotalRows is null ? null : new PagedList<PartsOrderInfo>(partsOrdersWithTotalRows.List, partsOrdersWithTotalRows.TotalRows, pageNumber, pageSize);

        }

        public async Task<PartsOrderDetail> GetOrderDetail(int orderId)
        {
            return await _partsOrderService.GetOrderDetail(orderId);
        }
    }
}
