/*
 * Technical data for one vehicle version variant, such as engine, power, doors, fuel and traction.
 */
namespace sellavan.Shared.Models
{
    public class BadaVehicleVersionDetail
    {
		public string body { get; set; }

		public int Code { get; set; }

		public int cvPower { get; set; }

		public string Cylinders { get; set; }

		public string Description { get; set; }

		public string Doors { get; set; }

		public int EngineCC { get; set; }

		public string EngineCodes { get; set; }

		public string Fuel { get; set; }

		public int kwPower { get; set; }

		public string Traction { get; set; }

		public string wdbNumber { get; set; }

		public string ImageUrl { get; set; }

		/// <summary>
		/// String concatenation turns null parts into empty text, so body "X" with no Description
		/// gives "X ".
		/// </summary>
		public override string ToString()
		{
			return body + " " + Description;
		}
    }
}
