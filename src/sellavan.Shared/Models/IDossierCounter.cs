/*
 * Describes a count of dossiers for one status, with a settable label and a read-only colour
 * string.
 */
namespace sellavan.Shared.Models
{
    public interface IDossierCounter
    {
        public int Status { get; set; }        
        public int DossierCount { get; set; }
        public string Color { get; }
        public string StatusLabel { get; set; }
        /// <summary>
        /// Clone returns the concrete DossierCounter type rather than the interface.
        /// </summary>
        public DossierCounter Clone();
    }
}
