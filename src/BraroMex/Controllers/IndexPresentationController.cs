/*
 * Serves the data blocks of the presentation page: sliders, advertisings, main leaders and index
 * products. Each comes from its own authenticated GET at v1/IndexPresentation/{ActionName}. Every
 * action builds a new IndexPresentationManager over a new IndexPresentationDAL, asks it for one
 * list, and returns that list inside the success envelope. The actions take no input and have no
 * 400 branch, so the only outcomes are 200 with the list or 500 with the exception's message.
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
using System.Collections.Generic;

namespace BraroMex.Controllers
{
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class IndexPresentationController : ControllerBase
    {

        /// <summary>
        /// A GET with no parameters, so [ApiController] model binding has nothing to check and the
        /// action cannot fail before the manager is called.
        /// </summary>
        [HttpGet]
        public IActionResult GetSlidersPresentation()
        {

            try
            {
                // The list is returned with no null or count check. An empty list, or a null,
                // still yields 200 with Error = false and Message "Success".
                List<Welmetro.Entities.SlidersPresentation> response = new IndexPresentationManager(new IndexPresentationDAL()).GetSlidersPresentation();
                Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                {
                    Error = false,
                    Data = response,
                    Message = "Success"
                };

                return Ok(respuesta);
            }
            catch (Exception ex)
            {
                // Any failure in creating the manager or DAL, or in reading the list, ends here as
                // a 500 that carries only the exception message.
                Welmetro.Entities.ResponseBadRequest responsefail = new Welmetro.Entities.ResponseBadRequest()
                {
                    Error = true,
                    Message = ex.Message
                };

                return StatusCode(StatusCodes.Status500InternalServerError, responsefail);
            }

        }


        /// <summary>
        /// Same pattern as GetSlidersPresentation, but it fetches the advertising list.
        /// </summary>
        [HttpGet]
        public IActionResult GetAdvertisingsPresentation()
        {

            try
            {
                List<Welmetro.Entities.AdvertisingPresentation> response = new IndexPresentationManager(new IndexPresentationDAL()).GetAdvertisingsPresentation();
                Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                {
                    Error = false,
                    Data = response,
                    Message = "Success"
                };

                return Ok(respuesta);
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
        /// Same pattern as GetSlidersPresentation, but it fetches the main leaders list.
        /// </summary>
        [HttpGet]
        public IActionResult GetMainLeadersPresentation()
        {

            try
            {
                List<Welmetro.Entities.MainLeadersPresentation> response = new IndexPresentationManager(new IndexPresentationDAL()).GetMainLeadersPresentation();
                Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                {
                    Error = false,
                    Data = response,
                    Message = "Success"
                };

                return Ok(respuesta);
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
        /// Same pattern as GetSlidersPresentation, but it fetches the index product list. An empty
        /// result still returns 200 Success.
        /// </summary>
        [HttpGet]
        public IActionResult GetProductsIndexPresentation()
        {

            try
            {
                List<Welmetro.Entities.ProductsIndexPresentation> response = new IndexPresentationManager(new IndexPresentationDAL()).GetProductsIndexPresentation();
                Welmetro.Entities.ResponseSuccessRequest respuesta = new Welmetro.Entities.ResponseSuccessRequest()
                {
                    Error = false,
                    Data = response,
                    Message = "Success"
                };

                return Ok(respuesta);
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
