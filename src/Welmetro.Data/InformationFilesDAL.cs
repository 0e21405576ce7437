/*
 * Reads and maintains downloadable information files and their types. Users see a paged list of
 * active files only, optionally narrowed to one type. Admins see every file, active or not, and
 * can insert, update and delete them. The paged reads return one page and the total count in a
 * single round trip, with a 1-based PageNumber.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class InformationFilesDAL : IInformationFilesDAL
    {
        // Active files, newest first, optionally of one file type
        public GetInformationFilesForUserPagination GetDocumentsForUser(RequestInformationFiles request)
        {
            using var connection = Connection.Open();
            // A null FileTypeId lists every type. The count repeats the same filter, so
            // TotalRecords matches the listing. For example, PageNumber 2 with PageSize 12 gives
            // OFFSET 12.
            using var results = connection.QueryMultiple(@"
                SELECT f.id, f.title, f.description, f.file_name, f.file_type_id, t.name AS file_type_name, f.created_at
                FROM information_files f JOIN file_type t ON t.id = f.file_type_id
                WHERE f.active AND (@FileTypeId IS NULL OR f.file_type_id = @FileTypeId)
                ORDER BY f.created_at DESC, f.id DESC
                LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM information_files f
                WHERE f.active AND (@FileTypeId IS NULL OR f.file_type_id = @FileTypeId);", request);
            return new GetInformationFilesForUserPagination
            {
                InformationFiles = results.Read<InformationFilesForUser>().ToList(),
                TotalRecords = results.ReadSingle<int>()
            };
        }

        public List<ListFileType> GetListFileType()
        {
            using var connection = Connection.Open();
            // Ordered by id.
            return connection.Query<ListFileType>("SELECT id, name FROM file_type ORDER BY id").ToList();
        }

        // All files, newest first
        public GetInformationFilesForAdminPagination GetInformationFilesForAdmin(RequestInformationFiles request)
        {
            using var connection = Connection.Open();
            // Only PageNumber and PageSize are bound, so any FileTypeId on the request is ignored
            // and inactive files are listed too.
            using var results = connection.QueryMultiple(@"
                SELECT f.id, f.title, f.file_name, t.name AS file_type_name, f.active, f.created_at
                FROM information_files f JOIN file_type t ON t.id = f.file_type_id
                ORDER BY f.created_at DESC, f.id DESC
                LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM information_files;", new { request.PageNumber, request.PageSize });
            return new GetInformationFilesForAdminPagination
            {
                InformationFiles = results.Read<InformationFilesForAdmin>().ToList(),
                TotalRecords = results.ReadSingle<int>()
            };
        }

        public DetailInformationFilesForAdmin GetDetailInformationFilesForAdmin(int informationFilesId)
        {
            using var connection = Connection.Open();
            // Null when the id is unknown.
            return connection.QueryFirstOrDefault<DetailInformationFilesForAdmin>(
                "SELECT id, title, description, file_name, file_type_id, active, created_at FROM information_files WHERE id = @informationFilesId",
                new { informationFilesId });
        }

        public bool InsertInformationFiles(RequestInsertInformationFiles request)
        {
            using var connection = Connection.Open();
            // active is not set, so the column's database default applies.
            return connection.Execute(
                "INSERT INTO information_files (title, description, file_name, file_type_id) VALUES (@Title, @Description, @FileName, @FileTypeId)",
                request) > 0;
        }

        public bool UpdateInformationFiles(RequestUpdateInformationFiles request)
        {
            using var connection = Connection.Open();
            // Every field is overwritten, including active and file_name. Returns false when the
            // id is unknown.
            return connection.Execute(@"
                UPDATE information_files SET title = @Title, description = @Description, file_name = @FileName, file_type_id = @FileTypeId, active = @Active
                WHERE id = @InformationFilesId", request) > 0;
        }

        public bool DeleteInformationFiles(int informationFilesId)
        {
            using var connection = Connection.Open();
            // Removes only the row. Nothing here touches the file named in file_name.
            return connection.Execute("DELETE FROM information_files WHERE id = @informationFilesId", new { informationFilesId }) > 0;
        }
    }
}
