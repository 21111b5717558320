// Stand-in back end: the in-memory store, seeded from seed.json at start; every change lives until the process ends.
using System.Text.Json;
using sellavan.Shared.Models;

namespace sellavan.Server;

public class User
{
    public string UserName { get; set; } = "";
    public string Password { get; set; } = "";
    /// <summary>Location, Supervisor, SupervisorViewer or Repairer.</summary>
    public string Role { get; set; } = "";
    public string? Location { get; set; }
    public int? RepairerId { get; set; }
}

public class AuctionMessage
{
    public int Id { get; set; }
    public string DossierId { get; set; } = "";
    /// <summary>0 for the manager thread.</summary>
    public int RepairerId { get; set; }
    public string Message { get; set; } = "";
    public bool FromRepairer { get; set; }
    public string UserName { get; set; } = "";
    public DateTime Date { get; set; }
    public bool Readed { get; set; }
}

public class Store
{
    public List<User> Users { get; set; } = [];
    public List<Repairer> Repairers { get; set; } = [];
    public List<AuctionMessage> AuctionMessages { get; set; } = [];

    public static Store Load(string path) =>
        JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
}
