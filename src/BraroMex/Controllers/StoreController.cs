/*
 * Exposes store lookups and updates as bearer-protected HTTP endpoints, each a thin wrapper around
 * one StoreManager call. Every action builds its own StoreManager over a fresh StoreDAL, so no
 * state is shared between requests or actions. The outcome is mapped to a uniform envelope: a
 * usable result becomes 200 with ResponseSuccessRequest, while an empty list, a null object or a
 * false flag becomes 400 with the fixed message "Incorrect data". Any exception thrown while
 * building the manager or calling it is caught and returned as 500, carrying the exception's own
 * message.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace BraroMex.Controllers
{
    /// <summary>
    /// Because of the [action] token, each URL ends in the method name, for example
    /// v1/Store/GetStoresForShopping. With [ApiController], the complex request parameters on the
    /// POST actions are read from the body, and invalid model state is answered with 400 before the
    /// action body runs.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class StoreController : ControllerBase
    {
        [HttpGet]
        public IActionResult GetStoresForShopping()
        {
            try
            {
                // The manager and data layer are created per call, so the catch block below also
                // covers failures while constructing them.
                var storeManager = new StoreManager(new StoreDAL());

                List<StoresForShopping> storesForShopping = storeManager.GetStoresForShopping();

                // An empty list is reported as a 400 rather than a successful empty result, so
                // callers cannot tell "no stores" apart from a bad request by status code alone.
                if (storesForShopping.Count > 0)
                    return Ok(new ResponseSuccessRequest { Error = false, Data = storesForShopping, Message = "Success" });
                else
                {
                    var response = new ResponseBadRequest { Error = true, Message = "Incorrect data" };
                    return BadRequest(response);
                }
            }
            catch (Exception ex)
            {
                // The raw exception message is passed through to the client in the Message field,
                // with Error set to true.
                var response = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        [HttpGet]
        public IActionResult GetStoresForAdmin()
        {
            try
            {
                var storeManager = new StoreManager(new StoreDAL());

                // The admin list reuses the StoresForShopping element type; only the manager
                // method that fills it differs from the shopping endpoint.
                List<StoresForShopping> storesForAdmin = storeManager.GetStoresForAdmin();

                if (storesForAdmin.Count > 0)
                    return Ok(new ResponseSuccessRequest { Error = false, Data = storesForAdmin, Message = "Success" });
                else
                {
                    // The same empty-list rule applies here: zero stores gives 400 with "Incorrect
                    // data".
                    var response = new ResponseBadRequest { Error = true, Message = "Incorrect data" };
                    return BadRequest(response);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        [HttpPost]
        public IActionResult GetIndexInformationWholesale(RequestStoreId request)
        {
            try
            {
                var storeManager = new StoreManager(new StoreDAL());

                // The store id arrives in the POST body as RequestStoreId; a null result from the
                // manager is the only case that leads to the 400 branch below.
                InformationWholesale informationWholesale = storeManager.GetIndexInformationWholesale(request);

                if (informationWholesale != null)
                    return Ok(new ResponseSuccessRequest { Error = false, Data = informationWholesale, Message = "Success" });
                else
                {
                    var response = new ResponseBadRequest { Error = true, Message = "Incorrect data" };
                    return BadRequest(response);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        [HttpPost]
        public IActionResult GetInformationWholesaleProfile(RequestStoreId request)
        {
            try
            {
                var storeManager = new StoreManager(new StoreDAL());

                // This shares its request type with GetIndexInformationWholesale and differs only
                // in the manager call and the returned object.
                InformationWholesaleProfile informationWholesaleProfile = storeManager.GetInformationWholesaleProfile(request);

                if (informationWholesaleProfile != null)
                    return Ok(new ResponseSuccessRequest { Error = false, Data = informationWholesaleProfile, Message = "Success" });
                else
                {
                    var response = new ResponseBadRequest { Error = true, Message = "Incorrect data" };
                    return BadRequest(response);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        [HttpPost]
        public IActionResult UpdateInformationWholesaleProfile(RequestInformationWholesaleProfile request)
        {
            try
            {
                var storeManager = new StoreManager(new StoreDAL());

                // The manager's boolean decides the status code: true returns 200 with Data =
                // true, and false returns 400.
                bool isUpdate = storeManager.UpdateInformationWholesaleProfile(request);

                if (isUpdate)
                    return Ok(new ResponseSuccessRequest { Error = false, Data = isUpdate, Message = "Success" });
                else
                {
                    var response = new ResponseBadRequest { Error = true, Message = "Incorrect data" };
                    return BadRequest(response);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        [HttpPost]
        public IActionResult GetStoreForAdmin(RequestStoreForAdmin request)
        {
            try
            {
                var storeManager = new StoreManager(new StoreDAL());

                // The paged result object is returned as it is; an empty page inside a non-null
                // object still counts as success, and only a null result gives 400.
                GetStoreForAdminPagination storeForAdmin = storeManager.GetStoreForAdmin(request);

                if (storeForAdmin != null)
                    return Ok(new ResponseSuccessRequest { Error = false, Data = storeForAdmin, Message = "Success" });
                else
                {
                    var response = new ResponseBadRequest { Error = true, Message = "Incorrect data" };
                    return BadRequest(response);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        [HttpPost]
        public IActionResult SaveStore(RequestSaveStore request)
        {
            try
            {
                var storeManager = new StoreManager(new StoreDAL());

                // SaveStore returns nothing, so success is inferred solely from the absence of an
                // exception, and Data is always the literal true.
                storeManager.SaveStore(request);

                return Ok(new ResponseSuccessRequest { Error = false, Data = true, Message = "Success" });
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        [HttpPost]
        public IActionResult UpdateStore(RequestUpdateStore request)
        {
            try
            {
                var storeManager = new StoreManager(new StoreDAL());

                // As with SaveStore, any outcome that does not throw is reported as 200 with Data
                // = true; there is no 400 path in this action.
                storeManager.UpdateStore(request);

                return Ok(new ResponseSuccessRequest { Error = false, Data = true, Message = "Success" });
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        [HttpPost]
        public IActionResult DetailStoreForAdmin(RequestStoreId request)
        {
            try
            {
                var storeManager = new StoreManager(new StoreDAL());

                // A null detail object, for example when the id matches nothing the manager
                // returns, yields 400 instead of 404.
                StoreDetailForAdmin storeDetail = storeManager.DetailStoreForAdmin(request);

                if (storeDetail != null)
                    return Ok(new ResponseSuccessRequest { Error = false, Data = storeDetail, Message = "Success" });
                else
                {
                    var response = new ResponseBadRequest { Error = true, Message = "Incorrect data" };
                    return BadRequest(response);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest { Error = true, Message = ex.Message };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }
    }
}
