/*
 * Declares an authenticated, Bearer-only controller routed at v1/Information/{ActionName} that has
 * no actions, so it serves no endpoints.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Welmetro.Data;
using Welmetro.Domain;
using Melbera.CrossCutting;
using Melbera.Data;
using Melbera.Entities;

namespace BraroMex.Controllers
{
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class InformationController : ControllerBase
    {
    }
}
