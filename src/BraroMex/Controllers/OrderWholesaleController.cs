/*
 * Exposes wholesale-order operations as JWT-protected HTTP POST endpoints and wraps each
 * OrderWholesaleManager result in a common JSON envelope. Each manager-backed action builds a
 * fresh manager over new OrderWholesaleDAL, StoreInventoryDAL and StoreDAL instances, so nothing
 * is shared between requests or between actions. A non-null manager result becomes 200 with Error
 * false and the result in Data. A null result becomes 400 with "Incorrect data", and any exception
 * becomes 500 carrying the exception's message. SavePaymentImage alone skips the manager: it
 * writes an uploaded image to disk and returns the generated file name.
 */
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Melbera.CrossCutting;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace BraroMex.Controllers
{
    /// <summary>
    /// Each action is reached at v1/OrderWholesale/{ActionName}, for example
    /// v1/OrderWholesale/SaveOrder, and every one requires a valid JWT bearer token.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = JwtBearerDefaults.AuthenticationScheme)]
    public class OrderWholesaleController : Controller
    {
        /// <summary>
        /// Passes the posted order to the manager's SaveOrder and returns the manager's
        /// ResponseOrderWholesale inside Data on success.
        /// </summary>
        [HttpPost]
        public IActionResult SaveOrder([FromBody] RequestOrderWholesale requestOrder)
        {
            try
            {
                // The manager and its three DALs live only for this call; every other
                // manager-backed action repeats this same construction.
                ResponseOrderWholesale response =  new OrderWholesaleManager(new OrderWholesaleDAL(),new StoreInventoryDAL(),new StoreDAL()).SaveOrder(requestOrder);
                // A null result is the only case treated as invalid input; any non-null object is
                // reported as success, whatever its contents.
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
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
                // Exceptions from the manager or data layer are not rethrown; the client gets a
                // 500 whose Message is the raw exception text.
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Returns a paginated history for the store-scoped request; an empty page still yields 200
        /// as long as the manager returns a non-null pagination object.
        /// </summary>
        [HttpPost]
        public IActionResult GetWholesaleOrderHistorical([FromBody] RequestOrderWholesaleByStore request)
        {
            try
            {
                // The manager builds the pagination wrapper; this action adds no paging defaults
                // or bounds of its own, so whatever the request carries is passed through
                // unchanged.
                GetWholesaleOrderHistoricalPagination response = new OrderWholesaleManager(new OrderWholesaleDAL(), new StoreInventoryDAL(),new StoreDAL()).GetWholesaleOrderHistorical(request);
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                ResponseBadRequest responseBadRequest = new ResponseBadRequest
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
        /// Admin-scoped listing that takes a RequestOrderWholesaleByAdmin instead of a store
        /// filter; apart from the request type and manager method, its flow matches
        /// GetWholesaleOrderHistorical.
        /// </summary>
        [HttpPost]
        public IActionResult GetWholesaleOrderForAdmin([FromBody] RequestOrderWholesaleByAdmin request)
        {
            try
            {
                GetWholesaleOrderForAdminPagination response = new OrderWholesaleManager(new OrderWholesaleDAL(), new StoreInventoryDAL(),new StoreDAL()).GetWholesaleOrderForAdmin(request);
                // As with the other listings, only null counts as failure, so zero matching orders
                // still returns 200.
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                ResponseBadRequest responseBadRequest = new ResponseBadRequest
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
        /// Returns the line-level detail of one wholesale order, selected by the order id carried
        /// in the request, as a paginated result.
        /// </summary>
        [HttpPost]
        public IActionResult GetDetailWholesaleOrder([FromBody] RequestOrderWholesaleDetailByOrderWholesaleId request)
        {
            try
            {
                GetDetailOrderWholesalePagination response = new OrderWholesaleManager(new OrderWholesaleDAL(), new StoreInventoryDAL(), new StoreDAL()).GetDetailWholesaleOrder(request);
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                ResponseBadRequest responseBadRequest = new ResponseBadRequest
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
        /// Asks the manager to delete the order named by the id in the body. This is a POST rather
        /// than an HTTP DELETE because every action in this class is POST-only.
        /// </summary>
        [HttpPost]
        public IActionResult DeleteOrderWholesale([FromBody] RequestOrderWholesaleId requestOrder)
        {
            try
            {
                // The manager returns a ResponseOrderWholesale here as well, so a client can
                // handle save, delete and approve responses with the same Data shape.
                ResponseOrderWholesale response = new OrderWholesaleManager(new OrderWholesaleDAL(), new StoreInventoryDAL(),new StoreDAL()).DeleteOrderWholesale(requestOrder);
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                ResponseBadRequest responseBadRequest = new ResponseBadRequest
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
        /// Moves the identified order to approved through the manager; whether the order is in a
        /// state that allows this is decided there, and a refusal shows up here only as null (400)
        /// or an exception (500).
        /// </summary>
        [HttpPost]
        public IActionResult ApproveOrderWholesale([FromBody] RequestOrderWholesaleId requestOrder)
        {
            try
            {
                ResponseOrderWholesale response = new OrderWholesaleManager(new OrderWholesaleDAL(), new StoreInventoryDAL(),new StoreDAL()).ApproveOrderWholesale(requestOrder);
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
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
        /// Records a payment deposit against an order. The request's content is passed to the
        /// manager unchanged, and this action does not check it.
        /// </summary>
        [HttpPost]
        public IActionResult SavePaymentDepositWholesale([FromBody] RequestSavePaymentDepositWholesale requestOrder)
        {
            try
            {
                ResponseOrderWholesale response = new OrderWholesaleManager(new OrderWholesaleDAL(), new StoreInventoryDAL(),new StoreDAL()).SavePaymentDepositWholesale(requestOrder);
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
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
        /// Accepts one multipart form file named imageFile and stores it on the server, returning
        /// only the generated file name.
        /// </summary>
        [HttpPost]
        public IActionResult SavePaymentImage([FromForm] IFormFile imageFile)
        {
            try
            {
                // All three checks must pass: a file must be present, it must be non-empty, and
                // its original name must end in an extension listed in UploadFile.Images;
                // otherwise the response is 400 "No image uploaded".
                if (imageFile != null && imageFile.Length > 0 && UploadFile.HasExtension(imageFile.FileName, UploadFile.Images))
                {
                    // The folder is resolved against the process's current working directory, not
                    // the content root, so the storage location depends on where the host was
                    // started. The folder must already exist, or FileStream throws and the action
                    // returns 500.
                    var path = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/PaymentWholesale");
                    // The client's file name is discarded except for its extension. For example,
                    // "receipt.PNG" becomes something like "3f2a….PNG", so two uploads with the
                    // same name cannot collide.
                    var uniqueFileName = Guid.NewGuid().ToString() + Path.GetExtension(imageFile.FileName);
                    var filePath = Path.Combine(path, uniqueFileName);

                    // FileMode.Create would overwrite an existing file of the same name, which the
                    // random GUID name makes practically unreachable.
                    using (var stream = new FileStream(filePath, FileMode.Create))
                    {
                        imageFile.CopyTo(stream);
                    }

                    // Data holds just the bare file name, with no directory or URL, so callers
                    // must rebuild any path themselves.
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Error = false,
                        Data = uniqueFileName,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "No image uploaded"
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
        /// Marks the identified order's shipping as approved through the manager, using the same
        /// id-only request as delete and approve, and maps the result to 200, 400 or 500 like the
        /// other actions.
        /// </summary>
        [HttpPost]
        public IActionResult ApproveShippingStatus([FromBody] RequestOrderWholesaleId requestOrder)
        {
            try
            {
                ResponseOrderWholesale response = new OrderWholesaleManager(new OrderWholesaleDAL(), new StoreInventoryDAL(),new StoreDAL()).ApproveShippingStatus(requestOrder);
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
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
    }
}
