/*
 * Keeps one loaded case detail and its attachment list for the location editing screen and routes
 * actions through the dossier service. RetrieveDossierDetailAsync must run first: SetBadaVehicle,
 * GetDossierAttachmentsCount and DeleteDossier read the loaded detail without null checks, and
 * SendDossierToSupervisor sends whatever detail is held, including changes made by SetBadaVehicle.
 * Attachments are loaded separately, and RetrieveAttachmentsDetailAsync has to run again for the
 * list to include an upload.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using static sellavan.Shared.Models.DossierDetail;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace sellavan.Client.ViewModels
{
    /// <summary>
    /// Case editing screen used by locations: detail, vehicle selection and attachments.
    /// </summary>
    public class DossierForLocationViewModel : IDossierForLocationViewModel
    {
        private readonly IDossierService _dossierService;
        /// <summary>
        /// Null until RetrieveDossierDetailAsync runs; the same instance is edited in place by
        /// SetBadaVehicle and then sent as is.
        /// </summary>
        private DossierDetail? _dossierDetail = null;
        /// <summary>
        /// Stays null until a non-null load or an AddAttachment call, which sets an empty list.
        /// </summary>
        private IList<Attachment>? _attachments;

        public DossierForLocationViewModel(IDossierService dossierService)
        {
            _dossierService = dossierService;
        }
        public DossierDetail? DossierDetail { get { return _dossierDetail; } }
        public async Task RetrieveDossierDetailAsync(string dossierId)
        {
            // Replaces the held detail, dropping any vehicle changes not yet sent.
            _dossierDetail = await _dossierService.GetDossierDetail(dossierId);      
        }
        public async Task<string> SendDossierToSupervisor()
        {
            // Wraps the current detail, null if none was loaded, in the request model; the string
            // returned is the service's reply.
            return await _dossierService.SendDossierToSupervisor(new SendDossierToSupervisorRequestModel { DossierDetail = _dossierDetail});
        }
        public IEnumerable<Attachment>? Attachments { get { return _attachments; } }
        /// <summary>
        /// Plain flag for the view; no method here reads or sets it.
        /// </summary>
        public bool VehicleNotFound { get; set; }
        /// <summary>
        /// A null result keeps the previously loaded list.
        /// </summary>
        public async Task RetrieveAttachmentsDetailAsync(string dossierId)
        {
            var attachments = await _dossierService.GetDossierAttachments(dossierId);
            if (attachments != null)
            {
                // ToList builds a new list, so each load replaces the previous one rather than
                // merging into it.
                _attachments = attachments.ToList();
            }
        }
        /// <summary>
        /// The id returned by the upload is written onto the passed object, which is not added to
        /// the local list.
        /// </summary>
        public async Task AddAttachment(Attachment attachment)
        {
            if (_attachments == null)
            {
                _attachments = new List<Attachment>();
            }
            // If SendAttachment throws, the attachment keeps its previous Id.
            attachment.Id = await _dossierService.SendAttachment(attachment);
        }

        /// <summary>
        /// Null clears the vehicle: codes become 0 and descriptions empty strings. Requires loaded
        /// detail.
        /// </summary>
        public void SetBadaVehicle(BadaVehicleSelectionResult? vehicle)
        {
            // Only DossierVehicle is touched; other parts of the detail, such as DossierInfo, stay
            // as loaded.
            if (vehicle == null)
            {
                _dossierDetail.DossierVehicle.TypeCode = 0;
                _dossierDetail.DossierVehicle.TypeDes = "";
                _dossierDetail.DossierVehicle.MakeCode = 0;
                _dossierDetail.DossierVehicle.MakeDes = "";
                _dossierDetail.DossierVehicle.ModelCode = 0;
                _dossierDetail.DossierVehicle.ModelDes = "";
                _dossierDetail.DossierVehicle.VersionCode = 0;
                _dossierDetail.DossierVehicle.VersionDes = "";
            }
            else
            {
                // Copied field by field, so the detail keeps no reference to the selection result;
                // VersionCode and VersionDes come from the version detail chosen in
                // BadaVehicleSelectionViewModel.
                _dossierDetail.DossierVehicle.TypeCode = vehicle.TypeCode;
                _dossierDetail.DossierVehicle.TypeDes = vehicle.TypeDescription;
                _dossierDetail.DossierVehicle.MakeCode = vehicle.MakeCode;
                _dossierDetail.DossierVehicle.MakeDes = vehicle.MakeDescription;
                _dossierDetail.DossierVehicle.ModelCode = vehicle.ModelCode;
                _dossierDetail.DossierVehicle.ModelDes = vehicle.ModelDescription;
                _dossierDetail.DossierVehicle.VersionCode = vehicle.VersionCode;
                _dossierDetail.DossierVehicle.VersionDes = vehicle.VersionDescription;
            }
        }
        /// <summary>
        /// The dossierId argument is ignored; the loaded case id is used instead.
        /// </summary>
        public async Task<int> GetDossierAttachmentsCount(string dossierId)
        {
                 // The service returns a counter object; only its Count is passed back.
                 var count = await _dossierService.GetDossierAttachmentsCounter(_dossierDetail.DossierInfo.Id);
                 return count.Count;
          
        }
        public async Task<StringJsonResult?> DeleteDossier()
        {
            // Deletes by the loaded case's id; the held detail and attachments stay in memory
            // afterwards.
            return await _dossierService.DeleteDossier(_dossierDetail.DossierInfo.Id);
        }
    }
}
