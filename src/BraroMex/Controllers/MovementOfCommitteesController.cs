using Microsoft.AspNetCore.Mvc;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Welmetro.Data.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using System;
using System.IO;
using Melbera.Entities.Request;
using Melbera.CrossCutting;

namespace BraroMex.Controllers
{
    /// <summary>
    /// JwtBearerDefaults.AuthenticationScheme is "Bearer", the same scheme the other controllers
    /// name as a literal. The route is v1/MovementOfCommittees/ followed by the method name, so
    /// renaming a method changes its URL.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = JwtBearerDefaults.AuthenticationScheme)]
    public class MovementOfCommitteesController : ControllerBase
    {
        /// <summary>
        /// This method is to get the movement of committees.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult GetMovementOfCommitteesForUser(RequestMovementOfCommittees request)
        {
            // returns a new list of getMovementOfCommitteesPagination for the user
            try
            {
                // The manager needs both a movements DAL and a user-commission DAL. Both are built
                // fresh on every request, so no state survives between calls.
                var response = new MovementOfCommitteesManager(new MovementOfCommitteesDAL(), new UserCommissionDAL()).GetMovementOfCommitteesForUser(request);

                // Only null is treated as failure. A page with no rows is still non-null and
                // returns 200.
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                // Any exception, from the manager or the database layer, becomes a 500 whose
                // Message is the exception text. The body has the same shape as the 400 body, so
                // only the status code tells them apart.
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }
        /// <summary>
        /// This method is to save the movement of committees.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult SaveMovementOfCommittees(RequestSaveMovementOfCommitteesByUser request)
        {
            // returns a bool
            try
            {
                bool response = new MovementOfCommitteesManager(new MovementOfCommitteesDAL(), new UserCommissionDAL()).SaveMovementOfCommittees(request);

                // The manager signals failure by returning false, not by throwing. False becomes
                // 400 "Incorrect data", and on success Data is true.
                if (response)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        /// <summary>
        /// This method is to save the file of the movement of committees .
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a file name or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult SaveMovementOfCommitteesFile(IFormFile imageFile)
        {
            try
            {
                // Null, zero-length, and files whose name fails the UploadFile.Images extension
                // check are rejected before the disk is touched.
                if (imageFile != null && imageFile.Length > 0 && UploadFile.HasExtension(imageFile.FileName, UploadFile.Images))
                {
                    // These files go to a different folder from the wholesale uploads, so a name
                    // returned here can only be found under MovementOfCommittees. The path
                    // resolves against the working directory, and a missing folder makes
                    // FileStream throw, which returns 500.
                    var uploadsFolder = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/MovementOfCommittees");
                    // Only the client's extension is kept, dot and case included. For example,
                    // "photo.png" becomes a new GUID followed by ".png".
                    var uniqueFileName = Guid.NewGuid().ToString() + Path.GetExtension(imageFile.FileName);
                    var filePath = Path.Combine(uploadsFolder, uniqueFileName);
                    // FileMode.Create would overwrite a file with the same name. The GUID name
                    // makes that practically never happen.
                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        imageFile.CopyTo(fileStream);
                    }
                    // Data is the bare generated file name, with no folder path.
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = uniqueFileName,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "No image uploaded"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
            }
        }

        /// <summary>
        /// This method is to get the movement of committees fir admin.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult GetMovementOfCommitteesForAdmin(RequestMovementOfCommitteesForAdmin request)
        {
            // returns a new list of getMovementOfCommitteesPagination for the admin
            try
            {
                // Admin listing. It has its own request type and can return a different result
                // from the per-user listing.
                var response = new MovementOfCommitteesManager(new MovementOfCommitteesDAL(), new UserCommissionDAL()).GetMovementOfCommitteesForAdmin(request);

                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);

            }

          
        }
        /// <summary>
        /// This method is to save the movement of committees for admin.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult SaveMovementOfCommitteesForAdmin(RequestSaveMovementOfCommitteesByAdmin request)
        {
            // returns a bool
            try
            {
                // Admin save. The manager's false result becomes 400.
                bool response = new MovementOfCommitteesManager(new MovementOfCommitteesDAL(), new UserCommissionDAL()).SaveMovementOfCommitteesForAdmin(request);

                if (response)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }

        /// <summary>
        /// This method is to update the movement of committees for admin.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult UpdateMovementOfCommitteesForAdmin(RequestUpdateMovementOfCommitteesByAdmin request)
        {
            // returns a bool
            try
            {
                // Admin update. It follows the same bool contract as the saves: false means 400.
                bool response = new MovementOfCommitteesManager(new MovementOfCommitteesDAL(), new UserCommissionDAL()).UpdateMovementOfCommitteesForAdmin(request);

                if (response)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }

        /// <summary>
        /// This method is to insert the comission to pay for the user.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult InsertComissionTobeReceived(RequestCommissionPeriodId request)
        {
            // returns a bool
            try
            {
                // The method name, spelling included, is the URL segment, so clients call
                // InsertComissionTobeReceived exactly. False from the manager means 400, not an
                // empty success.
                bool response = new MovementOfCommitteesManager(new MovementOfCommitteesDAL(), new UserCommissionDAL()).InsertComissionTobeReceived(request);

                if (response)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);

            }
        }

        /// <summary>
        /// This method is to get the detail of the movement of committees.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult GetDetailMovementOfCommittees(RequestMovementOfCommitteesId request)
        {
            // returns a new object of DetailMovementOfCommittees
            try
            {
                var response = new MovementOfCommitteesManager(new MovementOfCommitteesDAL(), new UserCommissionDAL()).GetDetailMovementOfCommittees(request);

                // A null detail is reported as 400, never as 404.
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }

        /// <summary>
        /// This method is to get the movement of committees for the report.
        /// </summary>
        /// <returns>A ResponseSuccess contains HTTP 200 status code and a list with the results 
        /// of the query or ResponseError with code 400 with a message if no results found.</returns>
        [HttpPost]
        public IActionResult GetMovementOfCommitteesForReport(RequestMovementOfCommitteesForReport request)
        {
            // returns a string
            try
            {
                var response = new MovementOfCommitteesManager(new MovementOfCommitteesDAL(), new UserCommissionDAL()).GetMovementOfCommitteesForReport(request);

                // A null result gives 400. An empty string is not null, so it returns 200 with
                // empty Data.
                if (response != null)
                {
                    ResponseSuccessRequest responseSuccessRequest = new ResponseSuccessRequest()
                    {
                        Data = response,
                        Error = false,
                        Message = "Success"
                    };
                    return Ok(responseSuccessRequest);
                }
                else
                {
                    var response2 = new ResponseBadRequest
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(response2);
                }
            }
            catch (Exception ex)
            {
                var response = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, response);
                
            }
        }
    }
}
