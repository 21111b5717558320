/*
 * Client-side wrapper for the auction message endpoints. Each method forwards to the inherited Get
 * or Post helper with a relative AuctionMessage route and returns the deserialized response. No
 * method uses another's result, so they can be called in any order, and Initialize only stores a
 * flag on the instance.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Shared.HttpRequestModels.AuctionMessages;
using sellavan.Shared.Models;

namespace sellavan.Client.Services;

public class AuctionMessageService : HttpClientBase, IAuctionMessageService
{
    bool _managerMessages;
    public AuctionMessageService(IHttpClientFactory httpClientFactory, TokenAuthenticationStateProvider authenticationStateProvider) : base(httpClientFactory, authenticationStateProvider)
    {
    }

    public async Task Initialize(bool managerMessages)
    {
        // Task.Delay(0) returns an already completed task, so the method finishes at once while
        // keeping an awaitable signature.
        await Task.Delay(0);
        _managerMessages = managerMessages;
    }

    /// <summary>
    /// Three overloads share this name and the compiler picks one by the request model type. Each
    /// posts to its own route (plain, by dossier number, by plate), and all return rows plus a
    /// total count.
    /// </summary>
    public async Task<AuctionMessagesWithTotalRows> GetMessagesPagedList(GetMessagesPagedListRequestModel model) => await Post<AuctionMessagesWithTotalRows>("AuctionMessage/GetMessagesPagedList", model);

    /// <summary>
    /// Repairer and manager messages come from separate routes, and both return the message list
    /// for one dossier id.
    /// </summary>
    public async Task<IEnumerable<AuctionMessageInfo>> GetRepairerMessagesByDossierId(string dossierId) => await Get<IEnumerable<AuctionMessageInfo>>("AuctionMessage/GetRepairerMessagesByDossierId?dossierId=" + dossierId);
    public async Task<IEnumerable<AuctionMessageInfo>> GetManagerMessagesByDossierId(string dossierId) => await Get<IEnumerable<AuctionMessageInfo>>("AuctionMessage/GetManagerMessagesByDossierId?dossierId=" + dossierId);

    public async Task<AuctionMessagesWithTotalRows> GetMessagesPagedList(GetMessagesPagedListByDossierNumberRequestModel model) => await Post<AuctionMessagesWithTotalRows>("AuctionMessage/GetMessagesPagedListByDossierNumber", model);

    public async Task<AuctionMessagesWithTotalRows> GetMessagesPagedList(GetMessagesPagedListByPlateRequestModel model) => await Post<AuctionMessagesWithTotalRows>("AuctionMessage/GetMessagesPagedListByPlate", model);

    public async Task<string> SendMessage(SendAuctionMessageRequestModel model) => await Post<string>("AuctionMessage/SendMessage", model);

    public async Task<AuctionMessagesCounters> GetMessagesCounters() => await Get<AuctionMessagesCounters>("AuctionMessage/GetMessagesCounters");

    public async Task<string> SetMessageReaded(int auctionMessageId) => await Get<string>($"AuctionMessage/SetMessageReaded?auctionMessageId={auctionMessageId}");
}
