/*
 * Declares one asynchronous lookup of a Repairer by its int id.
 */
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    public interface IRepairerService {
        Task<Repairer> GetRepairer(int repairerId);
    }
}
