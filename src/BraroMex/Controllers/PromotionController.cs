/*
 * Exposes CRUD endpoints for "Amount45" promotions, each one an authenticated POST. Each action
 * builds a new PromotionManager over a fresh PromotionDAL, calls one method and wraps its result
 * in a response object. Unlike the product actions, no ApplicationLogDAL is passed in. Any
 * non-null result is returned with 200 and "Success". A null result gives 400 with "Incorrect
 * data", and an exception gives 500 with the exception message.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using System;
using Microsoft.AspNetCore.Authorization;

namespace BraroMex.Controllers
{
    /// <summary>
    /// Same "Bearer" requirement and route pattern as the product endpoints, so actions are reached
    /// at v1/Promotion/{action name}.
    /// </summary>
    [Authorize (AuthenticationSchemes = "Bearer")]
    [ApiController]
    [Route("v1/[controller]/[action]")]
    public class PromotionController : ControllerBase
    {
        /// <summary>
        /// Admin listing of promotions; the request is bound from the JSON body because the class
        /// has ApiController.
        /// </summary>
        [HttpPost]
        public IActionResult GetPromotionAmount45Admin(RequestPromotionAmount45ForAdmin request)
        {
            try
            {
               // The manager is built on PromotionDAL alone, and both are discarded once the call
               // returns.
               var promotions = new PromotionManager(new PromotionDAL()).GetPromotionAmount45Admin(request);

                if (promotions != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = promotions,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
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

        /// <summary>
        /// Fetches one promotion by the id in the request; a null result gives 400, not 404.
        /// </summary>
        [HttpPost]
        public IActionResult GetDetailPromotionAmount45(RequestPromotionAmountId request)
        {
            try
            {
                var promotion = new PromotionManager(new PromotionDAL()).GetDetailPromotionAmount45(request);

                if (promotion != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = promotion,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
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

        /// <summary>
        /// Creates a promotion and returns whatever object the manager gives back as Data.
        /// </summary>
        [HttpPost]
        public IActionResult InsertPromotionAmount45(RequestInsertPromotionAmount45 request)
        {
            try
            {
                var responsePromotion = new PromotionManager(new PromotionDAL()).InsertPromotionAmount45(request);

                // Only null counts as failure here, so the shape of a successful insert result is
                // whatever PromotionManager returns.
                if (responsePromotion != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = responsePromotion,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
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

        /// <summary>
        /// Updates a promotion; the manager's non-null return value is sent back unchanged in Data.
        /// </summary>
        [HttpPost]
        public IActionResult UpdatePromotionAmount45(RequestUpdatePromotionAmount45 request)
        {
            try
            {
                var responsePromotion = new PromotionManager(new PromotionDAL()).UpdatePromotionAmount45(request);

                if (responsePromotion != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = responsePromotion,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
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

        /// <summary>
        /// Deletes a promotion, using the same id request type as GetDetailPromotionAmount45.
        /// </summary>
        [HttpPost]
        public IActionResult DeletePromotionAmount45(RequestPromotionAmountId request)
        {
            try
            {
                var promotion = new PromotionManager(new PromotionDAL()).DeletePromotionAmount45(request);

                // Success depends only on a non-null return, so the manager decides what a failed
                // delete yields.
                if (promotion != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = promotion,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                // As in the other actions, the client receives the exception's own message text.
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                // Manager and DAL failures are reported as 500, kept apart from the 400 given for
                // a null result.
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }
    }
}
