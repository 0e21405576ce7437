/*
 * Forwards information file requests to IInformationFilesDAL, which is injected at construction
 * and is the only state. The member and admin listings take the whole request, detail and delete
 * take InformationFilesId out of it, and insert and update pass their request objects through. No
 * method adds checks or changes results, so any filtering or existence rule is applied in the DAL.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class InformationFilesManager
    {
        private readonly IInformationFilesDAL _informationFilesDAL;

        public InformationFilesManager(IInformationFilesDAL informationFilesDAL)
        {
            _informationFilesDAL = informationFilesDAL;
        }

        // Active files for members, optionally of one file type
        public GetInformationFilesForUserPagination GetDocumentsForUser(RequestInformationFiles request)
        {
            return _informationFilesDAL.GetDocumentsForUser(request);
        }

        public List<ListFileType> GetListFileType()
        {
            return _informationFilesDAL.GetListFileType();
        }

        public GetInformationFilesForAdminPagination GetInformationFilesForAdmin(RequestInformationFiles request)
        {
            return _informationFilesDAL.GetInformationFilesForAdmin(request);
        }

        // Null when the id is unknown
        public DetailInformationFilesForAdmin GetDetailInformationFilesForAdmin(RequestInformationFilesId request)
        {
            return _informationFilesDAL.GetDetailInformationFilesForAdmin(request.InformationFilesId);
        }

        public bool InsertInformationFiles(RequestInsertInformationFiles request)
        {
            return _informationFilesDAL.InsertInformationFiles(request);
        }

        // False when the id is unknown
        public bool UpdateInformationFiles(RequestUpdateInformationFiles request)
        {
            return _informationFilesDAL.UpdateInformationFiles(request);
        }

        public bool DeleteInformationFiles(RequestInformationFilesId request)
        {
            return _informationFilesDAL.DeleteInformationFiles(request.InformationFilesId);
        }
    }
}
