/*
 * Drives a stepwise vehicle pick: search models by description, select one to load its versions,
 * then select a version and a version detail, and read the choice back as a flat result. The
 * search results and the current model, version and detail are shared state across the calls.
 * RetrieveVehiclesModelsAsync must run before SelectModel, and GetSelectedVersionDetail needs both
 * a model and a version detail chosen, since it reads both directly. BadaVehicleSelectionResult
 * carries the chosen codes and descriptions and formats them as make, model and version.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels.Vehicles;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels
{
    public class BadaVehicleSelectionViewModel : IBadaVehicleSelectionViewModel
    {
        private readonly IBadaVehicleService _badaVehicleService;
        private IEnumerable<BadaVehicleModel>? _vehiclesModels;
        /// <summary>
        /// Null before the first SelectModel and after ClearData.
        /// </summary>
        private BadaVehicleModel _selectedModel;
        private BadaVehicleVersion? _selectedVersion = null;
        private BadaVehicleVersionDetail _selectedVersionDetail;
        public BadaVehicleSelectionViewModel(IBadaVehicleService badaVehicleService)
        {
            _badaVehicleService = badaVehicleService;
        }
        public IEnumerable<BadaVehicleModel>? VehiclesModels { get { return _vehiclesModels; } }
        /// <summary>
        /// Clears the search results, the model and a previously chosen version and detail.
        /// </summary>
        public void ClearData()
        {
            _selectedModel = null;
            _vehiclesModels = null;
            _selectedVersion = null;
            _selectedVersionDetail = null;
        }
        /// <summary>
        /// Takes type, make and model from the selected model and the version code and description
        /// from the selected detail; _selectedVersion is not read here.
        /// </summary>
        public BadaVehicleSelectionResult GetSelectedVersionDetail()
        {
            return new BadaVehicleSelectionResult
            {
                TypeCode= _selectedModel.VehicleTypeCode,
                TypeDescription= _selectedModel.VehicleTypeDescription,
                MakeCode= _selectedModel.MakeCode,
                MakeDescription = _selectedModel.MakeDescription,
                ModelCode = _selectedModel.ModelCode,
                ModelDescription = _selectedModel.ModelDescription,
                VersionCode = _selectedVersionDetail.Code,
                VersionDescription = _selectedVersionDetail.Description
            };
        }
        public async Task RetrieveVehiclesModelsAsync(string modelDescription)
        {
            // Replaces only the result list; the selected model, version and detail are kept until
            // ClearData or a different model is selected.
            _vehiclesModels= await _badaVehicleService.GetVehicleModels(modelDescription);
        }
        /// <summary>
        /// Drops loaded versions on every other model in the list, so at most the selected one has
        /// versions. Needs RetrieveVehiclesModelsAsync first. Picking the same model again keeps
        /// its versions, because the fetch only runs for a different model, which also drops the
        /// version and detail chosen under the previous one.
        /// </summary>
        public async Task SelectModel(BadaVehicleModel model)
        {
            foreach(BadaVehicleModel m in _vehiclesModels)
            {
                if (m != model)
                    m.Versions = null;
            }
            if (_selectedModel != model)
            {
                _selectedVersion = null;
                _selectedVersionDetail = null;
                _selectedModel=model;
                // Versions are fetched by type, make and model codes and stored on the model
                // object itself, so they are also reachable through VehiclesModels.
                _selectedModel.Versions = await _badaVehicleService.GetVehicleVersions(_selectedModel.VehicleTypeCode, _selectedModel.MakeCode, _selectedModel.ModelCode);
            }
        }
        public void SelectVersion(BadaVehicleVersion version)
        {
            // Does not clear _selectedVersionDetail, so a detail chosen under an earlier version
            // remains until another detail is selected or the model changes.
            _selectedVersion = version;
        }
        public BadaVehicleVersion? GetSelectedVersion()
        {
            return _selectedVersion;
        }
        public void SelectVersionDetail(BadaVehicleVersionDetail version)
        {
            _selectedVersionDetail= version;
        }
        public bool VersionIsSelected()
        {
            return _selectedVersion != null;
        }
        public bool VersionDetailIsSelected()
        {
            return _selectedVersionDetail != null;
        }
    }
    /// <summary>
    /// Flat copy of the chosen model's type, make and model codes and descriptions plus the version
    /// detail's code and description.
    /// </summary>
    public class BadaVehicleSelectionResult
    {
        public int TypeCode { get; set; }
        public string TypeDescription { get; set; }
        public int MakeCode { get; set; }
        public string MakeDescription { get; set; }
        public int ModelCode { get; set; }
        public string ModelDescription { get; set; }
        public int VersionCode { get; set; }
        public string VersionDescription { get; set; }
        /// <summary>
        /// Example: make "A", model "B" and version "C" give "A - B - C"; a null description shows
        /// as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"{MakeDescription} - {ModelDescription} - {VersionDescription}";
        }
    }
}
