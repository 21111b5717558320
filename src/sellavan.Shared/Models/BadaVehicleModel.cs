/*
 * Describes a vehicle make and model with its versions. A logo file name and a style class string
 * are derived from MakeCode.
 */
namespace sellavan.Shared.Models
{
    public class BadaVehicleModel
    {
		public int VehicleTypeCode { get; set; }
		public string VehicleTypeDescription { get; set; }

		public int MakeCode { get; set; }
		public string MakeDescription { get; set; }

		public int ModelCode { get; set; }
		public string ModelDescription { get; set; }
		/// <summary>
		/// With MakeCode 12 this yields "12.jpg", and MakeStyleClass yields "logo-make logo-12".
		/// </summary>
		public string MakeLogo
		{
			get
			{
				return $"{MakeCode}.jpg";
			}
		}
		public string MakeStyleClass
		{
			get
			{
				return $"logo-make logo-{MakeCode}";
			}
		}

		public override string ToString()
		{
			return $"{MakeDescription} {ModelDescription}";
		}

		public IEnumerable<BadaVehicleVersion> Versions { get; set; }
    }
}
