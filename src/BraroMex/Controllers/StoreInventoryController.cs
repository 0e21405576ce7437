/*
 * Exposes store-inventory operations as Bearer-authenticated POST endpoints, each reached at
 * v1/StoreInventory/ followed by the action name. Every action builds its own
 * StoreInventoryManager over six freshly created data-access objects, passes the bound request
 * model to the manager method of the same name, and wraps the result in a common response
 * envelope. No state is kept between calls, so the actions can be invoked in any order. A result
 * comes back as 200 with Error false and Message "Success", a null result as 400 with "Incorrect
 * data", and any thrown exception as 500 carrying the exception's message.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Welmetro.Domain;
using Welmetro.Data;
using Welmetro.Entities.Request;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Welmetro.Entities;

namespace BraroMex.Controllers
{
    /// <summary>
    /// By default, [ApiController] binds the complex action parameters from the request body and
    /// rejects an invalid model with an automatic 400 before the action body runs. The Authorize
    /// attribute limits every action to requests authenticated through the "Bearer" scheme.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class StoreInventoryController : ControllerBase
    {
        /// <summary>
        /// Takes a cart-add request model rather than an inventory request model. Whatever the
        /// manager returns for it becomes Data in the envelope, and null is treated as a bad
        /// request.
        /// </summary>
        [HttpPost]
        public IActionResult GetStockForProductAndStore(RequestAddProductCart requestStoreInventory)
        {
            // Assigned on each of the three paths (success, null result, exception), so the single
            // return at the end covers every outcome.
            IActionResult response;
            try
            {

                // The manager gets new DAL instances in this fixed order: store inventory,
                // package, purchase type, product, promotion and application log. Nothing is
                // shared or reused between requests, and a failure in any of these constructors
                // lands in the catch below.
                StoreInventoryManager storeInventoryManager = new StoreInventoryManager(new StoreInventoryDAL(), new PackageDAL(), new TypePurchaseDAL(), new ProductDAL(), new PromotionDAL(), new ApplicationLogDAL());
                var storeInventory = storeInventoryManager.GetStockForProductAndStore(requestStoreInventory);
                // Only null counts as failure here; any non-null value, even an empty one, is
                // returned as 200.
                if (storeInventory != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = storeInventory, Error = false, Message = "Success" };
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
                // Any exception, whether from building the data objects or from the manager call,
                // becomes a 500 whose Message is the exception text. The exception type and stack
                // trace are not included.
                var responseBadRequest = new ResponseBadRequest { Error = true, Message = ex.Message };
                response = StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
            return response;
        }

        /// <summary>
        /// Same flow as GetStockForProductAndStore, but it takes a RequestStoreInventory model and
        /// calls the manager's warehouse lookup.
        /// </summary>
        [HttpPost]
        public IActionResult GetStockForWarehouse(RequestStoreInventory requestStoreInventory)
        {
            IActionResult response;
            try
            {

                StoreInventoryManager storeInventoryManager = new StoreInventoryManager(new StoreInventoryDAL(), new PackageDAL(), new TypePurchaseDAL(), new ProductDAL(), new PromotionDAL(), new ApplicationLogDAL());
                var storeInventory = storeInventoryManager.GetStockForWarehouse(requestStoreInventory);
                if (storeInventory != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = storeInventory, Error = false, Message = "Success" };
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
        /// Paginated admin listing. The paging fields travel inside RequestStoreInventoryForAdmin
        /// and are passed through untouched, so any page bounds are applied by the manager, not
        /// here.
        /// </summary>
        [HttpPost]
        public IActionResult GetStoreInventoryForAdminPagination(RequestStoreInventoryForAdmin requestStoreInventory)
        {
            IActionResult response;
            try
            {

                StoreInventoryManager storeInventoryManager = new StoreInventoryManager(new StoreInventoryDAL(), new PackageDAL(), new TypePurchaseDAL(), new ProductDAL(), new PromotionDAL(), new ApplicationLogDAL());
                var storeInventory = storeInventoryManager.GetStoreInventoryForAdminPagination(requestStoreInventory);
                if (storeInventory != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = storeInventory, Error = false, Message = "Success" };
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
        /// Shares RequestDetailStoreInventoryForAdmin with GetDetailStoreInventoryByStoreId below;
        /// the two actions differ only in which manager method receives the model.
        /// </summary>
        [HttpPost]
        public IActionResult GetDetailStoreInventoryForAdminPagination(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory)
        {
            IActionResult response;
            try
            {

                StoreInventoryManager storeInventoryManager = new StoreInventoryManager(new StoreInventoryDAL(), new PackageDAL(), new TypePurchaseDAL(), new ProductDAL(), new PromotionDAL(), new ApplicationLogDAL());
                var storeInventory = storeInventoryManager.GetDetailStoreInventoryForAdminPagination(requestDetailStoreInventory);
                if (storeInventory != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = storeInventory, Error = false, Message = "Success" };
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
        /// Same request model and envelope as the paginated detail action, but it is routed to the
        /// manager's by-store lookup.
        /// </summary>
        [HttpPost]
        public IActionResult GetDetailStoreInventoryByStoreId(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory)
        {
            IActionResult response;
            try
            {

                StoreInventoryManager storeInventoryManager = new StoreInventoryManager(new StoreInventoryDAL(), new PackageDAL(), new TypePurchaseDAL(), new ProductDAL(), new PromotionDAL(), new ApplicationLogDAL());
                var storeInventory = storeInventoryManager.GetDetailStoreInventoryByStoreId(requestDetailStoreInventory);
                if (storeInventory != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = storeInventory, Error = false, Message = "Success" };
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
        /// Unlike the other actions, this one has no null check and no shared response variable.
        /// Whatever UpdateStockForAdmin returns, null included, is sent as Data with 200, and only
        /// an exception takes the 500 path.
        /// </summary>
        [HttpPost]
        public IActionResult UpdateStockForAdmin(RequestUpdateStockForAdmin requestUpdateStockForAdmin)
        {
            try
            {

                StoreInventoryManager storeInventoryManager = new StoreInventoryManager(new StoreInventoryDAL(), new PackageDAL(), new TypePurchaseDAL(), new ProductDAL(), new PromotionDAL(), new ApplicationLogDAL());
                // The returned value, held as a detail id, is passed back unchanged as the
                // response Data.
                var detailId = storeInventoryManager.UpdateStockForAdmin(requestUpdateStockForAdmin);
                var responseSuccessRequest = new ResponseSuccessRequest { Data = detailId, Error = false, Message = "Success" };
                return Ok(responseSuccessRequest);
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Returns the generated report as Data inside the envelope, not as a file result. A null
        /// report yields 400.
        /// </summary>
        [HttpPost]
        public IActionResult GenerateStoreInventoryReport(RequestDetailStoreInventoryForReport inventoryForReport)
        {
            IActionResult response;
            try
            {

                StoreInventoryManager storeInventoryManager = new StoreInventoryManager(new StoreInventoryDAL(), new PackageDAL(), new TypePurchaseDAL(), new ProductDAL(), new PromotionDAL(), new ApplicationLogDAL());
                var reportFile = storeInventoryManager.GenerateStoreInventoryReport(inventoryForReport);
                if (reportFile != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = reportFile, Error = false, Message = "Success" };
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
        /// Takes the SessionPurchase model directly and returns the manager's recalculation for it.
        /// A null result from the manager yields 400 with "Incorrect data".
        /// </summary>
        [HttpPost]
        public IActionResult NewCalculationByTypePurchase(SessionPurchase request)
        {
            IActionResult response;
            try
            {

                StoreInventoryManager storeInventoryManager = new StoreInventoryManager(new StoreInventoryDAL(), new PackageDAL(), new TypePurchaseDAL(), new ProductDAL(), new PromotionDAL(), new ApplicationLogDAL());
                var calculation = storeInventoryManager.NewCalculationByTypePurchase(request);
                if (calculation != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest { Data = calculation, Error = false, Message = "Success" };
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
