/*
 * Exposes user-account HTTP endpoints that hand the work to UserManager and wrap every outcome in
 * one response envelope. Each action builds its own UserManager from new UserDAL,
 * NetworkPeriodDAL, UserNetworkDAL, UserCommissionDAL and PurchaseDAL instances, so this class
 * keeps no state between requests. A successful result becomes 200 with Error false and the
 * payload in Data. A false status, a null result or a false result becomes 400 with Error true,
 * and any exception becomes 500 carrying the exception message. The two image actions skip
 * UserManager: they write uploaded files under StaticFiles/ProfileImg in the process working
 * directory and return the generated file name.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using BraroMex.Entities;
using Melbera.CrossCutting;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace BraroMex.Controllers
{
    /// <summary>
    /// With [ApiController], complex parameters bind from the request body, IFormFile binds from
    /// the form, and an invalid model state is answered with 400 before the action runs. The route
    /// maps each method to POST v1/User/{MethodName}, for example v1/User/RegisterUser. The
    /// Authorize attribute requires a caller authenticated with the Bearer scheme for every action
    /// here.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class UserController : ControllerBase
    {
        /// <summary>
        /// Registers a user through UserManager.RegisterUser. When Status is true, only the new
        /// UserId goes back in Data, not the whole ResponseSaveUser. When Status is false, the
        /// manager's own Message is forwarded in a 400.
        /// </summary>
        [HttpPost]
        public IActionResult RegisterUser(RequestUser requestUser)
        {
            ResponseSaveUser responseSaveUser;
            // request a entidades
            try
            {
                // The manager and its five DAL objects are constructed inside the try, so an
                // exception thrown while building them also ends in the 500 branch rather than
                // escaping the action.
                responseSaveUser = new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).RegisterUser(requestUser);
                if (responseSaveUser.Status)
                {
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = responseSaveUser.UserId,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = responseSaveUser.Message
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                // Every exception raised inside the try ends here as a 500, with e.Message copied
                // into the body unchanged; each action below repeats this same catch shape.
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Stores a new profile image and returns its generated file name. Nothing is written
        /// unless the file is non-null, has a length above zero, and its name passes
        /// UploadFile.HasExtension against UploadFile.Images; otherwise the result is 400 "No image
        /// uploaded".
        /// </summary>
        [HttpPost]
        public IActionResult SaveProfileImage(IFormFile imageFile)
        {
            try
            {
                if (imageFile != null && imageFile.Length > 0 && UploadFile.HasExtension(imageFile.FileName, UploadFile.Images))
                {
                    // Directorio donde se guardarán las imágenes
                    var uploads = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/ProfileImg");
                    // The stored name is a new GUID followed by the uploaded extension as
                    // Path.GetExtension returns it, so "me.jpg" becomes "<guid>.jpg". Two uploads
                    // with the same client file name therefore land in different files, and the
                    // client's base name is discarded.
                    var uniqueFileName = Guid.NewGuid().ToString() + Path.GetExtension(imageFile.FileName);
                    var filePath = Path.Combine(uploads, uniqueFileName);

                    // Guardar la imagen
                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        // CopyTo writes the whole upload into the new file; FileMode.Create would
                        // overwrite an existing file of that name. If the ProfileImg folder does
                        // not exist, the FileStream constructor throws and the catch turns it into
                        // a 500.
                        imageFile.CopyTo(fileStream);
                    }

                    // Data holds only the bare file name, not a folder path or URL;
                    // UpdateProfileImage resolves such a name inside the same ProfileImg folder
                    // when it is passed back as deleteFile.
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = uniqueFileName,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "No image uploaded"
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Replaces a profile image. The request must pass the same image checks as
        /// SaveProfileImage and must also carry a non-empty deleteFile naming the previous image,
        /// both read from the multipart form.
        /// </summary>
        [HttpPost]
        public IActionResult UpdateProfileImage(IFormFile imageFile, [FromForm] RequestUpdateImage requestUpdateImage)
        {
            try
            {
                // An empty or missing deleteFile sends the request to the 400 "No image uploaded"
                // branch even when a valid image was sent, so no file is written in that case.
                if (imageFile != null && imageFile.Length > 0 && !string.IsNullOrEmpty(requestUpdateImage.deleteFile) && UploadFile.HasExtension(imageFile.FileName, UploadFile.Images))
                {
                    var uploads = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/ProfileImg");

                    //Guardar la imagen
                    var uniqueFileName = Guid.NewGuid().ToString() + Path.GetExtension(imageFile.FileName);
                    var filePath = Path.Combine(uploads, uniqueFileName);

                    // The new image is written before the old one is removed, so a failure while
                    // writing leaves the previous image on disk and the request ends as a 500.
                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        imageFile.CopyTo(fileStream);
                    }

                    //Eliminar la foto anterior
                    var deleteFilePath = Path.Combine(uploads, Path.GetFileName(requestUpdateImage.deleteFile));

                    // Path.GetFileName keeps only the last segment of deleteFile, so "sub/old.png"
                    // resolves to ProfileImg/old.png. A name that matches no existing file is
                    // skipped silently, and the action still returns 200 with the new name.
                    if (System.IO.File.Exists(deleteFilePath))
                    {
                        System.IO.File.Delete(deleteFilePath);
                    }

                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = uniqueFileName,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "No image uploaded"
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Returns the profile for requestUser.UserId only; a null from UserManager.GetUserProfile
        /// is reported as 400 "Incorrect data" instead of a not-found status.
        /// </summary>
        [HttpPost]
        public IActionResult GetUserProfile(RequestGetUserProfile requestUser)
        {
            UserProfile responseUserProfile;
            // request a entidades
            try
            {
                responseUserProfile = new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).GetUserProfile(requestUser.UserId);
                if (responseUserProfile is not null)
                {
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = responseUserProfile,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Updates profile fields through UserManager.UpdateUserProfile. Unlike RegisterUser, a
        /// successful call returns the whole ResponseSaveUser in Data, and Status false forwards
        /// the manager's Message as a 400.
        /// </summary>
        [HttpPost]
        public IActionResult UpdateUser(RequestUpdateUserProfile requestUser)
        {
            ResponseSaveUser responseSaveUser;
            // request a entidades
            try
            {
                responseSaveUser = new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).UpdateUserProfile(requestUser);
                if (responseSaveUser.Status)
                {
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = responseSaveUser,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = responseSaveUser.Message
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// The result of UserManager.UpdatePassword is never inspected: any normal return yields
        /// 200 with Data "Ok". Only an exception produces a non-success response here.
        /// </summary>
        [HttpPost]
        public IActionResult UpdatePassword(RequestUpdatePassword requestPassword)
        {
            // request a entidades
            try
            {
                new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).UpdatePassword(requestPassword);
                ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                {
                    Error = false,
                    Data = "Ok",
                    Message = "Success"
                };

                return Ok(responseSuccess);
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Passes the whole request to UserManager.GetUserForAdminPagination. Only a null result
        /// counts as failure, so any non-null pagination object is returned as 200 whatever it
        /// contains.
        /// </summary>
        [HttpPost]
        public IActionResult GetUserForAdmin(RequestUserForAdmin requestUserForAdmin)
        {
            GetUserForAdminPagination userForAdmin;
            // request a entidades
            try
            {
                userForAdmin = new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).GetUserForAdminPagination(requestUserForAdmin);
                if (userForAdmin is not null)
                {
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = userForAdmin,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Takes the same request type as GetUserProfile, but passes the whole request object to
        /// GetUserDetailForAdmin rather than just UserId. A null detail becomes 400 "Incorrect
        /// data".
        /// </summary>
        [HttpPost]
        public IActionResult GetUserDetailForAdmin(RequestGetUserProfile requestUser)
        {
            UserDetailForAdmin userDetail;
            // request a entidades
            try
            {
                userDetail = new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).GetUserDetailForAdmin(requestUser);
                if (userDetail is not null)
                {
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = userDetail,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// The bool from UpdateUserForAdmin both picks the branch and, when true, is echoed back as
        /// Data. False gives a generic 400 "Error" with no detail from the manager.
        /// </summary>
        [HttpPost]
        public IActionResult UpdateUserForAdmin(RequestUserDetailForAdmin userProfile)
        {
            bool userDetail;
            // request a entidades
            try
            {
                userDetail = new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).UpdateUserForAdmin(userProfile);
                if (userDetail)
                {
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = userDetail,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Error"
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Only a null list from GetDropDownPatrons is a 400. A non-null empty list is returned as
        /// 200 with an empty Data collection.
        /// </summary>
        [HttpPost]
        public IActionResult GetDropDownPatrons(RequestGetDropDownPatron requestPatron)
        {
            List<PatronDropDown> patronesDropDown;
            // request a entidades
            try
            {
                patronesDropDown = new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).GetDropDownPatrons(requestPatron);
                if (patronesDropDown is not null)
                {
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = patronesDropDown,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// DeleteUser's true result is echoed as Data on success; false is reported as 400
        /// "Incorrect data", the same message used for the lookup actions.
        /// </summary>
        [HttpPost]
        public IActionResult DeleteUser(RequestDeleteUser requestDelete)
        {
            bool deleteUser;
            // request a entidades
            try
            {
                deleteUser = new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).DeleteUser(requestDelete);
                if (deleteUser)
                {
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = deleteUser,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Takes no request data even though it is bound to POST. The string returned by
        /// UserManager.GetUserForReport is passed through unchanged in Data, and a null return
        /// becomes 400 "Incorrect data".
        /// </summary>
        [HttpPost]
        public IActionResult GenerateUserReport()
        {
            string responsePath;
            //Enviar request a entidades
            try
            {
                responsePath = new UserManager(new UserDAL(), new NetworkPeriodDAL(),
                    new UserNetworkDAL(), new UserCommissionDAL(), new PurchaseDAL()).GetUserForReport();
                if (responsePath is not null)
                {
                    ResponseSuccessRequest responseSuccess = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = responsePath,
                        Message = "Success"
                    };

                    return Ok(responseSuccess);
                }
                else
                {
                    ResponseBadRequest responseRequest = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };
                    return BadRequest(responseRequest);
                }
            }
            catch (Exception e)
            {
                ResponseBadRequest responseBadRequest = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }
    }
}
