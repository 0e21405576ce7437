/*
 * Exposes purchase operations as authenticated HTTP POST endpoints, each wrapping a single
 * PurchasesManager call in a common JSON envelope. Every action except the image upload builds a
 * fresh PurchasesManager from ten newly created data-access objects, so no manager or DAL state is
 * shared between requests or between actions. Results go back as ResponseSuccessRequest with Error
 * false, or as ResponseBadRequest with Error true under a 400 or 500 status. Query actions treat a
 * null result as bad input, and the update and validate actions treat false that way. The delete,
 * deposit, shipping-approval and pending-count actions report success whenever the manager call
 * returns without throwing.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Melbera.CrossCutting;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace BraroMex.Controllers
{
    /// <summary>
    /// ApiController makes ASP.NET Core bind the complex request types from the body and the
    /// IFormFile from the form. When model validation fails, it answers with its own automatic 400
    /// before the action runs, so the envelopes below are not produced in that case. The route
    /// template expands to v1/Purchase/{ActionName}, for example v1/Purchase/SavePurchase. The
    /// Authorize attribute rejects requests without an accepted bearer token before any action body
    /// runs.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class PurchaseController : ControllerBase
    {

        /*================= SAVE PURCHASE =========================*/

        [HttpPost]

        public IActionResult SavePurchase(RequestPurchases requestPurchases)
        {
            // The try covers both the manager call and the building of the envelope, so any
            // exception thrown inside PurchasesManager or its DALs lands in the catch below and
            // becomes a 500.
            try
            {
                // The argument order must match PurchasesManager's constructor. The same ten-DAL
                // list is repeated in every action, so a change to that constructor has to be made
                // in each of them.
                ResponseSavePurchase responseSavePurchase = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).SavePurchase(requestPurchases);

                // A null result is the only failure signal checked here; any non-null
                // ResponseSavePurchase, whatever its contents, is returned as success.
                if (responseSavePurchase != null)
                {
                    // Error false with Message "Success" is the success shape shared by every
                    // action, and the manager's result object is serialized as Data unchanged.
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = responseSavePurchase,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                // Reached only when the manager returned null without throwing; the message is
                // fixed and does not say which field was wrong.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                // The exception's own Message text goes into the response body, so clients see
                // whatever wording the manager or DAL used for the failure.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                // Returns 500 with the same Error/Message envelope as the 400 path, so clients can
                // parse both alike and tell input problems from server-side failures by status
                // code.
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        // END SAVE PURCHASE

        /*================= LIST PURCHASES BY USER =========================*/
        [HttpPost]

        public IActionResult PurchasesByUser(RequestPurchasesByUser requestPurchasesByUser)
        {
            try
            {
                // Paging parameters travel inside RequestPurchasesByUser, and the pagination
                // object that comes back is passed through without this action inspecting its
                // counts or rows.
                GetPurchasesByUserPagination getPurchasesByUserPagination = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), 
                    new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).PurchasesByUserPagination(requestPurchasesByUser);

                // Only null maps to a 400 here; whether an empty page comes back as null or as an
                // object with no rows is decided by the manager.
                if (getPurchasesByUserPagination != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = getPurchasesByUserPagination,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                // Same exception-to-500 mapping as every other action in this controller.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END PURCHASES BY USER

        /*================= LIST DETAIL PURCHASES BY PURCHASE =========================*/
        [HttpPost]

        public IActionResult DetailPurchasesByPurchase(RequestDetailPurchasesByPurchase requestDetailPurchasesByPurchase)
        {
            try
            {
                // DetailPurchasesByPurchasePagination's result is forwarded as Data only when it
                // is non-null; otherwise the fixed 400 below is returned.
                GetDetailPurchaseByPurchasePagination getDetailPurchaseByPurchasePagination = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), 
                    new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).DetailPurchasesByPurchasePagination(requestDetailPurchasesByPurchase);

                if (getDetailPurchaseByPurchasePagination != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = getDetailPurchaseByPurchasePagination,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END DETAIL PURCHASES BY PURCHASE


        /*================= DELETE PURCHASE =========================*/
        [HttpPost]

        public IActionResult DeletePurchase(RequestDeletePurchase requestDeletePurchase)
        {
            try
            {
                // The manager's return value, if any, is not read, so success here only means that
                // DeletePurchase completed without throwing.
                new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).DeletePurchase(requestDeletePurchase);

               
                    // Data is the literal string "Ok" rather than a result object, so the body
                    // tells the client nothing about what was removed.
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = "Ok",
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                

               


            }
            catch (Exception x)
            {
                // This action has no 400 path, so every delete failure arrives here as a 500,
                // including one the manager signals by throwing.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END DELETE PURCHASE



        /*================= SAVE PAYMENT IMG =========================*/
        [HttpPost]
        public IActionResult SavePaymentImage(IFormFile imageFile)
        {
            try
            {

                // All three checks must pass. A missing form field named imageFile binds to null,
                // a zero-byte upload fails the Length check, and UploadFile.HasExtension judges
                // the client-supplied name against UploadFile.Images. The && order means Length
                // and FileName are never read on a null file.
                if (imageFile != null && imageFile.Length > 0 && UploadFile.HasExtension(imageFile.FileName, UploadFile.Images))
                {


                    // Directory.GetCurrentDirectory returns the process working directory, so the
                    // target folder depends on where the host was started. The folder must already
                    // exist, because FileStream does not create directories, and the resulting
                    // exception becomes a 500 in the catch.
                    string uploadsFolder = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/PaymentImg");
                
                    // Only the extension of the client's name is kept and the rest is replaced by
                    // a new GUID. An upload named receipt.png is stored as the GUID text followed
                    // by .png, so two uploads with the same original name do not collide.
                    string uniqueFileName = Guid.NewGuid().ToString() + Path.GetExtension(imageFile.FileName);
                    // Neither the GUID text nor the value from Path.GetExtension contains a
                    // directory separator, so the combined path points directly into
                    // uploadsFolder.
                    string filePath = Path.Combine(uploadsFolder, uniqueFileName);

                    // FileMode.Create overwrites an existing file of the same name instead of
                    // failing. The using block disposes the stream, which closes the file before
                    // the response is built.
                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        // CopyTo copies the whole upload synchronously into the file stream.
                        imageFile.CopyTo(fileStream);      
                    }

                    // Only the generated file name goes back in Data, not the full server path.
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = uniqueFileName,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                // One message covers all three rejected cases in the condition above, so the
                // client cannot tell a missing file, an empty file and a disallowed extension
                // apart.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "No image uploaded"
                };

                return BadRequest(response);

            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }
        // END PAYMENT IMG

         /*================= PaymentDeposit =========================*/
        [HttpPost]

        public IActionResult SavePaymentDeposit(RequestPaymentDeposit requestPaymentDeposit)
        {
            try
            {
                // As in DeletePurchase, the call's result is ignored, and reaching the next line
                // counts as success.
                new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).SavePaymentDeposit(requestPaymentDeposit);

                ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                {
                    Error = false,
                    Data = "Ok",
                    Message = "Success"
                };
                return Ok(responseSuccessRequest);


            }
            catch (Exception x)
            {
                // A failure while saving the deposit can only surface here, as a 500 carrying the
                // exception message.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END PaymentDeposit

        
        /*================= GET PURCHASES PAGINATION FOR ADMIN =========================*/
        [HttpPost]
        public IActionResult GetPurchaseForAdmin(RequestPurchaseForAdmin requestPurchaseForAdmin)
        {
            try
            {

                // GetPurchaseForAdminPagination receives the administrator's filter and paging
                // request, and its pagination object is returned unchanged as Data.
                GetPurchaseForAdminPagination getPurchaseForAdminPagination = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).
                    GetPurchaseForAdminPagination(requestPurchaseForAdmin);


                // Null from the manager is the only case turned into the generic 400.
                if (getPurchaseForAdminPagination != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = getPurchaseForAdminPagination,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END GET PURCHASES PAGINATION FOR ADMIN


        /*================= GET Edit PURCHASE FOR ADMIN =========================*/
        [HttpPost]
        public IActionResult GetEditPurchaseAdmin(RequestEditPurchaseAndDetail requestEditPurchase)
        {
            try
            {

                // Loads the purchase selected by RequestEditPurchaseAndDetail into an
                // EditPurchaseAdmin object; the same request type also drives
                // GetPurchaseDetailForAdmin below.
                EditPurchaseAdmin getEditPurchaseAdmin = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).GetEditPurchaseAdmin(requestEditPurchase);


                // A null edit model becomes a 400 "Incorrect data", the same as an unmatched
                // query.
                if (getEditPurchaseAdmin != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = getEditPurchaseAdmin,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END Get Edit PURCHASE FOR ADMIN


        /*================= GET PURCHASE DETAIL FOR ADMIN =========================*/
        [HttpPost]
        public IActionResult GetPurchaseDetailForAdmin(RequestEditPurchaseAndDetail requestEditPurchase)
        {
            try
            {

                // Shares its request type with GetEditPurchaseAdmin but calls
                // GetPurchaseDetailForAdmin, which returns a pagination object rather than an edit
                // model.
                GetPurchaseDetailForAdminPagination getPurchaseDetailForAdmin = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).GetPurchaseDetailForAdmin(requestEditPurchase);


                // Null means failure and any non-null page is success, as in the other query
                // actions.
                if (getPurchaseDetailForAdmin != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = getPurchaseDetailForAdmin,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END GET PURCHASE DETAIL FOR ADMIN

         /*================= UpdatePurchase =========================*/
        [HttpPost]
        public IActionResult UpdatePurchase(RequestUpdatePurchaseAdmin requestUpdatePurchase)
        {
            try
            {

                // UpdatePurchase reports its outcome as a bool, so false is how the manager
                // signals a rejected update without throwing.
                bool transaccionOk = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).UpdatePurchase(requestUpdatePurchase);


                if (transaccionOk)
                {
                    // Data is taken from transaccionOk, which is true inside this branch, so the
                    // success body always carries true.
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = transaccionOk,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                // Reached when the manager returned false.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END UpdatePurchase

        /*============ Generate Purchase Report ===========*/
        [HttpPost]

        public IActionResult GeneratePurchaseReport(RequestPurchaseForReport requestPurchaseForReport)
        {
            try
            {
                // The report comes back from GetPurchaseForReport as a single string and is sent
                // inside the JSON envelope, not as a file response with its own content type.
                string generateReport = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).GetPurchaseForReport(requestPurchaseForReport);

                // Only null counts as failure; any non-null string is returned with status 200.
                if (generateReport != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = generateReport,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END Generate Purchase Report

        [HttpPost]

        public IActionResult GenerateDetailPurchaseReport(RequestPurchaseForReport requestPurchaseForReport)
        {
            try
            {
                // Follows the same flow and takes the same request type as GeneratePurchaseReport,
                // but the string comes from GetDetailPurchaseForReport.
                string generateReport = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).GetDetailPurchaseForReport(requestPurchaseForReport);

                // A null report string gives the fixed 400; anything else is wrapped as Data.
                if (generateReport != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = generateReport,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END Generate Detail Purchase Report

            /*================= GET PurchasesByWholesale ADMIN =========================*/
        [HttpPost]
        public IActionResult GetPurchasesByWholesale(RequestPurchaseByWholesale request)
        {
            try
            {

                // The result type is left to inference and is wrapped as Data without inspection.
                var getPurchasesByWholesale = new PurchasesManager(
                    new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(),
                    new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL())
                    .GetPurchasesByWholesale(request);

                // As in the other wholesale-free queries above, null is the only result treated as
                // bad input.
                if (getPurchasesByWholesale != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = getPurchasesByWholesale,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);


            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }
        //END PurchasesByWholesale

        /*================= ApprobeShippingStatusPurchase =========================*/
        [HttpPost]

        public IActionResult ApprobeShippingStatusPurchase(RequestPurchaseId request)
        {
            try
            {
                // Nothing returned by the shipping approval is used, so an unknown or invalid
                // purchase id only produces an error if the manager throws for it.
                new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).ApprobeShippingStatusPurchase(request);

                // The body carries the literal "Ok" and no updated purchase state.
                ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                {
                    Error = false,
                    Data = "Ok",
                    Message = "Success"
                };
                return Ok(responseSuccessRequest);

            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END ApprobeShippingStatusPurchase

        /*================= GetCountPendingPurchase =========================*/
        [HttpPost]

        public IActionResult GetCountPendingPurchase(RequestStatusPurchase request)
        {
            try
            {
               // Unlike the query actions, there is no null check here, so whatever
               // GetCountPendingPurchase yields, including zero or null, goes straight into a 200
               // response.
               var pendingPurchases = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).GetCountPendingPurchase(request);

                ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                {
                    Error = false,
                    Data = pendingPurchases,
                    Message = "Success"
                };
                return Ok(responseSuccessRequest);

            }
            catch (Exception x)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }


        }
        //END GetCountPendingPurchase

        /*================= ValidatePurchaseFromViewAdministrator =========================*/
        [HttpPost]
        public IActionResult ValidatePurchaseFromViewAdministrator(RequestPurchaseId request)
        {
            try
            {
               // Follows the UpdatePurchase pattern: true becomes a 200 with Data true, and false
               // becomes the generic 400 below.
               bool transaccionOk =  new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(), new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL()).ValidatePurchaseFromViewAdministrator(request);

                if (transaccionOk)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = transaccionOk,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }

                // Returned when the manager reports false for the purchase validation.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = "Incorrect data"
                };

                return BadRequest(response);

            }
            catch (Exception x)
            {
                // Exceptions from the validation step end here as a 500 carrying their message, as
                // in every other action.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = x.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }

        }
        //END ValidatePurchaseFromViewAdministrator

    }
}
