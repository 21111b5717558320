/*
 * Wraps the server's dossier routes for the client: each public method builds a relative route,
 * almost all under Dossier/, and sends it through the inherited Get or Post helpers, returning the
 * deserialized result. Most methods are single calls with no shared state. UnlockDossier is the
 * exception: after a successful unlock it reads the dossier detail and posts a message through the
 * auction message service, so those three calls must run in that order. The authentication state
 * provider is handed to the base class and also kept here so that message can carry the current
 * user name.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.HttpRequestModels.AuctionMessages;
using sellavan.Shared.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace sellavan.Client.Services;

public class DossierService : HttpClientBase, IDossierService
	{
	/// <summary>
	/// Used only by UnlockDossier, to post the unlock reason as a message on the dossier.
	/// </summary>
	IAuctionMessageService _auctionMessageService;
	/// <summary>
	/// Also passed to the base constructor; this copy is read only for UserName() when
	/// UnlockDossier builds its message.
	/// </summary>
	TokenAuthenticationStateProvider _authenticationStateProvider;

	public DossierService(IHttpClientFactory httpClientFactory, TokenAuthenticationStateProvider authenticationStateProvider, IAuctionMessageService auctionMessageService) : base(httpClientFactory, authenticationStateProvider)
		{
		_authenticationStateProvider = authenticationStateProvider;
		_auctionMessageService = auctionMessageService;
		}

	/// <summary>
	/// The response is deserialized as concrete DossierCounter items and returned as
	/// IEnumerable&lt;IDossierCounter&gt;, which works through IEnumerable covariance.
	/// </summary>
	public async Task<IEnumerable<IDossierCounter>> GetDossiersCounters()
		{
		return await Get<IEnumerable<DossierCounter>>("Dossier/GetDossiersCounters");
		}

	public async Task<IEnumerable<IDossierCounter>> GetDossiersCountersByRepairer(GetDossiersCountersByRepairerRequestModel model)
		{
		return await Post<IEnumerable<DossierCounter>>("Dossier/GetDossiersCountersByRepairer", model);
		}

	/// <summary>
	/// The three GetDossiers overloads are picked at compile time by the request model's type, and
	/// each posts to its own route. For example, passing a GetDossiersByPlateRequestModel posts to
	/// Dossier/GetDossiersByPlate.
	/// </summary>
	public async Task<DossiersWithTotalCount> GetDossiers(GetDossiersRequestModel model)
		{
		return await Post<DossiersWithTotalCount>("Dossier/GetDossiers", model);
		}

	public async Task<DossiersWithTotalCount> GetDossiers(GetDossiersByPlateRequestModel model)
		{
		return await Post<DossiersWithTotalCount>("Dossier/GetDossiersByPlate", model);
		}

	public async Task<DossiersWithTotalCount> GetDossiers(GetDossiersByRepairerRequestModel model)
		{
		return await Post<DossiersWithTotalCount>("Dossier/GetDossiersByRepairer", model);
		}

	/// <summary>
	/// Same overload pattern as GetDossiers: the model type picks the plain, by-plate or
	/// by-repairer file route.
	/// </summary>
	public async Task<Base64FileResult> GetDossiersFile(GetDossiersFileRequestModel model)
		{
		return await Post<Base64FileResult>("Dossier/GetDossiersFile", model);
		}

	public async Task<Base64FileResult> GetDossiersFile(GetDossiersFileByPlateRequestModel model)
		{
		return await Post<Base64FileResult>("Dossier/GetDossiersFileByPlate", model);
		}

	public async Task<Base64FileResult> GetDossiersFile(GetDossiersFileByRepairerRequestModel model)
		{
		return await Post<Base64FileResult>("Dossier/GetDossiersFileByRepairer", model);
		}

	public async Task<DossierDetail> GetDossierDetail(string dossierId)
		{
		return await Get<DossierDetail>("Dossier/GetDossierDetail?dossierId=" + dossierId);
		}

	/// <summary>
	/// Unlike the string overload, this one catches every exception from the request and returns
	/// null. Callers must check for null instead of catching.
	/// </summary>
	public async Task<DossierDetail> GetDossierDetail(int dossierNumber)
		{
		try
			{
			return await Get<DossierDetail>($"Dossier/GetDossierDetailByDossierNumber?dossierNumber={dossierNumber}");
			}
		catch (Exception)
			{
			return null;
			}
		}

	public async Task<string> CreateDossier()
		{
		return await Get<string>("Dossier/CreateDossier");
		}

	public async Task<string> SendDossierToSupervisor(SendDossierToSupervisorRequestModel model)
		{
		return await Post<string>("Dossier/SendDossierToSupervisor", model);
		}

	public async Task<string> AssignDossier(AssignDossierRequestModel model)
		{
		return await Post<string>("Dossier/AssignDossier", model);
		}

	/// <summary>
	/// The route name differs from the method name: the request goes to
	/// Dossier/GetRepairersAuction.
	/// </summary>
	public async Task<IEnumerable<Repairer>> GetRepairersToAssignWorkOrder(string dossierId)
		{
		return await Get<IEnumerable<Repairer>>("Dossier/GetRepairersAuction?dossierId=" + dossierId);
		}

	public async Task<IEnumerable<DossierDetail.Attachment>> GetDossierAttachments(string dossierId)
		{
		return await Get<IEnumerable<DossierDetail.Attachment>>("Dossier/GetDossierAttachs?dossierId=" + dossierId);
		}

	public async Task<string> SendAttachment(DossierDetail.Attachment attachment)
		{
		return await Post<string>("Dossier/SendDossierAttachment", attachment);
		}

	public async Task<IEnumerable<DossierDetail.DamageEstimate>> GetDamageEstimates(string dossierId)
		{
		return await Get<IEnumerable<DossierDetail.DamageEstimate>>("Dossier/GetDamageEstimates?dossierId=" + dossierId);
		}

	public async Task<StringJsonResult> AuthorizeDamageEstimate(string dossierId)
		{
		return await Get<StringJsonResult>("Dossier/AuthorizeDamageEstimate?dossierId=" + dossierId);
		}

	/// <summary>
	/// The only route in this class that sits under Order/ rather than Dossier/.
	/// </summary>
	public async Task<StringJsonResult> AuthorizeDamageEstimateWithOrder(string dossierId)
		{
		return await Get<StringJsonResult>("Order/AuthorizeDamageEstimateWithOrder?dossierId=" + dossierId);
		}

	/// <summary>
	/// The date is interpolated with DateTime's default string conversion, so its text follows the
	/// current culture.
	/// </summary>
	public async Task<string> CarReadyForPickup(string dossierId, DateTime pickupDate)
		{
		return await Get<string>($"Dossier/CarReadyForPickup?dossierId={dossierId}&pickupDate={pickupDate}");
		}

	public async Task<GetDossierAttachmentsCountResponse> GetDossierAttachmentsCounter(string dossierId)
		{
		return await Get<GetDossierAttachmentsCountResponse>("Dossier/GetDossierAttachmentsCounter?dossierId=" + dossierId);
		}

	/// <summary>
	/// Both values are concatenated unescaped, and a null string concatenates as empty. For
	/// example, plate "AB123" with a null vin gives "plate=AB123&amp;vin=".
	/// </summary>
	public async Task<SearchVehiclesResult> SearchFleetVehicle(string plate, string vin)
		{
		return await Get<SearchVehiclesResult>("Dossier/SearchFleetVehicle?plate=" + plate + "&vin=" + vin);
		}

	public async Task<string> GetDossierHistoryInfo(string dossierId)
		{
		return await Get<string>("Dossier/GetDossierHistoryInfo?dossierId=" + dossierId);
		}

	public async Task<StringJsonResult> ChooseDamageEstimateWithAuthority(string dossierId)
		{
		return await Get<StringJsonResult>("Dossier/ChooseDamageEstimateWithAuthority?dossierId=" + dossierId);
		}

	/// <summary>
	/// RejectDossier and DiscardDossier send the same RejectDossierRequestModel shape; only the
	/// route differs.
	/// </summary>
	public async Task<StringJsonResult> RejectDossier(string dossierId, string reasonForReject)
		{
		return await Post<StringJsonResult>("Dossier/RejectDossier", new RejectDossierRequestModel { DossierId = dossierId, ReasonForReject = reasonForReject });
		}

	public async Task<StringJsonResult> UnlockDossier(string dossierId, string reasonForUnLock)
		{
		// Only the reason is escaped, and a null reason becomes empty before escaping. For
		// example, "wrong plate?" is sent as "wrong%20plate%3F".
		var unlockAttempt = await Get<StringJsonResult>("Dossier/UnlockDossier?dossierId=" + dossierId + "&reasonForUnLock=" + Uri.EscapeDataString(reasonForUnLock ?? string.Empty));
		// The follow-up message is sent only when the unlock reports ErrorLevel 0; any other level
		// returns the server's result untouched.
		if (unlockAttempt.ErrorLevel == 0)
			{
			// Uses the string overload, which does not swallow exceptions. A failure here or in
			// SendMessage propagates to the caller even though the unlock has already gone
			// through.
			var dossier = await GetDossierDetail(dossierId);
			if (dossier != null)
				{
				var message = new SendAuctionMessageRequestModel();
				message.DossierId = dossierId;
				// The message body is the raw, unescaped reason; escaping was needed only for the
				// query string.
				message.Message = reasonForUnLock;
				// Marked as not from the repairer. The repairer id comes from the fetched detail,
				// and the sender is the current user's name.
				message.FromRepairer = false;
				message.RepairerId = dossier.DossierRepairer.Id;
				message.UserName = _authenticationStateProvider.UserName();
				await _auctionMessageService.SendMessage(message);
				}
			}
		// The caller gets the unlock result whether or not the message step ran.
		return unlockAttempt;
		}

	public async Task<StringJsonResult> DiscardDossier(string dossierId, string reasonForReject)
		{
		return await Post<StringJsonResult>("Dossier/DiscardDossier", new RejectDossierRequestModel { DossierId = dossierId, ReasonForReject = reasonForReject });
		}

	public async Task<Base64FileResult> GetDamageEstimateReport(string dossierId)
		{
		return await Get<Base64FileResult>("Dossier/GetDamageEstimateReport?dossierId=" + dossierId);
		}

	public async Task<StringJsonResult> DeleteAttachment(string dossierId, string attachmentId)
		{
		return await Get<StringJsonResult>($"Dossier/DeleteAttachment?dossierId={dossierId}&attachmentId={attachmentId}");
		}

	public async Task<StringJsonResult> DeleteDossier(string dossierId)
		{
		return await Get<StringJsonResult>("Dossier/DeleteDossier?dossierId=" + dossierId);
		}

	public async Task<IEnumerable<HistoricalDamageEstimate>> GetHistoricalEstimates(string plate)
		{
		return await Get<IEnumerable<HistoricalDamageEstimate>>("Dossier/GetHistoricalEstimates?plate=" + plate);
		}

	/// <summary>
	/// Looks up by dossier number like the int GetDossierDetail, but has no try/catch, so errors
	/// propagate.
	/// </summary>
	public async Task<DossierDetail.DamageEstimate> GetApprovedOrSingleReceivedDamageEstimate(int dossierNumber)
		{
		return await Get<DossierDetail.DamageEstimate>($"Dossier/GetApprovedOrSingleReceivedDamageEstimate?dossierNumber={dossierNumber}");
		}

	public async Task<StringJsonResult> SaveDossierDetailForSupervisor(string dossierId, string notes, int km, string arfCode, int dossierType)
		{
		// Only notes is escaped, and a null note is sent as an empty value. km and dossierType are
		// formatted as integers. For example, notes "a&b" with km 1200 gives
		// "notes=a%26b&km=1200".
		return await Get<StringJsonResult>($"Dossier/SaveDossierDetailForSupervisor?dossierId={dossierId}&notes={Uri.EscapeDataString(notes ?? string.Empty)}&km={km}&arfCode={arfCode}&dossierType={dossierType}");
		}

	public async Task<StringJsonResult> UpdateOnRent(string dossierId, bool onRent)
		{
		// The boolean travels in the posted model rather than in the query string.
		return await Post<StringJsonResult>("Dossier/UpdateOnRent", new UpdateOnRentRequestModel { DossierId = dossierId, OnRent = onRent });
		}

	public async Task<StringJsonResult> UpdateExtraFilter(string dossierId, int extraFilter)
		{
		// The integer is posted as ExtraFilterId.
		return await Post<StringJsonResult>("Dossier/UpdateExtraFilter", new UpdateExtraFilterRequestModel { DossierId = dossierId, ExtraFilterId = extraFilter });
		}

	public async Task<StringJsonResult> UpdateAttention(string dossierId, int attention)
		{
		// The integer is posted as AttentionActionsID.
		return await Post<StringJsonResult>("Dossier/UpdateAttention", new UpdateAttentionRequestModel { DossierId = dossierId, AttentionActionsID = attention });
		}

	public async Task<IEnumerable<DossierDetail.ExtraFilter>> GetExtraFilters()
		{
		return await Get<IEnumerable<DossierDetail.ExtraFilter>>("Dossier/GetExtraFilters");
		}

	public async Task<IEnumerable<DossierDetail.Attention>> GetAttentions()
		{
		return await Get<IEnumerable<DossierDetail.Attention>>("Dossier/GetAttentions");
		}

	public async Task<StringJsonResult> UnderAttention(string dossierId, bool underAttention)
		{
		// The method is named UnderAttention but posts to Dossier/UpdateUnderAttention.
		return await Post<StringJsonResult>("Dossier/UpdateUnderAttention", new UpdateUnderAttentionRequestModel { DossierId = dossierId, UnderAttention = underAttention });
		}

	/// <summary>
	/// Returns the server's string response as is.
	/// </summary>
	public async Task<string> CloneDossierForSupervisor(string dossierId)
		{
		return await Get<string>("Dossier/CloneDossierForSupervisor?dossierId=" + dossierId);
		}

	public async Task<StringJsonResult> UploadPO(UploadPO_Model model)
		{
		// The model is posted as given; nothing is built or checked on the client side.
		return await Post<StringJsonResult>("Dossier/UploadPO", model);
		}
	}
