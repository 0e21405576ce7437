/*
 * Serves Bearer-authenticated lookup lists of departments, provinces and districts. Each action
 * creates a new LocationManager over a new LocationDAL, calls one list method, and returns 200
 * with the list when it has items. An empty list gives 400 "Incorrect data", and any exception
 * gives 500 with the exception message. Province and district lookups pass the posted
 * RequestLocation to the manager unchanged; the department lookup takes no input. No state is kept
 * between requests.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using System;
using System.Collections.Generic;

namespace BraroMex.Controllers
{
    /// <summary>
    /// Each route is v1/Location/{method name}, and every action requires a Bearer-authenticated
    /// caller.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class LocationController : ControllerBase
    {
        /// <summary>
        /// This is a POST even though it reads no request data, so clients must post to it.
        /// </summary>
        [HttpPost]
        public IActionResult GetDepartments()
        {
            try
            {
                List<Department> departments = new LocationManager(new LocationDAL()).listDepartment();
                // An empty department list is reported as 400, not as an empty success. A null
                // list would throw on Count and give 500.
                if (departments.Count > 0)
                {
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = departments;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }

        [HttpPost]
        public IActionResult GetProvince(RequestLocation requestLocation)
        {
            try
            {
                // Which provinces come back depends entirely on how the manager uses
                // requestLocation. No match gives the same 400 as bad input.
                List<Province> provinces = new LocationManager(new LocationDAL()).listProvince(requestLocation);
                if (provinces.Count > 0)
                {
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = provinces;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }

        [HttpPost]
        public IActionResult GetDistrict(RequestLocation requestLocation)
        {
            try
            {
                // Works like GetProvince: the request goes to listDistrict unchanged, and an empty
                // list gives 400.
                List<District> districts = new LocationManager(new LocationDAL()).listDistrict(requestLocation);
                if (districts.Count > 0)
                {
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = districts;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                // The exception text is returned to the caller as the Message, with status 500.
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }
    }
}
