/*
 * Stores members in users and keeps their sponsor ancestry in user_network, which
 * UserCommissionDAL joins to pay up-line commissions. RegisterUser writes both tables in one
 * transaction, copying the patron's ancestry one level deeper. DeleteUser removes the member's own
 * ancestry rows and then the member, also in one transaction. The other methods check existence
 * and read or update profiles, passwords, admin lists and reports, each on a connection opened and
 * disposed per call.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class UserDAL : IUserDAL
    {
        public bool ExistsDocumentNumber(string documentNumber)
        {
            using var connection = Connection.Open();
            // Unlike ExistsEmail it excludes no user, so during an update it also finds the user's
            // own document number.
            return connection.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM users WHERE document_number = @documentNumber)", new { documentNumber });
        }

        // True when another user than exceptUserId has the email
        public bool ExistsEmail(string email, int exceptUserId)
        {
            using var connection = Connection.Open();
            return connection.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM users WHERE email = @email AND id <> @exceptUserId)", new { email, exceptUserId });
        }

        public bool ExistsUser(int userId)
        {
            using var connection = Connection.Open();
            return connection.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM users WHERE id = @userId)", new { userId });
        }

        // Inserts the user and its user_network rows: (u, u, 0) and the patron's ancestors one level further
        public int RegisterUser(RequestUser requestUser, string passwordHash, int? networkPeriodId)
        {
            using var connection = Connection.Open();
            // Both inserts share this transaction; if either throws, disposing without Commit
            // rolls back the user row too.
            using var transaction = connection.BeginTransaction();
            // The user row comes first because its new id, from RETURNING, feeds the network rows.
            int userId = connection.ExecuteScalar<int>(@"
                INSERT INTO users (first_name, last_name, document_number, email, phone, birth_date, address, district_id, password_hash, patron_id, package_id, network_period_id)
                VALUES (@FirstName, @LastName, @DocumentNumber, @Email, @Phone, @BirthDate, @Address, @DistrictId, @passwordHash, @PatronId, @PackageId, @networkPeriodId)
                RETURNING id",
                new
                {
                    requestUser.FirstName, requestUser.LastName, requestUser.DocumentNumber, requestUser.Email, requestUser.Phone, requestUser.BirthDate,
                    requestUser.Address, requestUser.DistrictId, passwordHash, requestUser.PatronId, requestUser.PackageId, networkPeriodId
                }, transaction);
            // Copies the patron's ancestry one level deeper. Patron P with (P,P,0) and (P,A,1)
            // gives new user U the rows (U,U,0), (U,P,1) and (U,A,2). A null PatronId matches no
            // row, which leaves only the self row.
            connection.Execute(@"
                INSERT INTO user_network (user_id, ancestor_id, level)
                SELECT @userId, @userId, 0
                UNION ALL
                SELECT @userId, ancestor_id, level + 1 FROM user_network WHERE user_id = @patronId",
                new { userId, patronId = requestUser.PatronId }, transaction);
            transaction.Commit();
            return userId;
        }

        public UserProfile GetUserProfile(int userId)
        {
            using var connection = Connection.Open();
            // The left joins keep users with no patron or package, whose names are then null;
            // birth_date is read as a timestamp. Null when the id is unknown.
            return connection.QueryFirstOrDefault<UserProfile>(@"
                SELECT u.id, u.first_name, u.last_name, u.document_number, u.email, u.phone, u.birth_date::timestamp AS birth_date, u.address, u.district_id, u.profile_image,
                       p.first_name || ' ' || p.last_name AS patron_name, k.name AS package_name
                FROM users u
                LEFT JOIN users p ON p.id = u.patron_id
                LEFT JOIN package k ON k.id = u.package_id
                WHERE u.id = @userId", new { userId });
        }

        public bool UpdateUserProfile(RequestUpdateUserProfile requestUser)
        {
            using var connection = Connection.Open();
            // Document number, patron, package and active flag are left unchanged; false when no
            // user has UserId.
            return connection.Execute(@"
                UPDATE users SET first_name = @FirstName, last_name = @LastName, email = @Email, phone = @Phone, birth_date = @BirthDate,
                       address = @Address, district_id = @DistrictId, profile_image = @ProfileImage
                WHERE id = @UserId", requestUser) > 0;
        }

        public string GetPasswordHash(int userId)
        {
            using var connection = Connection.Open();
            // Null when the user does not exist.
            return connection.QueryFirstOrDefault<string>("SELECT password_hash FROM users WHERE id = @userId", new { userId });
        }

        public void UpdatePassword(int userId, string passwordHash)
        {
            using var connection = Connection.Open();
            // An unknown id changes nothing and gives no sign of it.
            connection.Execute("UPDATE users SET password_hash = @passwordHash WHERE id = @userId", new { userId, passwordHash });
        }

        // Users matching Search on names, document number or email; newest first
        public GetUserForAdminPagination GetUserForAdminPagination(RequestUserForAdmin request)
        {
            using var connection = Connection.Open();
            // Both statements repeat the same search condition so that TotalRecords matches the
            // filtered list; they have to be changed together and read in order. A null Search
            // lists all users, and page 2 of size 20 skips the 20 highest ids.
            using var results = connection.QueryMultiple(@"
                SELECT u.id, u.first_name, u.last_name, u.document_number, u.email, p.first_name || ' ' || p.last_name AS patron_name,
                       k.name AS package_name, u.active, u.created_at
                FROM users u
                LEFT JOIN users p ON p.id = u.patron_id
                LEFT JOIN package k ON k.id = u.package_id
                WHERE @Search IS NULL OR u.first_name || ' ' || u.last_name ILIKE '%' || @Search || '%'
                      OR u.document_number ILIKE '%' || @Search || '%' OR u.email ILIKE '%' || @Search || '%'
                ORDER BY u.id DESC LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM users u
                WHERE @Search IS NULL OR u.first_name || ' ' || u.last_name ILIKE '%' || @Search || '%'
                      OR u.document_number ILIKE '%' || @Search || '%' OR u.email ILIKE '%' || @Search || '%'", request);
            return new GetUserForAdminPagination
            {
                Users = results.Read<UserForAdmin>().ToList(),
                TotalRecords = results.ReadSingle<int>()
            };
        }

        public UserDetailForAdmin GetUserDetailForAdmin(int userId)
        {
            using var connection = Connection.Open();
            // Unlike the member profile, this returns package_id and the active flag for editing
            // rather than the package name; null for an unknown id.
            return connection.QueryFirstOrDefault<UserDetailForAdmin>(@"
                SELECT u.id, u.first_name, u.last_name, u.document_number, u.email, u.phone, u.birth_date::timestamp AS birth_date, u.address, u.district_id, u.profile_image,
                       p.first_name || ' ' || p.last_name AS patron_name, u.package_id, u.active
                FROM users u
                LEFT JOIN users p ON p.id = u.patron_id
                WHERE u.id = @userId", new { userId });
        }

        public bool UpdateUserForAdmin(RequestUserDetailForAdmin userProfile)
        {
            using var connection = Connection.Open();
            // Also sets document number, package and active flag, while patron and password stay.
            // False when UserId matches no user.
            return connection.Execute(@"
                UPDATE users SET first_name = @FirstName, last_name = @LastName, document_number = @DocumentNumber, email = @Email, phone = @Phone,
                       birth_date = @BirthDate, address = @Address, district_id = @DistrictId, package_id = @PackageId, active = @Active
                WHERE id = @UserId", userProfile) > 0;
        }

        // Up to 20 active users whose full name matches
        public List<PatronDropDown> GetDropDownPatrons(string search)
        {
            using var connection = Connection.Open();
            // Ordering by name and then id keeps equal names in a fixed order; a null search lists
            // the first 20 active users by name.
            return connection.Query<PatronDropDown>(@"
                SELECT id, first_name || ' ' || last_name AS full_name FROM users
                WHERE active AND (@search IS NULL OR first_name || ' ' || last_name ILIKE '%' || @search || '%')
                ORDER BY full_name, id LIMIT 20", new { search }).ToList();
        }

        // Deletes the user's network rows and the user
        public bool DeleteUser(int userId)
        {
            using var connection = Connection.Open();
            using var transaction = connection.BeginTransaction();
            // Only rows whose user_id is this user are removed here.
            connection.Execute("DELETE FROM user_network WHERE user_id = @userId", new { userId }, transaction);
            int deleted = connection.Execute("DELETE FROM users WHERE id = @userId", new { userId }, transaction);
            // Both deletes commit together, and the result reflects only the users row.
            transaction.Commit();
            return deleted > 0;
        }

        public List<UserReport> GetUserForReport()
        {
            using var connection = Connection.Open();
            // Every user with district, patron and package names; the left joins keep users
            // missing any of these and give nulls for them.
            return connection.Query<UserReport>(@"
                SELECT u.id, u.first_name, u.last_name, u.document_number, u.email, u.phone, u.birth_date::timestamp AS birth_date, u.address, d.name AS district,
                       p.first_name || ' ' || p.last_name AS patron, k.name AS package, u.active, u.created_at
                FROM users u
                LEFT JOIN district d ON d.id = u.district_id
                LEFT JOIN users p ON p.id = u.patron_id
                LEFT JOIN package k ON k.id = u.package_id
                ORDER BY u.id").ToList();
        }
    }
}
