/*
 * Lists dossier kinds, each with a fixed explicit integer value from 1 to 10.
 */
namespace sellavan.Shared.Models
{
    public enum DossierTypes
    {
        BodyShop = 1,
        Mechanical = 2,
        Tyres = 3,
        VetroCarGlass = 4,
        IncidentTyres = 5,
        LeasysGlass = 6,
        Glass = 7,
        Transport = 8,
        /// <summary>
        /// Multiple is an ordinary member; the enum has no flags attribute.
        /// </summary>
        Multiple = 9,
        OcmWarranty = 10
    }
}
