/*
 * Sends a plate's TyreOnBoard value as a one-letter code. The constants Summery, Winter and
 * FourSeasons hold the letters "E", "I" and "F".
 */
namespace sellavan.Shared.HttpRequestModels.Vehicles;

public class SendTyreOnBoardRequestModel
{
    public const string Summery = "E";
    public const string Winter = "I";
    public const string FourSeasons = "F";

    public string Plate { get; set; }

    public string TyreOnBoard { get; set; }
}
