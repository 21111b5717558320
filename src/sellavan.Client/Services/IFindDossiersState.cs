/*
 * Declares shared search inputs for dossier lookup; SearchBy has only a getter, while
 * DossierNumber, Plate and RepairerId are settable beside Initialize.
 */
using Microsoft.AspNetCore.Components;

namespace sellavan.Client.Services {
    public interface IFindDossiersState {
        public enum enSearchBy { 
            none, 
            plate,
            repairer,
            dossierNumber
        };
        enSearchBy SearchBy { get; }
        string DossierNumber { get; set; }
        string Plate { get; set; }
        int RepairerId { get; set; } 
        void Initialize();
    }
}
