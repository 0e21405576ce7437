/*
 * Serves the package list used when editing a user, through a single JWT-protected GET endpoint
 * backed by a per-request PackageManager over a new PackageDAL. A non-empty list is returned as
 * 200 in the common success envelope, an empty list is reported as 400, and exceptions become 500
 * with their message.
 */
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;

namespace BraroMex.Controllers
{
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = JwtBearerDefaults.AuthenticationScheme)]
    public class PackageController : ControllerBase
    {
        /// <summary>
        /// Reached at v1/Package/GetAllPackagesForUserEdit and takes no parameters.
        /// </summary>
        [HttpGet]
        public IActionResult GetAllPackagesForUserEdit()
        {
            try
            {
                List<PackageForUserEdit> response = new PackageManager(new PackageDAL()).GetAllPackagesForUserEdit();

                // An empty list is deliberately reported as 400 "Incorrect data" rather than an
                // empty success. A null list would throw on Count and come back as 500.
                if (response.Count > 0)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    ResponseBadRequest responseBadRequest = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responseBadRequest);
                }
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }


    }
}
