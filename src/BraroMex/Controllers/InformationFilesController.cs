/*
 * Serves Bearer-authenticated HTTP endpoints for information-file records and the files behind
 * them: paginated listings, one record's details, file types, insert, update, delete and file
 * upload. Each record action creates a new InformationFilesManager over a new InformationFilesDAL,
 * makes one call, and wraps the result in a ResponseSuccessRequest (200) or a ResponseBadRequest
 * (400 when the result is null, empty or false). Any exception becomes a 500 whose Message is the
 * exception text. Uploads are written to StaticFiles/InformationFiles under the process's current
 * directory, and the delete action removes files from that same folder. The controller keeps no
 * state between requests.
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

namespace BraroMex.Controllers
{
    /// <summary>
    /// Each route is v1/InformationFiles/{method name}, so renaming an action changes its URL.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class InformationFilesController : ControllerBase
    {
        [HttpPost]
        public IActionResult GetDocumentsForUser(RequestInformationFiles request)
        {
            try
            {
               GetInformationFilesForUserPagination documents = new InformationFilesManager(new InformationFilesDAL()).GetDocumentsForUser(request);
                if (documents != null)
                {
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = documents;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                // The raw exception message goes back to the caller, with status 500 rather than
                // 400.
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }

        [HttpGet]
        public IActionResult GetListFileType()
        {
            try
            {
                List<ListFileType> fileTypes = new InformationFilesManager(new InformationFilesDAL()).GetListFileType();
                // Unlike the paginated actions, an empty list counts as failure and gives 400. A
                // null list would throw on Count and end in the 500 branch.
                if (fileTypes.Count > 0)
                {
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = fileTypes;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }

        [HttpPost]
        public IActionResult GetInformationFilesForAdmin(RequestInformationFiles request)
        {
            try
            {
                // Same contract as GetDocumentsForUser: the admin pagination object is returned as
                // is, and only null gives 400.
                GetInformationFilesForAdminPagination informationFilesForAdmins = new InformationFilesManager(new InformationFilesDAL()).GetInformationFilesForAdmin(request);
                if (informationFilesForAdmins != null)
                {
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = informationFilesForAdmins;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }

        [HttpPost]
        public IActionResult GetDetailInformationFilesForAdmin(RequestInformationFilesId request)
        {
            try
            {
                // Looks up one record by the id in the request. A null result, such as for an id
                // the manager finds nothing for, gives 400.
                DetailInformationFilesForAdmin detailFilesForAdmins = new InformationFilesManager(new InformationFilesDAL()).GetDetailInformationFilesForAdmin(request);
                if (detailFilesForAdmins != null)
                {
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = detailFilesForAdmins;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }

        [HttpPost]
        public IActionResult InsertInformationFiles(RequestInsertInformationFiles request)
        {
            try
            {
                // The manager's boolean is both the branch condition and the response Data, so a
                // success body always carries true.
                bool insertInformation = new InformationFilesManager(new InformationFilesDAL()).InsertInformationFiles(request);
                if (insertInformation)
                {
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = insertInformation;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }

        [HttpPost]
        public IActionResult UpdateInformationFiles(RequestUpdateInformationFiles request)
        {
            try
            {
                // Same pattern as insert: false from the manager gives 400, and true is echoed
                // back as Data.
                bool updateInformation = new InformationFilesManager(new InformationFilesDAL()).UpdateInformationFiles(request);
                if (updateInformation)
                {
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = updateInformation;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }

        [HttpPost]
        public IActionResult DeleteInformationFiles(RequestInformationFilesId request)
        {
            try
            {
                // This must match the folder SaveInformationFile writes to, or stored files will
                // never be found for deletion.
                string filePath = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/InformationFiles");

                // The record is read first because its FileName is the only link to the stored
                // file, and it cannot be read once the delete has run. If this lookup returns
                // null, the FileName access below throws after the delete call and the action
                // answers 500.
                DetailInformationFilesForAdmin fileInformation = new InformationFilesManager(new InformationFilesDAL()).GetDetailInformationFilesForAdmin(request);

                // A second manager instance is used. The file on disk is touched only when this
                // returns true, so a failed delete leaves both record and file in place.
                bool deleteInformation = new InformationFilesManager(new InformationFilesDAL()).DeleteInformationFiles(request);
                if (deleteInformation)
                {
                    // Path.GetFileName keeps only the last path segment, so a stored name like
                    // "sub/a.pdf" resolves to "a.pdf" inside the folder. A file that is already
                    // missing is skipped without error.
                    string fileToDelete = Path.Combine(filePath, Path.GetFileName(fileInformation.FileName));
                    if (System.IO.File.Exists(fileToDelete))
                    {
                        System.IO.File.Delete(fileToDelete);
                    }

                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    successRequest.Data = deleteInformation;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "Incorrect data";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }

        /// <summary>
        /// Both inputs are bound from a multipart form and default to null, so a request with
        /// neither still reaches the body and gets 400.
        /// </summary>
        [HttpPost]
        public IActionResult SaveInformationFile([FromForm] RequestOldFileNameInformation oldFileNameInformation = null, [FromForm] IFormFile file = null)
        {
            try
            {
                // The file must be non-empty and its name must pass UploadFile.HasExtension
                // against UploadFile.InformationFiles. Otherwise nothing is written and the
                // response is 400 "No file uploaded".
                if (file != null && file.Length > 0 && UploadFile.HasExtension(file.FileName, UploadFile.InformationFiles))
                {
                    string filePath = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/InformationFiles");

                    // The stored name is a new GUID followed by the uploaded file's extension, so
                    // "report.pdf" becomes the GUID's text plus ".pdf". The client's base name is
                    // dropped, and uploads with equal names cannot overwrite each other.
                    string uniqId = Guid.NewGuid().ToString();
                    string fileInformation = uniqId + Path.GetExtension(file.FileName);

                    string filePathInformation = Path.Combine(filePath, fileInformation);

                    // FileMode.Create replaces any file of that name. The using block closes the
                    // stream before the old file is deleted below.
                    using (var stream = new FileStream(filePathInformation, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }

                    // The previous file is removed only after the new one has been written, so a
                    // failed write leaves it in place. Null, an empty string and the literal
                    // "empty" all mean there is no previous file.
                    if (oldFileNameInformation != null && !string.IsNullOrEmpty(oldFileNameInformation.oldFileName) && oldFileNameInformation.oldFileName != "empty")
                    {
                        // GetFileName restricts the deletion to a file directly inside the upload
                        // folder, whatever path the client sent.
                        string oldFileInformation = Path.Combine(filePath, Path.GetFileName(oldFileNameInformation.oldFileName));
                        if (System.IO.File.Exists(oldFileInformation))
                        {
                            System.IO.File.Delete(oldFileInformation);
                        }
                    }
                    ResponseSuccessRequest successRequest = new ResponseSuccessRequest();
                    successRequest.Error = false;
                    // The generated name is the only reference to the saved file that the caller
                    // receives.
                    successRequest.Data = fileInformation;
                    successRequest.Message = "Success";
                    return Ok(successRequest);
                }
                else
                {
                    ResponseBadRequest badRequest = new ResponseBadRequest();
                    badRequest.Error = true;
                    badRequest.Message = "No file uploaded";
                    return BadRequest(badRequest);
                }
            }
            catch (Exception ex)
            {
                ResponseBadRequest badRequest = new ResponseBadRequest();
                badRequest.Error = true;
                badRequest.Message = ex.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, badRequest);
            }
        }
    }
}
