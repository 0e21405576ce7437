/*
 * Contract for information files and their types, implemented by InformationFilesDAL. It covers a
 * paged user list filtered by type, a paged admin list, a detail read, and insert, update and
 * delete.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IInformationFilesDAL
    {
        GetInformationFilesForUserPagination GetDocumentsForUser(RequestInformationFiles request);
        List<ListFileType> GetListFileType();
        GetInformationFilesForAdminPagination GetInformationFilesForAdmin(RequestInformationFiles request);
        DetailInformationFilesForAdmin GetDetailInformationFilesForAdmin(int informationFilesId);
        bool InsertInformationFiles(RequestInsertInformationFiles request);
        bool UpdateInformationFiles(RequestUpdateInformationFiles request);
        bool DeleteInformationFiles(int informationFilesId);
    }
}
