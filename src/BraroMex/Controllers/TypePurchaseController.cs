/*
 * Serves purchase-type lists under v1/TypePurchase for Bearer-authenticated callers.
 * GetTypePurchases is a POST whose body supplies only a user id, which is handed to
 * TypePurchaseManager; GetTypePurchasesForEditPurchase is a GET with no input. Both build a new
 * manager over a new TypePurchaseDAL on each call and use the same envelope: a non-empty list
 * gives 200, an empty list gives 400, and an exception gives 500 with its message.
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
    public class TypePurchaseController : ControllerBase
    {
        /// <summary>
        /// Only reads data, yet is a POST: the user id arrives in the request body as a
        /// UserIdByTypePurchases model.
        /// </summary>
        [HttpPost]
        public IActionResult GetTypePurchases(UserIdByTypePurchases userIdByType)
        {
            IActionResult response;
            try
            {

                TypePurchaseManager typePurchaseManager = new TypePurchaseManager(new TypePurchaseDAL());
                // userIdByType is dereferenced inside the try, so a null model surfaces as a 500
                // from the caught exception rather than as a 400. Only UserId is taken from the
                // request.
                var typePurchases = typePurchaseManager.GetTypePurchases(userIdByType.UserId);
                // A count of zero, for example a user id with no purchase types, returns 400
                // instead of an empty 200.
                if (typePurchases.Count > 0)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = typePurchases, Error = false, Message = "Success" };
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

        [HttpGet]
        public IActionResult GetTypePurchasesForEditPurchase()
        {
            IActionResult response;
            try
            {

                TypePurchaseManager typePurchaseManager = new TypePurchaseManager(new TypePurchaseDAL());
                var typePurchases = typePurchaseManager.GetTypePurchasesForEditPurchase();
                if (typePurchases.Count > 0)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = typePurchases, Error = false, Message = "Success" };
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
