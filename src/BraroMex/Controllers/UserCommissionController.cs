/*
 * ASP.NET Core controller exposing POST endpoints that look up, report, update and recalculate
 * user commissions by delegating to UserCommissionManager. Every action builds a new manager with
 * fresh UserCommissionDAL, PurchaseDAL and CommissionWholesaleDAL instances, calls one manager
 * method with the bound request, and wraps the outcome in a response envelope. A null object or a
 * false flag becomes a 400 with Error=true, and any exception becomes a 500 whose Message carries
 * the exception text. The controller has no fields, so no state is shared between requests and the
 * actions can be called in any order.
 */
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Melbera.Entities.Request;
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace BraroMex.Controllers
{
    /// <summary>
    /// ApiController binds each complex action parameter from the request body and answers with an
    /// automatic 400 when model validation fails, so these actions only run with a bound request
    /// object.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]

    public class UserCommissionController : ControllerBase
    {

        /// <summary>
        /// Returns the commission summary for the user described in the request, or a 400 when the
        /// manager yields no data.
        /// </summary>
        [HttpPost]
        public IActionResult GetCommissionByUser(RequestUserCommissionByUser request)
        {
            try
            {
                // The manager is constructed per call with the three data-access objects in this
                // constructor order, and the same pattern repeats in every action below.
                CommissionByUser _result = new UserCommissionManager(
                    new UserCommissionDAL(),
                    new PurchaseDAL(),
                    new CommissionWholesaleDAL()).GetCommissionByUser(request);

                // A null result is treated as invalid or unknown input rather than a server fault,
                // which is why it maps to 400 instead of 404 or 500.
                if (_result != null)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    // Ok produces HTTP 200 with the envelope serialized as the body, and the
                    // commission object is placed in Data.
                    return Ok(response);
                }

                ResponseBadRequest badRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                // BadRequest produces HTTP 400 carrying the same envelope shape but with no Data.
                return BadRequest(badRequest);
            }
            catch (Exception exception)
            {
                // Exceptions from the manager or the data-access objects are caught here, and
                // their message text is copied verbatim into the response body.
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                // StatusCode is used because ControllerBase offers no dedicated 500 helper that
                // takes a body object.
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        /// <summary>
        /// Triggers a recalculation for the commission period in the request and reports only
        /// whether the manager returned true.
        /// </summary>
        [HttpPost]
        public IActionResult RecalculationPatronBonus(RequestCommissionPeriodId requestRecalculation)
        {
            try
            {
                bool _result = new UserCommissionManager(
                   new UserCommissionDAL(),
                     new PurchaseDAL(),
                     new CommissionWholesaleDAL()).RecalculationPatronBonus(requestRecalculation);

                // A false result is returned as 400 with the generic message "Error", while the
                // lookup endpoints use "Incorrect data".
                if (_result)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(response);
                }

                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Error"
                    };
                    // The false branch gives the caller no detail, so the cause has to be traced
                    // through the manager.
                    return BadRequest(badRequest);
                }
            }

            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                // Failures thrown during recalculation surface as 500 with the exception message,
                // and are kept distinct from the 400 returned for a false result.
                return StatusCode(StatusCodes.Status500InternalServerError, response);

            }

        }

        /// <summary>
        /// Same contract as RecalculationPatronBonus, but it delegates to
        /// RecalculationRetirementBonus for the given period.
        /// </summary>
        [HttpPost]
        public IActionResult RecalculationRetirementBonus(RequestCommissionPeriodId requestRecalculation)
        {
            try
            {
                bool _result = new UserCommissionManager(
                   new UserCommissionDAL(),
                     new PurchaseDAL(),
                     new CommissionWholesaleDAL()).RecalculationRetirementBonus(requestRecalculation);

                // Only a true result yields 200, with Data set to that true value.
                if (_result)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(response);
                }

                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Error"
                    };
                    // A false result returns 400 with "Error" and no further detail.
                    return BadRequest(badRequest);
                }
            }

            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);

            }

        }

        /// <summary>
        /// Same contract as the other period-based recalculations, but it delegates to
        /// RecalculationRTIBonus.
        /// </summary>
        [HttpPost]
        public IActionResult RecalculationRTIBonus(RequestCommissionPeriodId requestRecalculation)
        {
            try
            {
                bool _result = new UserCommissionManager(
                   new UserCommissionDAL(),
                     new PurchaseDAL(),
                     new CommissionWholesaleDAL()).RecalculationRTIBonus(requestRecalculation);

                // A false result gives 400 and true gives 200. The flag itself is echoed back in
                // Data.
                if (_result)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(response);
                }

                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Error"
                    };
                    return BadRequest(badRequest);
                }
            }

            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);

            }

        }

        /// <summary>
        /// Returns a paginated set of user commissions for the admin view, shaped by the filters in
        /// RequestUserCommissionForAdmin.
        /// </summary>
        [HttpPost]
        public IActionResult GetUserCommissionForAdmin(RequestUserCommissionForAdmin request)
        {
            try
            {
                GetUserCommissionPagination _result = new UserCommissionManager(
                    new UserCommissionDAL(),
                    new PurchaseDAL(),
                    new CommissionWholesaleDAL())
                    .GetUserCommissionForAdmin(request);

                // Only a null pagination object is rejected, so a non-null page is still returned
                // with 200 even if it holds no rows.
                if (_result != null)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(response);
                }
                ResponseBadRequest badRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                // The 400 message here matches GetCommissionByUser, so a client cannot tell these
                // two failures apart by message alone.
                return BadRequest(badRequest);
            }
            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        /// <summary>
        /// Produces the network-with-commission report for a period as a single string, which is
        /// returned unchanged in Data.
        /// </summary>
        [HttpPost]
        public IActionResult GetReportNetworkWithCommission(RequestCommissionPeriodId request)
        {
            try
            {
                string _result = new UserCommissionManager(
                    new UserCommissionDAL(),
                    new PurchaseDAL(),
                    new CommissionWholesaleDAL())
                    .GetReportNetworkWithCommission(request);

                // Only a null string triggers the 400, and any non-null string returned by the
                // manager is sent back as success.
                if (_result != null)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(response);
                }
                ResponseBadRequest badRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(badRequest);
            }
            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        /// <summary>
        /// Produces the general commission report for a period as a string, using the same null
        /// check and envelope as the network report.
        /// </summary>
        [HttpPost]
        public IActionResult GetReportGeneralCommission(RequestCommissionPeriodId request)
        {
            try
            {
                string _result = new UserCommissionManager(
                    new UserCommissionDAL(),
                    new PurchaseDAL(),
                    new CommissionWholesaleDAL())
                    .GetReportGeneralCommission(request);

                // The null check is the only validation done here, and any other checks on the
                // period are left to the manager.
                if (_result != null)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(response);
                }
                ResponseBadRequest badRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(badRequest);
            }
            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        /// <summary>
        /// Fetches the detailed breakdown of a single commission identified by RequestCommissionId.
        /// </summary>
        [HttpPost]
        public IActionResult GetDetailCommissionByCommissionId(RequestCommissionId request)
        {
            try
            {
                DetailCommissionByCommissionId _result = new UserCommissionManager(
                    new UserCommissionDAL(),
                    new PurchaseDAL(),
                    new CommissionWholesaleDAL())
                    .GetDetailCommissionByCommissionId(request);

                // A null detail, for example for a commission id the manager cannot resolve, is
                // answered with 400.
                if (_result != null)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(response);
                }
                ResponseBadRequest badRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(badRequest);
            }
            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        /// <summary>
        /// Applies the changes in the request to the commission with the given id and returns the
        /// manager's success flag.
        /// </summary>
        [HttpPost]
        public IActionResult UpdateCommissionUserByCommissionId(RequestUpdateCommissionByCommissionId request)
        {
            try
            {
                bool _result = new UserCommissionManager(
                    new UserCommissionDAL(),
                    new PurchaseDAL(),
                    new CommissionWholesaleDAL())
                    .UpdateCommissionUserByCommissionId(request);

                // Unlike the bonus recalculations, a false result here is reported with "Incorrect
                // data" rather than "Error".
                if (_result)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    // On success Data holds the boolean true and not the updated commission, so a
                    // client must fetch the detail again to see the new values.
                    return Ok(response);
                }
                ResponseBadRequest badRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(badRequest);
            }
            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        /// <summary>
        /// Recalculates wholesale commissions for the given period, and this action also answers a
        /// false result with "Incorrect data".
        /// </summary>
        [HttpPost]
        public IActionResult RecalculationCommissionWholesale(RequestCommissionPeriodId request)
        {
            try
            {
                bool _result = new UserCommissionManager(
                    new UserCommissionDAL(),
                    new PurchaseDAL(),
                    new CommissionWholesaleDAL())
                    .RecalculationCommissionWholesale(request);

                // A true result yields 200 with Data=true. Any other outcome follows the 400 and
                // 500 paths used throughout the controller.
                if (_result)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(response);
                }
                ResponseBadRequest badRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(badRequest);
            }
            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        /// <summary>
        /// Recalculates the team bonus for the given period with the same request type and response
        /// contract as RecalculationPatronBonus.
        /// </summary>
        [HttpPost]
        public IActionResult RecalculationTeamBonus(RequestCommissionPeriodId requestRecalculation)
        {
            try
            {
                bool _result = new UserCommissionManager(
                   new UserCommissionDAL(),
                     new PurchaseDAL(),
                     new CommissionWholesaleDAL()).RecalculationTeamBonus(requestRecalculation);

                // A false result yields 400 with "Error", matching the patron, retirement and RTI
                // bonus actions.
                if (_result)
                {
                    ResponseSuccessRequest response = new ResponseSuccessRequest
                    {
                        Data = _result,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(response);
                }

                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Error"
                    };
                    return BadRequest(badRequest);
                }
            }

            catch (Exception exception)
            {
                ResponseBadRequest response = new ResponseBadRequest
                {
                    Error = true,
                    Message = exception.Message
                };

                // As in every action, an exception inside the manager is turned into a 500 with
                // the exception message rather than propagating to the framework.
                return StatusCode(StatusCodes.Status500InternalServerError, response);

            }

        }
    }
}
