/*
 * Serves the lists of payment types through two Bearer-protected GET endpoints under
 * v1/TypePayment. Each endpoint creates a TypePaymentManager over a new TypePaymentDAL, fetches a
 * list and wraps it in the shared response envelope. A non-empty list gives 200, an empty one
 * gives 400 "Incorrect data", and an exception gives 500 with its message.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Welmetro.Domain;
using Welmetro.Data;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Welmetro.Entities;

namespace BraroMex.Controllers
{
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class TypePaymentController : ControllerBase
    {
        [HttpGet]
        public IActionResult GetTypePayments()
        {
            IActionResult response;
            try
            {

                // No state survives the call: the manager and its DAL are created fresh for each
                // request.
                TypePaymentManager typePaymentManager = new TypePaymentManager(new TypePaymentDAL());
                var typePayment = typePaymentManager.GetTypePayments();
                // An empty list is reported as a bad request rather than as 200 with no items. If
                // the manager returned null instead, reading Count would throw, and the catch
                // would turn that into a 500.
                if (typePayment.Count > 0)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = typePayment, Error = false, Message = "Success" };
                    response = Ok(responseSuccessRequest);
                }
                else
                {
                    var responseBadRequest = new ResponseBadRequest { Error = true, Message = "Incorrect data" };
                    response = BadRequest(responseBadRequest);
                }
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest { Error = true, Message = ex.Message };
                response = StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
            return response;
        }

        /// <summary>
        /// Same flow as GetTypePayments, but it uses the manager's list for editing a purchase. An
        /// empty list still yields 400 here.
        /// </summary>
        [HttpGet]
        public IActionResult GetTypePaymentsForEditPurchase()
        {
            IActionResult response;
            try
            {

                TypePaymentManager typePaymentManager = new TypePaymentManager(new TypePaymentDAL());
                var typePayment = typePaymentManager.GetTypePaymentsForEditPurchase();
                if (typePayment.Count > 0)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = typePayment, Error = false, Message = "Success" };
                    response = Ok(responseSuccessRequest);
                }
                else
                {
                    var responseBadRequest = new ResponseBadRequest { Error = true, Message = "Incorrect data" };
                    response = BadRequest(responseBadRequest);
                }
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest { Error = true, Message = ex.Message };
                response = StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
            return response;
        }
    }
}
