using sellavan.Shared.Helpers;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Client.Services
{
    public class DossierServiceMock : IDossierService
    {
        /// <summary>
        /// Takes no dependencies, so it can be registered in place of the real service without any
        /// HttpClient setup.
        /// </summary>
        public DossierServiceMock()
        {
        }

        /// <summary>
        /// Returns fixed per-status counts for the status tabs. The Status codes are not in label
        /// order and not contiguous, so callers must match on Status, not on list position. The
        /// "Tutte" count is not the sum of the other entries.
        /// </summary>
        public async Task<IEnumerable<IDossierCounter>> GetDossiersCounters()
        {
            // Each method waits two seconds before answering so screens show their loading state
            // as they would against a slow back end. Removing the delay hides that path.
            await Task.Delay(2000);
            return new List<IDossierCounter> {
                new DossierCounter { DossierCount = 55, StatusLabel = "Da inviare", Status = 1},
                new DossierCounter { DossierCount = 111, StatusLabel = "Attesa", Status = 2},
                new DossierCounter { DossierCount = 111, StatusLabel = "Comparazione", Status = 3},
                new DossierCounter { DossierCount = 32, StatusLabel = "Prev. ricevuti", Status = 13},
                new DossierCounter { DossierCount = 88, StatusLabel = "Prev. validati", Status = 9},
                new DossierCounter { DossierCount = 54, StatusLabel = "In Autovetturarity", Status = 10},
                new DossierCounter { DossierCount = 22, StatusLabel = "Validate In", Status = 11},
                new DossierCounter { DossierCount = 12, StatusLabel = "Negate In", Status = 14},
                new DossierCounter { DossierCount = 11, StatusLabel = "Rientrate", Status = 8},
                new DossierCounter { DossierCount = 63, StatusLabel = "OL Rigettato", Status = 7},
                new DossierCounter { DossierCount = 16, StatusLabel = "Autovetturaapprovazione", Status = 20},
                new DossierCounter { DossierCount = 12, StatusLabel = "In ritardo", Status = 200},
                new DossierCounter { DossierCount = 92, StatusLabel = "Tutte", Status = 12}
            };
        }

        /// <summary>
        /// Builds the same 25 sample rows on every call and returns one page of them. Filters in
        /// the request model other than paging are not applied.
        /// </summary>
        public async Task<DossiersWithTotalCount> GetDossiers(GetDossiersRequestModel requestModel)
        {
            await Task.Delay(2000);
            // Ids come from Guid.NewGuid on every call, so the same row has a different Id on each
            // request. Selection kept by Id across a reload or page change will not find it again.
            // Plate BB123BB appears twice, on numbers 101 and 121.
            var list = new List<DossierInfo>
            {
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 100, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "AA123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 101, Type = DossierTypes.Cs, VehicleType = "Autovettura", VehicleMake = "VOLKSWAGEN", VehicleModel = "GOLF", VehiclePlate = "BB123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 102, Type = DossierTypes.Cd, VehicleType = "Autovettura", VehicleMake = "MERCEDES", VehicleModel = "PUNTO", VehiclePlate = "CC123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 103, Type = DossierTypes.Multipla, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "DD123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 104, Type = DossierTypes.Nuovo, VehicleType = "Commerciale", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "DA123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 105, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "CA123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 106, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "FA123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 107, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "FB123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 108, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "FF123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 109, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "GA123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 110, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "DO123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 111, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "AD123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 112, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "AC123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 113, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "AF123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 114, Type = DossierTypes.Nuovo, VehicleType = "Commerciale", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "AZ123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 115, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "GH123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 116, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "GT123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 117, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "FT123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 118, Type = DossierTypes.Nuovo, VehicleType = "Commerciale", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "DT123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 119, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "CT123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 120, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "BT123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 121, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "BB123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 122, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "ER123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 123, Type = DossierTypes.Nuovo, VehicleType = "Commerciale", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "ES123BB"},
                new DossierInfo { Id = Guid.NewGuid().ToString(), Number = 124, Type = DossierTypes.Nuovo, VehicleType = "Autovettura", VehicleMake = "FIAT", VehicleModel = "PUNTO", VehiclePlate = "ET123BB"}
            };

            // The slice is taken as (PageNumber - 1) * PageSize, so PageNumber is 1-based: page 1
            // with size 10 skips 0 and takes rows 100-109, page 3 takes 120-124. A PageNumber of 0
            // gives a negative skip, which Skip treats as zero, so it returns the first page. A
            // page past the end yields an empty list while TotalCount stays 25.
            return await Task.FromResult(new DossiersWithTotalCount
            {
                Dossiers = new PagedList<DossierInfo>(list
                .Skip((requestModel.PageNumber - 1) * requestModel.PageSize)
                .Take(requestModel.PageSize)
                .ToList(),
                 25,
                 requestModel.PageNumber,
                 requestModel.PageSize),
                TotalCount = list.Count
            });
        }

        /// <summary>
        /// The dossierId argument is not read, so every id returns the same sample file, except
        /// that its Id is a new Guid each time. The many DateTime.Now values make dates differ from
        /// call to call.
        /// </summary>
        public async Task<DossierDetail> GetDossierDetail(string dossierId)
        {
            await Task.Delay(2000);
            // The nested blocks such as DossierInfo = { ... } use collection and object
            // initializers that assign into instances the DossierDetail constructor must already
            // create. If those properties start out null, this throws a NullReferenceException.
            return new DossierDetail
            {
                DossierInfo =
                {
                    ARF_Code = "ABDCYTB123",
                    AuctionCreatedDate = null,
                    AuctionEstimateExpirationDate = null,
                    AuctionEstimateSentDate = null,
                    AuctionExpirationDate = null,
                    AuctionRequestedDate = null,
                    AuctionStartDate = null,
                    AuctionStatus = 1,
                    ReasonForRefusal = "Note from authority",
                    CreationDate = DateTime.Now,
                    DossierNumber = 2347858,
                    DossierType = 1,
                    Id = Guid.NewGuid().ToString(),
                    InvoiceOL_AcceptedDate= DateTime.Now,
                    Note = "My notes",
                    OL_AcceptedDate = DateTime.Now,
                    OL_RejectedDate = DateTime.Now,
                    OL_SendToAuthorityDate = DateTime.Now,
                    State = 1
                },
                DossierVehicle =
                {
                    ApprovalCode = "482098402",
                    ContractStatus = "Contract ok",
                    EngineCode = "9585AAKK",
                    HoursOfUse = 200,
                    Km = 20000,
                    LastRevisionDate = null,
                    MakeDes = "TESLA",
                    ModelDes = "Model S",
                    Optionals = "Autopilot",
                    PaintColor = "Bianco",
                    PaintDescription = "Opaco",
                    PaintType = 0,
                    Plate = "GA000AA",
                    Radiation = false,
                    RegistrationDate = DateTime.Now,
                    TypeDes = "Autoveicolo",
                    TyreWear = "90%",
                    VersionDes = "Performance",
                    VinNumber = "ZFA3340000P793826"
                },
                DossierRepairer =
                {
                    Address = "Via Esempio 1",
                    Email = "officina@riparatore.example",
                    Name ="Officina Esempio",
                    Phone = "0123456789"
                },
                Comparison = 
                {
                    DamageEstimates = { CreateDamageEstimateMock(), CreateDamageEstimateMock(), CreateDamageEstimateMock() }
                    
                }
                
            };
        }

        /// <summary>
        /// Builds one sample quote. Its TotalAmount of 324 is the sum of parts 100, labour 200,
        /// material 15 and garbage 9, and the single row has Price 100 times Quantity 1 equal to
        /// RowTotal 100, matching PartsAmount. Keep these consistent when editing so comparison
        /// screens show figures that add up.
        /// </summary>
        private DossierDetail.DamageEstimate CreateDamageEstimateMock()
        {
            return new DossierDetail.DamageEstimate
            {
                PartsAmount = 100,
                LabourAmount = 200,
                MaterialAmount = 15,
                GarbageAmount = 9,
                TotalAmount = 324,
                EstimateDetails =
                {
                    new DossierDetail.DamageEstimate.EstimateDetail
                    {
                        // Zero hours and zero discounts leave RowTotal equal to Price times
                        // Quantity.
                        TimeLA = 0, 
                        Description = "Porta ant.", 
                        Discount2 = 0, 
                        Discount1 = 0, 
                        Partnumber = "ABCDE123", 
                        Price = 100, 
                        Quantity = 1, 
                        RowTotal = 100
                    }
                }
                
            };
        }
    }
}
