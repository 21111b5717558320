// Stand-in back end: the statistics' data.
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class StatisticController(Store store) : ControllerBase
{
    [HttpGet]
    public IEnumerable<Repairer> GetRepairers() => store.Repairers;
}
