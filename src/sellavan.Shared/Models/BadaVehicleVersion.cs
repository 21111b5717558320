/*
 * Names one vehicle version and lists its detail variants.
 */
namespace sellavan.Shared.Models
{
    public class BadaVehicleVersion
    {
		public string Name { get; set; }

		public IList<BadaVehicleVersionDetail> Details { get; set; }
    }
}
