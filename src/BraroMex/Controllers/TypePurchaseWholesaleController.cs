/*
 * Serves wholesale purchase-type data under v1/TypePurchaseWholesale for Bearer-authenticated
 * callers. Both actions create a TypePurchaseWholesaleManager over a new TypePurchaseWholesaleDAL
 * on each call and share the response envelope, and both map any exception to 500 carrying its
 * message. They differ in how failure is detected: the GET list is rejected when it is empty,
 * while the POST rules lookup is rejected only when it is null.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Welmetro.Domain;
using Welmetro.Data;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace BraroMex.Controllers
{
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class TypePurchaseWholesaleController : ControllerBase
    {
        [HttpGet]
        public IActionResult GetTypePurchaseWholesaleForOrder()
        {
            IActionResult response;
            try
            {

                TypePurchaseWholesaleManager typePurchaseWholesaleManager = new TypePurchaseWholesaleManager(new TypePurchaseWholesaleDAL());
                var typePurchaseWholesaleForOrder = typePurchaseWholesaleManager.GetTypePurchaseWholesaleForOrder();
                // An empty list yields 400 "Incorrect data". A null list would throw on Count and
                // end in the 500 branch.
                if (typePurchaseWholesaleForOrder.Count > 0)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = typePurchaseWholesaleForOrder, Error = false, Message = "Success" };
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
        /// Takes a RequestGetRulesForTypePurchase model from the body and returns whatever rules
        /// object the manager builds for it.
        /// </summary>
        [HttpPost]
        public IActionResult GetRulesForWholesaleOrder(RequestGetRulesForTypePurchase request)
        {
            IActionResult response;
            try
            {

                TypePurchaseWholesaleManager typePurchaseWholesaleManager = new TypePurchaseWholesaleManager(new TypePurchaseWholesaleDAL());
                var rulesWholesaleOrder = typePurchaseWholesaleManager.GetRulesForWholesaleOrder(request);
                // Only null counts as failure here, so any non-null rules result returns 200,
                // unlike the Count check in GetTypePurchaseWholesaleForOrder.
                if (rulesWholesaleOrder != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = rulesWholesaleOrder, Error = false, Message = "Success" };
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
                // Same 500 mapping as the list action: the exception message is returned as it is,
                // without the exception type.
                var responseBadRequest = new ResponseBadRequest { Error = true, Message = ex.Message };
                response = StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
            return response;
        }
    }
}
