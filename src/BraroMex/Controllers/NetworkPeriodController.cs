using Microsoft.AspNetCore.Mvc;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Welmetro.Data.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using System;
using Melbera.Entities.Request;

namespace BraroMex.Controllers
{
    /// <summary>
    /// Every action here requires a JWT bearer token and is reached at v1/NetworkPeriod/{method
    /// name}. Each call builds its own manager and data-access object, so nothing is shared between
    /// requests.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = JwtBearerDefaults.AuthenticationScheme)]
    public class NetworkPeriodController : ControllerBase
    {
        /// <summary>
        /// This method is to get the network period for MLM.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpGet]
        public IActionResult GetNetworkPeriodForMLM()
        {
            // returns a new list of NetworkPeriodDropDown
            try 
            { 
                var response = new NetworkPeriodManager(new NetworkPeriodDAL()).GetNetworkPeriodForMLM();

                // An empty list is answered with 400 "Incorrect data", not 200 with an empty list,
                // so callers must read that 400 as "no periods". A null list throws on Count and
                // ends up as a 500 through the catch below.
                if (response.Count > 0)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                // Any exception from the manager or data layer becomes a 500. Its body has the
                // same shape as the 400 answers and carries the exception's own message.
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }

        /// <summary>
        /// This method is to get all the list of the active network period.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpGet]
        public IActionResult ListAllNetworkPeriod()
        {
            // returns a new list of NetworkPeriodDropDown
            try
            {
                var response = new NetworkPeriodManager(new NetworkPeriodDAL()).ListAllNetworkPeriod();

                // Same empty-list rule as GetNetworkPeriodForMLM: zero rows give 400, and a null
                // list reaches the catch as a 500.
                if (response.Count > 0)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch(Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }
        /// <summary>
        /// This method is to get all the list of network period for admin.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>

        [HttpPost]
        public IActionResult GetNetworkPeriodForAdmin(RequestNetworkPeriodForAdmin request)
        {
            // returns a new list of getNetworkPeriodForAdmin for the admin
            try
            {
                // The request parameter has no source attribute. With ApiController a complex type
                // binds from the JSON body, and an invalid model is rejected with the framework's
                // own 400 before this code runs, in a different body shape from
                // ResponseBadRequest.
                var response = new NetworkPeriodManager(new NetworkPeriodDAL()).GetNetworkPeriodForAdmin(request);

                // Only null is rejected here. Unlike the list actions above, an empty result still
                // returns 200.
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);

            }

          
        }
        /// <summary>
        /// This method is to create a network period.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>

        [HttpPost]
        public IActionResult CreateNetworkPeriod(RequestCreateNetworkPeriod request)
        {
            // Only 200 or 500 come out of this action. The manager returns nothing to check, so
            // Data is always true once the call finishes, and any failure has to surface as an
            // exception.
            try
            {
                 new NetworkPeriodManager(new NetworkPeriodDAL()).CreateNetworkPeriod(request);

                
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = true,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }
        /// <summary>
        /// This method is to update a network period.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>

        [HttpPost]
        public IActionResult UpdateNetworkPeriod(RequestUpdateNetworkPeriod request)
        {
            // Same as create: success is assumed whenever UpdateNetworkPeriod returns without
            // throwing, and the caller never gets a 400 from this code.
            try
            {
                new NetworkPeriodManager(new NetworkPeriodDAL()).UpdateNetworkPeriod(request);


                ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                {
                    Data = true,
                    Error = false,
                    Message = "Success"
                };
                return Ok(responseSuccessRequest);

            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);

            }
        }

        /// <summary>
        /// This method is to get the detail of the network period for admin.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult GetNetworkPeriodDetailForAdmin(RequestNetworkPeriodId request)
        {
            // returns a new object of DetailNetworkPeriod 
            try
            {
                var response = new NetworkPeriodManager(new NetworkPeriodDAL()).GetNetworkPeriodDetailForAdmin(request);

                // A null detail gives 400 "Incorrect data"; any non-null object is returned as it
                // comes from the manager.
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }
        /// <summary>
        /// This method is to get the network period active.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpGet]
        public IActionResult GetNetworkPeriodActive()
        {
            // returns a new object of NetworkPeriod
            try
            {
                var response = new NetworkPeriodManager(new NetworkPeriodDAL()).GetNetworkPeriodActive();

                // Null gives 400 "Incorrect data". This lookup has no 404 or empty-200 path, so a
                // missing active period and a bad request share a status code.
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }
    }
}
