/*
 * Exposes the wholesale commission operations as authenticated POST endpoints. Each action builds
 * a new CommissionWholesaleManager over a new CommissionWholesaleDAL, passes the bound request
 * straight to one manager method, and wraps the result in a shared envelope with Error, Data and
 * Message. Query actions treat a null result as a client error, and save, update and insert
 * actions treat false the same way; both answer 400 with "Incorrect data". Any exception raised
 * while building or running the manager call becomes a 500 whose Message is the exception's text.
 * The controller has no fields, so nothing is shared between actions except what the manager and
 * DAL reach themselves. The image upload action is the only one that skips the manager and writes
 * straight to disk.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Welmetro.Data;
using Welmetro.Domain;
using Melbera.CrossCutting;
using Melbera.Data;
using Melbera.Entities;
using System;
using System.IO;

namespace BraroMex.Controllers
{
    /// <summary>
    /// Each action is reached at v1/CommissionWholesale/{ActionName}, for example POST
    /// v1/CommissionWholesale/CommissionWholesaleByView, and only after the Bearer scheme
    /// authenticates the caller. [ApiController] binds the complex request parameters from the body
    /// and returns 400 by itself when model state is invalid, before the action body runs.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class CommissionWholesaleController : ControllerBase
    {

        /// <summary>
        /// Returns the by-view commission data for the request as Data. A null from the manager
        /// means 400 and an exception means 500.
        /// </summary>
        [HttpPost]
        public IActionResult CommissionWholesaleByView(Welmetro.Entities.Request.RequestCommissionWholesaleByViewStore request)
        {

            try
            {
                // A new manager and DAL are created on every call, so no instance outlives the
                // request. An exception thrown by either constructor is caught below and reported
                // as a 500, just like a failure inside the query.
                Welmetro.Entities.CommissionWholesaleByViewStore response = new CommissionWholesaleManager(new CommissionWholesaleDAL()).CommissionWholesaleByView(request);

                // Null is the only failure signal checked here, and it maps to 400, not 404.
                // Callers tell it apart from success by Error = true and the fixed message, not by
                // the absence of Data.
                if (response != null)
                {
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(respuesta);
                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                // The client receives only the exception's Message text. The exception type, inner
                // exceptions and stack trace are not put into the body.
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }


        /// <summary>
        /// Lists movements for a user. The GetMovementOfCommitteesWholesalePagination result is
        /// placed in Data unchanged, with the same null-to-400 and exception-to-500 mapping as
        /// CommissionWholesaleByView.
        /// </summary>
        [HttpPost]
        public IActionResult GetMovementOfCommitteesWholesaleForUser(Welmetro.Entities.Request.RequestMovementOfCommitteesWholesaleForUser request)
        {

            try
            {
                Welmetro.Entities.GetMovementOfCommitteesWholesalePagination response = new CommissionWholesaleManager(new CommissionWholesaleDAL()).GetMovementOfCommitteesWholesaleForUser(request);

                if (response != null)
                {
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(respuesta);
                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }

        /// <summary>
        /// Fetches the detail of one movement for the id-carrying request. Whatever makes the
        /// manager return null produces the same generic 400 as every other query here, so the body
        /// cannot show why nothing came back.
        /// </summary>
        [HttpPost]
        public IActionResult GetDetailMovementOfCommitteesWholesale(Welmetro.Entities.Request.RequestMovementOfCommitteesWholesaleId request)
        {

            try
            {
                Welmetro.Entities.DetailMovementOfCommitteesWholesale response = new CommissionWholesaleManager(new CommissionWholesaleDAL()).GetDetailMovementOfCommitteesWholesale(request);

                if (response != null)
                {
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(respuesta);
                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }

        /// <summary>
        /// Saves a movement submitted on the user side. Unlike the queries, the manager returns a
        /// bool, so success is judged by its value and not by null.
        /// </summary>
        [HttpPost]
        public IActionResult SaveMovementOfCommitteesWholesale(Welmetro.Entities.Request.RequestSaveMovementOfCommitteesWholesaleByUser request)
        {

            try
            {
                bool response = new CommissionWholesaleManager(new CommissionWholesaleDAL()).SaveMovementOfCommitteesWholesale(request);

                // false becomes 400 "Incorrect data", and true becomes 200 with Data set to the
                // boolean itself. A successful body therefore carries the literal true, not the
                // saved record or a new id.
                if (response)
                {
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(respuesta);
                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }
        /// <summary>
        /// Takes a single uploaded image from the multipart form field named imageFile and stores
        /// it under a generated name. It neither creates a manager nor touches the database.
        /// </summary>
        [HttpPost]
        public IActionResult SaveMovementOfCommitteesWholesaleFile(IFormFile imageFile)
        {
            try
            {
                // All three checks must pass: the file is present, it has at least one byte, and
                // UploadFile.HasExtension accepts its name against UploadFile.Images. Because &&
                // short-circuits, HasExtension never receives the name of a null file. A missing
                // or zero-length file gets the same 400 "No image uploaded" as a file whose
                // extension is rejected.
                if (imageFile != null && imageFile.Length > 0 && UploadFile.HasExtension(imageFile.FileName, UploadFile.Images))
                {
                    // The path resolves against the process working directory at request time, so
                    // the target folder moves if the host starts in another directory. The folder
                    // is not created here; if it is missing, the FileStream constructor throws
                    // DirectoryNotFoundException, and the catch turns that into a 500.
                    var uploadsFolder = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/MovementOfCommitteesWholesale");
                    // The stored name is a new GUID string followed by the extension as uploaded.
                    // For example, "receipt.JPG" becomes 36 GUID characters plus ".JPG". The
                    // original base name is dropped, and the extension keeps its case and leading
                    // dot.
                    var uniqueFileName = Guid.NewGuid().ToString() + Path.GetExtension(imageFile.FileName);
                    var imagePath = Path.Combine(uploadsFolder, uniqueFileName);

                    // FileMode.Create would truncate an existing file of the same name. The using
                    // block closes the stream before the response is built, so the whole file is
                    // on disk by the time the client receives its name.
                    using (var fileStream = new FileStream(imagePath, FileMode.Create))
                    {
                        imageFile.CopyTo(fileStream);
                    }

                    // Only the generated file name is returned, with no folder or full path.
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = uniqueFileName,
                        Message = "Success"
                    };

                    return Ok(respuesta);

                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "No image uploaded"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }



        }

        /// <summary>
        /// Admin listing of movements. It returns
        /// GetMovementOfCommitteesWholesalePaginationForAdmin as Data, and a null result is
        /// reported as 400 and an exception as 500.
        /// </summary>
        [HttpPost]
        public IActionResult GetMovementOfCommitteesWholesaleForAdmin(Welmetro.Entities.Request.RequestMovementOfCommitteesWholesaleForAdmin request)
        {

            try
            {
                Welmetro.Entities.GetMovementOfCommitteesWholesalePaginationForAdmin response = new CommissionWholesaleManager(new CommissionWholesaleDAL()).GetMovementOfCommitteesWholesaleForAdmin(request);

                if (response != null)
                {
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(respuesta);
                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }
        /// <summary>
        /// Admin-side save. It uses the same bool mapping as the user save: true gives 200 with
        /// Data = true, and false gives 400.
        /// </summary>
        [HttpPost]
        public IActionResult SaveMovementOfCommitteesWholesaleForAdmin(Welmetro.Entities.Request.RequestSaveMovementOfCommitteesWholesaleByAdmin request)
        {

            try
            {
                bool response = new CommissionWholesaleManager(new CommissionWholesaleDAL()).SaveMovementOfCommitteesWholesaleForAdmin(request);

                if (response)
                {
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(respuesta);
                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }

        /// <summary>
        /// Admin-side update of an existing movement. The manager's bool decides between 200 with
        /// Data = true and 400 "Incorrect data".
        /// </summary>
        [HttpPost]
        public IActionResult UpdateMovementOfCommitteesWholesaleForAdmin(Welmetro.Entities.Request.RequestUpdateMovementOfCommitteesWholesaleByAdmin request)
        {

            try
            {
                bool response = new CommissionWholesaleManager(new CommissionWholesaleDAL()).UpdateMovementOfCommitteesWholesaleForAdmin(request);

                if (response)
                {
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(respuesta);
                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }


        /// <summary>
        /// Unlike the other actions, this one takes its request type from Melbera.Entities.Request.
        /// The envelope types are still the Welmetro ones.
        /// </summary>
        [HttpPost]
        public IActionResult InsertComissionWholesaleTobeReceived(Melbera.Entities.Request.RequestCommissionPeriodId request)
        {

            try
            {
                // The manager receives the period id request as is. The bool result follows the
                // same true-to-200, false-to-400 rule as the save actions.
                bool response = new CommissionWholesaleManager(new CommissionWholesaleDAL()).InsertComissionWholesaleTobeReceived(request);

                if (response)
                {
                    Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(respuesta);
                }
                else
                {
                    Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(responsefail);
                }

            }
            catch (Exception ex)
            {
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }

    }
}
