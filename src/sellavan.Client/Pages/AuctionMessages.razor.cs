/*
 * Code-behind for a Blazor page that lists auction messages in a server-paged MudBlazor table,
 * showing either supplier or manager messages depending on ManagerMessages. Every parameter change
 * re-initializes the view model and reloads the table, and each table load asks the view model for
 * a single page. Plate and dossier-number searches set the view model's SearchBy mode and then
 * reload. A row is drawn as unread only when it is unread and was written by someone other than
 * the signed-in user; opening a row marks it read and navigates to its dossier.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using sellavan.Client.ViewModels;
using sellavan.Shared.Models;
using sellavan.Client.Helpers;
using sellavan.Client.AuthenticationStateProviders;
using Microsoft.AspNetCore.Components.Web;
using sellavan.Client.Components;

namespace sellavan.Client.Pages
{
    public partial class AuctionMessages
    {
        [Inject] private IAuctionMessagesViewModel AuctionMessagesViewModel { get; set; }
        [Inject] private TokenAuthenticationStateProvider TokenProvider { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IDialogService DialogService { get; set; }

        private int _pageSize = 10;
        private readonly int[] _pageSizeOption = new int[] { 10, 20, 30 };

        private MudTable<AuctionMessageInfo> _table;

        private readonly List<BreadcrumbItem> breadcrumbs = new List<BreadcrumbItem>() {
            new BreadcrumbItem("Home", href: "#", false),
            new BreadcrumbItem("Messaggi", href: null, true)
        };

        private string _title => !ManagerMessages ? "Messaggi fornitore" : "Messaggi manager";

        private string _dossierNumber;
        /// <summary>
        /// Keeps the raw text for binding but forwards it to the view model only when
        /// NumericHelper.IsNumeric accepts it; for input "12a" the field holds "12a" while the view
        /// model keeps its previous number.
        /// </summary>
        private string DossierNumber
        {
            get => _dossierNumber;
            set
            {
                _dossierNumber = value;
                if (NumericHelper.IsNumeric(value))
                {
                    AuctionMessagesViewModel.DossierNumber = int.Parse(value);
                }
            }
        }

        [Parameter] public bool ManagerMessages { get; set; }

        protected async override Task OnParametersSetAsync()
        {
            await AuctionMessagesViewModel.Initialize(ManagerMessages);
            // While _table is still null no reload is attempted; afterwards a parameter change
            // such as switching ManagerMessages refetches with the new mode.
            if (_table != null)
            {
                await _table.ReloadServerData();
            }
        }

        private async Task<TableData<AuctionMessageInfo>> ServerReload(TableState state, CancellationToken cancellationToken)
        {
            // MudBlazor pages are zero-based and the view model's are one-based, so table page 0
            // with size 10 requests page 1 of 10.
            await AuctionMessagesViewModel.RetrieveMessagesAsync(state.Page + 1, state.PageSize);
            if (AuctionMessagesViewModel.AuctionMessagesPagedList != null)
            {
                return new TableData<AuctionMessageInfo>() { Items = AuctionMessagesViewModel.AuctionMessagesPagedList, TotalItems = AuctionMessagesViewModel.AuctionMessagesPagedList.TotalCount };
            }
            else
            {
                // Without a paged list the table shows no rows and a total of zero.
                return new TableData<AuctionMessageInfo>() { Items = null, TotalItems = 0 };
            }
        }

        private async Task FindMessagesByPlate()
        {
            // A blank or whitespace plate sets the mode to none, so the reload returns the
            // unfiltered list instead of searching for an empty plate.
            AuctionMessagesViewModel.SearchBy = string.IsNullOrWhiteSpace(AuctionMessagesViewModel.VehiclePlate) ? AuctionMessagesSearchBy.none : AuctionMessagesSearchBy.plate;
            await _table.ReloadServerData();
        }

        private async Task FindMessagesByPlate(KeyboardEventArgs e)
        {
            // Only the Enter key starts the search; every other keystroke is ignored.
            if (string.Equals(e.Code, "Enter"))
            {
                await FindMessagesByPlate();
            }
        }

        private async Task FindMessagesByDossierNumber()
        {
            // Tests the page's own text rather than the view model's number, so clearing the box
            // turns filtering off even though the view model still holds the last numeric value.
            AuctionMessagesViewModel.SearchBy = string.IsNullOrWhiteSpace(DossierNumber) ? AuctionMessagesSearchBy.none : AuctionMessagesSearchBy.dossierNumber;
            await _table.ReloadServerData();
        }

        private async Task FindMessagesByDossierNumber(KeyboardEventArgs e)
        {
            if (string.Equals(e.Code, "Enter"))
            {
                await FindMessagesByDossierNumber();
            }
        }

        private async Task GotoDossier(AuctionMessageInfo message)
        {
            await Task.Delay(0);
            // The read call is made only for unread messages, and navigation waits until it
            // completes.
            if (!message.Readed)
            {  
                await AuctionMessagesViewModel.SetMessageReaded(message.AuctionMessageId);
            }
            NavigationManager.NavigateTo($"/dossierdetail/{message.DossierParentId}");
        }

        private async Task SetMessageReaded(AuctionMessageInfo message)
        {
            await AuctionMessagesViewModel.SetMessageReaded(message.AuctionMessageId);
            // Updating the local flag lets the row re-render as read without reloading the table.
            message.Readed = true;
        }

        private string SetIconMessage(AuctionMessageInfo message)
        {
            string _iconDef = "<g><rect fill=\"none\" height=\"24\" width=\"24\" x=\"0\"/><path d=\"M17.34,20l-3.54-3.54l1.41-1.41l2.12,2.12l4.24-4.24L23,14.34L17.34,20z M12,17c0-3.87,3.13-7,7-7c1.08,0,2.09,0.25,3,0.68 V4c0-1.1-0.9-2-2-2H4C2.9,2,2,2.9,2,4v18l4-4h6v0c0-0.17,0.01-0.33,0.03-0.5C12.01,17.34,12,17.17,12,17z\"/></g>";
            // The current user's own messages never get the unread icon; user names are compared
            // case-insensitively.
            if (!message.Readed && !string.Equals(message.UserName, TokenProvider.UserName(), StringComparison.InvariantCultureIgnoreCase))
            {
                _iconDef = "<g><rect fill=\"none\" height=\"24\" width=\"24\" y=\"0\"/><path d=\"M22,6.98V16c0,1.1-0.9,2-2,2H6l-4,4V4c0-1.1,0.9-2,2-2h10.1C14.04,2.32,14,2.66,14,3c0,2.76,2.24,5,5,5 C20.13,8,21.16,7.61,22,6.98z M16,3c0,1.66,1.34,3,3,3s3-1.34,3-3s-1.34-3-3-3S16,1.34,16,3z\"/></g>";
            }
            return _iconDef;
        }

        private string SetStyleRowMessage(AuctionMessageInfo message)
        {
            string _retFontStyle = "font-size:small; cursor: pointer;";
            if (!message.Readed && !string.Equals(message.UserName, TokenProvider.UserName(), System.StringComparison.InvariantCultureIgnoreCase))
            {
                _retFontStyle = "color: var(--mud-palette-primary); font-weight: bold; font-size:small; cursor: pointer;";
            }
            return _retFontStyle;
        }

        private string SetToolTipMessage(AuctionMessageInfo message)
        {
            string _retToolTipMessage = "";
            if (!message.Readed && !string.Equals(message.UserName, TokenProvider.UserName(), StringComparison.InvariantCultureIgnoreCase))
            {
                _retToolTipMessage = "Contrassegna come letto";
            }
            return _retToolTipMessage;
        }

        private async Task ShowOtherVehicleInfo(string plate)
        {
            // Location users get no dialog; for others the method awaits the dialog's Result, so
            // it finishes only when the dialog closes.
            if (!TokenProvider.IsLocation())
            {
                var parameters = new DialogParameters();
                parameters["Plate"] = plate;
                await DialogService.Show<OtherVehicleInfoDialogComponent>($"Info veicolo: {plate}", parameters).Result;
            }
        }
    }
}
