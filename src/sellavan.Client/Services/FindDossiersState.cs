/*
 * Holds the dossier search criteria and works out which single criterion drives the search,
 * checking them in a fixed priority order.
 */
namespace sellavan.Client.Services
{
    public class FindDossiersState : IFindDossiersState
    {
        /// <summary>
        /// Dossier number wins over plate, and plate wins over repairer. For example, a blank
        /// DossierNumber with Plate "AB12" and RepairerId 5 yields plate. Null or whitespace text
        /// counts as unset.
        /// </summary>
        IFindDossiersState.enSearchBy IFindDossiersState.SearchBy
        {
            get
            {
                if( !string.IsNullOrWhiteSpace( DossierNumber))
                    return IFindDossiersState.enSearchBy.dossierNumber;

                if( !string.IsNullOrWhiteSpace(Plate))
                    return IFindDossiersState.enSearchBy.plate;

                if (RepairerId > 0)
                    return IFindDossiersState.enSearchBy.repairer;

                return IFindDossiersState.enSearchBy.none;
                
            }
        }

        public string DossierNumber { get; set; }

        public string Plate { get; set; }
        
        public int RepairerId { get; set; }

        public void Initialize()
        {
            DossierNumber = "";
            Plate = "";
            RepairerId = 0;
        }        
    }
}
