/*
 * Serves the index data for one request from a single authenticated POST at
 * v1/IndexData/GetIndexData. It builds an IndexDataManager over both an IndexDataDAL and a
 * UserCommissionDAL. A null result becomes 400 "Incorrect data", and any exception becomes a 500
 * carrying the exception's message.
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
using System;

namespace BraroMex.Controllers
{
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class IndexDataController : ControllerBase
    {

        [HttpPost]
        public IActionResult GetIndexData(Welmetro.Entities.Request.RequestIndex request)
        {

            try
            {
                // Both DALs are created fresh for each call and handed to the manager together, so
                // the manager can read from both stores within the one request. An exception from
                // any constructor lands in the catch below as a 500.
                Welmetro.Entities.IndexData response = new IndexDataManager(new IndexDataDAL(), new UserCommissionDAL()).GetIndexData(request);
                if (response != null)
                {
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(respuesta);
                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }
    }
}
