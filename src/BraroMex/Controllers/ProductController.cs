/*
 * Exposes product operations as authenticated POST endpoints: paged listings for store, name
 * search, admin and wholesale views, a single product for editing, a dropdown list, saving and
 * updating products, and uploading product images to disk. Each product action builds a fresh
 * ProductManager over new ProductDAL and ApplicationLogDAL instances, calls one method on it, and
 * wraps the result, so no state is shared between requests. A null or false result becomes a 400
 * response with "Incorrect data". Any exception becomes a 500 response that carries the exception
 * message.
 */
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using Microsoft.AspNetCore.Authorization;
using Melbera.CrossCutting;

namespace BraroMex.Controllers
{
    /// <summary>
    /// Every action requires a token accepted by the "Bearer" scheme, and each is reached at
    /// v1/Product/{action name}, for example v1/Product/GetProductsStore.
    /// </summary>
    [Authorize(AuthenticationSchemes = "Bearer")]
    [ApiController]
    [Route("v1/[controller]/[action]")]
    public class ProductController : ControllerBase
    {
        /// <summary>
        /// Returns one page of products for the store listing. Because the controller has
        /// ApiController, the complex request parameter is bound from the JSON body.
        /// </summary>
        [HttpPost]
        public IActionResult GetProductsStore(RequestProductPagination requestProductPagination)
        {
            try
            {
                // The manager and both DAL objects live only for this call, so no connection or
                // cache carries over from one request to the next.
                var products = new ProductManager(new ProductDAL(), new ApplicationLogDAL()).ProductsPagination(requestProductPagination);

                // A null result is treated as a rejected request rather than an empty page; an
                // empty, non-null collection still goes back as Success.
                if (products != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = products,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                // The raw exception message is sent back to the client in the Message field.
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                // Errors raised by the manager or DAL end here as status 500, which keeps them
                // apart from the 400 given for a null result.
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Same flow as GetProductsStore, but searches by name through ProductsByNamePagination.
        /// </summary>
        [HttpPost]
        public IActionResult GetProductsByName(RequestProductByNamePagination requestProductByName)
        {
            try
            {
                var products = new ProductManager(new ProductDAL(), new ApplicationLogDAL()).ProductsByNamePagination(requestProductByName);

                if (products != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = products,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Admin listing through GetProductForAdminPagination; a null result gives 400, and an
        /// exception gives 500 with its message.
        /// </summary>
        [HttpPost]
        public IActionResult GetProductForAdmin(RequestProductForAdmin requestProductForAdmin)
        {
            try
            {
                var products = new ProductManager(new ProductDAL(), new ApplicationLogDAL()).GetProductForAdminPagination(requestProductForAdmin);

                if (products != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = products,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Loads one product to fill an edit form; a null result, such as an unmatched request, is
        /// answered with 400 rather than 404.
        /// </summary>
        [HttpPost]
        public IActionResult GetProductForEdit(RequestGetProductForEdit requestGetProduct)
        {
            try
            {
                var product = new ProductManager(new ProductDAL(), new ApplicationLogDAL()).GetProductForEdit(requestGetProduct);

                if (product != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = product,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Stores an uploaded image under a new unique name and removes the image it replaces. Both
        /// parameters come from multipart form fields and default to null, so a request without a
        /// file reaches the 400 branch instead of failing binding.
        /// </summary>
        [HttpPost]
        public IActionResult SaveImageProduct([FromForm]RequestOldProductImage oldProductImage = null, [FromForm] IFormFile file = null)
        {
            try
            {
                // A missing file, a zero-length file or a name that UploadFile.HasExtension
                // rejects against UploadFile.Images all skip the write and fall through to the 400
                // response.
                if (file != null && file.Length > 0 && UploadFile.HasExtension(file.FileName, UploadFile.Images))
                {
                    // The folder is resolved against the process working directory, not the
                    // application base path; if StaticFiles/ProductsImg is missing there, the
                    // FileStream below throws and the request ends as 500.
                    var filePath = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/ProductsImg");

                    // Only the extension of the client's name is kept, with its case unchanged;
                    // "shoe.PNG" becomes a new GUID followed by ".PNG", so two uploads of the same
                    // name never collide.
                    var fileName = $"{Guid.NewGuid()}{Path.GetExtension(file.FileName)}";
                    // Guardar el archivo nuevo
                    var fileAbsolutePath = Path.Combine(filePath, fileName);
                    // FileMode.Create would overwrite an existing file, but the GUID name makes
                    // that practically impossible.
                    using (var stream = new FileStream(fileAbsolutePath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }

                    // Si existe una imagen previa, la eliminamos
                    if (oldProductImage != null && !string.IsNullOrEmpty(oldProductImage.oldImageName) && oldProductImage.oldImageName != "empty")
                    {
                        // Reached only after the new file is written, so a failed write throws
                        // before the old image is touched. An oldImageName of "empty" is read as
                        // no previous image. Path.GetFileName keeps only the last segment of the
                        // name, so any directory part the client sends is dropped before joining
                        // with the image folder.
                        var oldImagePath = Path.Combine(filePath, Path.GetFileName(oldProductImage.oldImageName));
                        // A previous name that no longer exists on disk is skipped silently, and
                        // the upload still succeeds.
                        if (System.IO.File.Exists(oldImagePath))
                        {
                            System.IO.File.Delete(oldImagePath);
                        }
                    }

                    // Data holds only the generated file name, not the folder or full path.
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Error = false,
                        Data = fileName,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                // Every validation failure shares this single message, including a wrong extension
                // or an empty file.
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "No image uploaded"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Creates a product from form fields; the manager returns a bool, so the Data sent back on
        /// success is always true.
        /// </summary>
        [HttpPost]
        public IActionResult SaveProduct([FromForm]SaveProduct saveProduct)
        {
            try
            {
                var isSaved = new ProductManager(new ProductDAL(), new ApplicationLogDAL()).SaveProduct(saveProduct);

                // A false result gives the same 400 "Incorrect data" as a null result in the
                // listing actions.
                if (isSaved)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = isSaved,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Updates a product from form fields, following the same bool flow as SaveProduct.
        /// </summary>
        [HttpPost]
        public IActionResult UpdateProduct([FromForm]ProductEdit productEdit)
        {
            try
            {
                var isUpdated = new ProductManager(new ProductDAL(), new ApplicationLogDAL()).UpdateProduct(productEdit);

                if (isUpdated)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = isUpdated,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Paged wholesale listing through ProductsWholesalePagination, with the same null, 400 and
        /// 500 handling as the other listings.
        /// </summary>
        [HttpPost]
        public IActionResult GetProductsWholesale(RequestProductWholesalePagination requestProductPagination)
        {
            try
            {
                var products = new ProductManager(new ProductDAL(), new ApplicationLogDAL()).ProductsWholesalePagination(requestProductPagination);

                if (products != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = products,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }

        /// <summary>
        /// Returns products for a dropdown, with a request typed for autocomplete.
        /// </summary>
        [HttpPost]
        public IActionResult GetDropDownProduct(RequestProductAutocomplete request)
        {
            try
            {
                // Any non-null list, even an empty one, is returned as Success.
                var products = new ProductManager(new ProductDAL(), new ApplicationLogDAL()).GetDropDownProduct(request);

                if (products != null)
                {
                    var responseSuccessRequest = new ResponseSuccessRequest
                    {
                        Data = products,
                        Error = false,
                        Message = "Success",
                    };

                    return Ok(responseSuccessRequest);
                }

                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = "Incorrect data"
                };
                return BadRequest(responseBadRequest);
            }
            catch (Exception ex)
            {
                var responseBadRequest = new ResponseBadRequest
                {
                    Error = true,
                    Message = ex.Message
                };
                return StatusCode(StatusCodes.Status500InternalServerError, responseBadRequest);
            }
        }
    }
}   
