/*
 * Code-behind for a Blazor page that lists parts orders in a MudBlazor table with server-side
 * paging. Filter inputs write their values into the injected view model, which holds the shared
 * query state, and then call the table's ReloadServerData. The table then calls ServerReload,
 * which fetches one page through the view model and wraps the result. OnInitializedAsync prepares
 * the view model and loads suppliers. From a row, the user can open the detail route or a
 * close-order dialog, whose callback refreshes the table; the whole list can also be exported to
 * Excel through the download service.
 */
using sellavan.Client.Services;
using sellavan.Client.ViewModels;
using sellavan.Shared.Models;
using sellavan.Client.Helpers;
using sellavan.Client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;

namespace sellavan.Client.Pages
{
    public partial class PartsOrders
    {
        [Inject] private IPartsOrdersViewModel PartsOrdersViewModel { get; set; } = null!;
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private IDialogService DialogService { get; set; } = null!;
        [Inject] private IDownloadFileService DownloadFileService { get; set; } = null!;
        [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

        private readonly List<BreadcrumbItem> breadcrumbs = new List<BreadcrumbItem>()
        {
            new BreadcrumbItem("Home", href: "#", disabled: false),
            new BreadcrumbItem("Ordini Ricambi", href: null, disabled: true)
        };

        /// <summary>
        /// Keeps the raw text the user typed, so the input shows it even when it is not a number.
        /// </summary>
        private string? _dossierNumber;

        private int _pageSize = 10;

        private MudDatePicker _pickerDateFrom = null!;
        private MudDatePicker _pickerDateTo = null!;

        private MudTable<PartsOrderInfo> _table = null!;

        private readonly int[] _pageSizeOption = new int[] { 10, 20, 30 };

        public string DossierNumber
        {
            get => _dossierNumber!;
            set
            {
                _dossierNumber = value;

                // Only numeric text reaches the view model as a number: "42" sets 42, while "12a"
                // or an empty box sets 0.
                if(NumericHelper.IsNumeric(value))
                    PartsOrdersViewModel.DossierNumber = int.Parse(value!);
                else
                    PartsOrdersViewModel.DossierNumber = 0;
            }
        }

        public async Task ClosedOrdersCheckedChanged(bool value)
        {
            PartsOrdersViewModel.AllOrders = value;

            // Changing the flag does not refetch by itself, so the table is reloaded to apply it.
            await _table.ReloadServerData();
        }

        private async Task ReloadOrders(MudDatePicker mudDate)
        {
            // Closes the picker with true so the chosen date is committed before the reload reads
            // it.
            await mudDate.CloseAsync(true);

            await _table.ReloadServerData();
        }

        private async Task FindOrdersByPlate()
        {
            await _table.ReloadServerData();
        }

        private async Task FindOrdersByPlate(KeyboardEventArgs e)
        {
            // Ignores every key except Enter, so the search runs only when the user confirms.
            if (string.Equals(e.Code, @"Enter"))
            {
                await FindOrdersByPlate();
            }
        }

        private async Task FindOrderByDossierNumber()
        {
            await _table.ReloadServerData();
        }

        private async Task FindOrderByDossierNumber(KeyboardEventArgs e)
        {
            if (string.Equals(e.Code, @"Enter"))
            {
                await FindOrderByDossierNumber();
            }
        }

        private async Task FindOrdersBySupplier()
        {

            await _table.ReloadServerData();
        }
        
        protected override async Task OnInitializedAsync()
        {
            await PartsOrdersViewModel!.Initialize();
            await PartsOrdersViewModel.RetrieveSuppliersAsync();
        }

        /// <summary>
        /// MudTable pages are zero-based, so the view model gets a one-based page: table page 0
        /// with size 10 requests page 1 of 10. A null list produces an empty table with a total of
        /// zero.
        /// </summary>
        private async Task<TableData<PartsOrderInfo>> ServerReload(TableState state, CancellationToken cancellationToken)
        {
            await PartsOrdersViewModel.RetrieveOrdersAsync(state.Page + 1, state.PageSize);

            if (PartsOrdersViewModel.OrdersPagedList != null)
                return new TableData<PartsOrderInfo> { Items = PartsOrdersViewModel.OrdersPagedList, TotalItems = PartsOrdersViewModel.OrdersPagedList.TotalCount };
            else
                return new TableData<PartsOrderInfo> { Items = null, TotalItems = 0 };
        }

        private async Task GotoOrderDetail(PartsOrderInfo order)
        {
            await Task.Delay(0);
            NavigationManager!.NavigateTo($"/order/partsorderdetail/{order.OrderId}");
        }

        private async Task ToExcel()
        {
            // The export comes back as base64 text, which the download service saves as
            // Orders.xlsx.
            var base64FileResult = await PartsOrdersViewModel.GetOrdersExcel();

            await DownloadFileService.DownloadFile(
                base64FileResult.Base64String!,
                "Orders.xlsx",
                DownloadContentType.excel);
        }

        private async void OpenClosePartsOrderComponent(PartsOrderInfo order)
        {
            await Task.Delay(0);
            
            DialogOptions opts = new DialogOptions()
            {
                CloseOnEscapeKey = true
            };
            
            // The dialog treats the order as already closed whenever it has a ClosingDate.
            DialogParameters par = new DialogParameters()
            {
                { nameof(ClosePartsOrderDialogComponent.OrderId), order.OrderId },
                { nameof(ClosePartsOrderDialogComponent.IsClosed), order.ClosingDate is not null },
                { nameof(ClosePartsOrderDialogComponent.ClosePartsOrderDialogComponentCallback), EventCallback.Factory.Create(this, ClosePartsOrderDialogComponentCallback) }
            };
            
            // Show returns without waiting for the dialog, so the table refresh relies on the
            // callback below.
            DialogService.Show<ClosePartsOrderDialogComponent>("Chiudi ordine", par, opts);
        }

        private void ClosePartsOrderDialogComponentCallback()
        {
            // Reloads the current page so that a closed order shows its new state.
            _table.ReloadServerData();
        }
    }
}
