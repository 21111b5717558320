/*
 * Holds the paging and search state for a list of auction messages and turns service responses
 * into a PagedList. Initialize must run first: it stores the manager flag, resets the search
 * fields to no filter, and initializes the service with the same flag. RetrieveMessagesAsync then
 * picks a request type from SearchBy, reading VehiclePlate or DossierNumber only in the matching
 * case, and rebuilds the paged list from the returned rows and total count. SetMessageReaded
 * passes an id straight to the service.
 */
using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.HttpRequestModels.AuctionMessages;
using sellavan.Shared.Models;
using System.Runtime.CompilerServices;

namespace sellavan.Client.ViewModels
{
    public class AuctionMessagesViewModel : IAuctionMessagesViewModel
    {
        /// <summary>
        /// Set only by Initialize and sent as ManagerMessages on every page request, so it stays
        /// false until Initialize runs.
        /// </summary>
        private bool _managerMessages;
        private readonly IAuctionMessageService _auctionMessageService;
        /// <summary>
        /// Null before the first retrieval and after any retrieval whose service result is null;
        /// the public property exposes it read-only.
        /// </summary>
        private PagedList<AuctionMessageInfo>? _auctionMessagesPagedList;
        public AuctionMessagesViewModel(IAuctionMessageService auctionMessageService)
        {
            _auctionMessageService = auctionMessageService;
        }
        public PagedList<AuctionMessageInfo>? AuctionMessagesPagedList { get { return _auctionMessagesPagedList; } }

        public AuctionMessagesSearchBy SearchBy { get; set; }
        public string VehiclePlate { get; set; }
        public int DossierNumber { get; set; }

        public async Task Initialize(bool managerMessages)
        {
            _managerMessages = managerMessages;
            _auctionMessagesPagedList = null;
            VehiclePlate = null;
            DossierNumber = 0;
            SearchBy = AuctionMessagesSearchBy.none;
            await _auctionMessageService.Initialize(managerMessages);
        }
        public async Task RetrieveMessagesAsync(int pageNumber, int pageSize)
        {
            AuctionMessagesWithTotalRows? result = null;
            // A SearchBy value outside the three cases matches nothing, so the previous list is
            // left untouched.
            switch (SearchBy)
            {
                case AuctionMessagesSearchBy.none:
                    result = await _auctionMessageService.GetMessagesPagedList(new GetMessagesPagedListRequestModel()
                    {
                        ManagerMessages = _managerMessages,
                        PageNumber = pageNumber,
                        PageSize = pageSize
                    });
                    // Example: pageNumber 2, pageSize 20 and TotalRows 45 give a list of the
                    // returned rows tagged with those figures; a null result clears the list
                    // rather than keeping a stale page.
                    _auctionMessagesPagedList = result != null
                        ? new PagedList<AuctionMessageInfo>(result.List, result.TotalRows, pageNumber, pageSize)
                        : null;
                    break;
                case AuctionMessagesSearchBy.plate:
                    // VehiclePlate is sent as the caller set it; after Initialize it is null.
                    result = await _auctionMessageService.GetMessagesPagedList(new GetMessagesPagedListByPlateRequestModel()
                    {
                        ManagerMessages = _managerMessages,
                        PageNumber = pageNumber,
                        PageSize = pageSize,
                        VehiclePlate = VehiclePlate
                    });
                    _auctionMessagesPagedList = result != null
                        ? new PagedList<AuctionMessageInfo>(result.List, result.TotalRows, pageNumber, pageSize)
                        : null;
                    break;
                case AuctionMessagesSearchBy.dossierNumber:
                    // After Initialize DossierNumber is 0, and it is sent as 0 unless the caller
                    // sets it.
                    result = await _auctionMessageService.GetMessagesPagedList(new GetMessagesPagedListByDossierNumberRequestModel()
                    {
                        ManagerMessages = _managerMessages,
                        PageNumber = pageNumber,
                        PageSize = pageSize,
                        DossierNumber = DossierNumber
                    });
                    _auctionMessagesPagedList = result != null
                        ? new PagedList<AuctionMessageInfo>(result.List, result.TotalRows, pageNumber, pageSize)
                        : null;
                    break;
            }
        }
        public async Task SetMessageReaded(int auctionMessageId)
        {
            await _auctionMessageService.SetMessageReaded(auctionMessageId);
        }
    }
}
