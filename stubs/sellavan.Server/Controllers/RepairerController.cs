// Stand-in back end: the repairers of seed.json.
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class RepairerController(Store store) : ControllerBase
{
    [HttpGet]
    public Repairer? GetRepairer(int repairerId) => store.Repairers.FirstOrDefault(e => e.Id == repairerId);
}
