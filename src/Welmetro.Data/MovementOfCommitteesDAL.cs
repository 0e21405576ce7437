/*
 * Keeps each member's commission ledger, made of movements whose non-Rejected sum is the member's
 * balance. InsertComissionTobeReceived settles a period's Pending user_commission rows into one
 * Approved credit per member. Withdrawals are Pending negative movements, checked against the
 * balance under a lock on the user row. Admins post signed Approved movements or change a
 * movement's status. Each method opens its own connection, and only the withdrawal uses an
 * explicit transaction.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class MovementOfCommitteesDAL : IMovementOfCommitteesDAL
    {
        /// <summary>
        /// Callers append their own WHERE to this projection. The join drops a movement whose user
        /// row is missing.
        /// </summary>
        private const string SelectMovement = @"
            SELECT m.id, m.user_id, u.first_name || ' ' || u.last_name AS full_name, m.amount, m.description, m.bank_name,
                   m.account_number, m.voucher_file, m.status, m.observation, m.created_at
            FROM movement_of_committees m JOIN users u ON u.id = m.user_id";

        // The member's balance: the sum of its movements that are not Rejected
        private const string SelectBalance = "SELECT COALESCE(SUM(amount), 0) FROM movement_of_committees WHERE user_id = @UserId AND status <> 'Rejected'";

        // The period's Pending commissions become ToBeReceived and one Approved credit per member (one statement); answers the credits written
        public int InsertComissionTobeReceived(int networkPeriodId)
        {
            using var connection = Connection.Open();
            // RETURNING from the UPDATE feeds the INSERT in one statement. For example, Pending
            // rows of 20.00 and 15.50 for one member give a single movement of 35.50. With no
            // Pending rows nothing is written and 0 is returned. An unknown period id leaves the
            // description NULL.
            return connection.Execute(@"
                WITH received AS (
                    UPDATE user_commission SET status = 'ToBeReceived'
                    WHERE network_period_id = @networkPeriodId AND status = 'Pending'
                    RETURNING user_id, amount)
                INSERT INTO movement_of_committees (user_id, amount, description, status)
                SELECT user_id, SUM(amount), 'Commissions of period ' || (SELECT name FROM network_period WHERE id = @networkPeriodId), 'Approved'
                FROM received GROUP BY user_id", new { networkPeriodId });
        }

        public GetMovementOfCommitteesPagination GetMovementOfCommitteesForUser(RequestMovementOfCommittees request)
        {
            using var connection = Connection.Open();
            // The page and the count are read in statement order. For example, PageNumber 2 with
            // PageSize 20 gives OFFSET 20. The id breaks created_at ties, so pages do not overlap.
            using var results = connection.QueryMultiple(SelectMovement + @"
                WHERE m.user_id = @UserId ORDER BY m.created_at DESC, m.id DESC LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM movement_of_committees WHERE user_id = @UserId", request);
            return new GetMovementOfCommitteesPagination
            {
                MovementOfCommittees = results.Read<DetailMovementOfCommittees>().ToList(),
                TotalRecords = results.ReadSingle<int>()
            };
        }

        public decimal GetBalance(int userId)
        {
            using var connection = Connection.Open();
            // Pending withdrawals lower the balance at once, and a movement set to Rejected gives
            // its amount back. A member with no movements gets 0.
            return connection.ExecuteScalar<decimal>(SelectBalance, new { UserId = userId });
        }

        // A withdrawal request: a Pending debit, written only while the balance covers it; false otherwise.
        // The member's row stays locked until the commit, so requests sent at once are checked one after another
        public bool SaveMovementOfCommittees(RequestSaveMovementOfCommitteesByUser request)
        {
            using var connection = Connection.Open();
            using var transaction = connection.BeginTransaction();
            // Locks the user row first, so concurrent requests from one member wait here and each
            // one sees the previous request's debit.
            connection.Execute("SELECT id FROM users WHERE id = @UserId FOR UPDATE", request, transaction);
            // The row is written only when the WHERE holds, and the amount is negated. For
            // example, with a balance of 50.00, a request of 50.00 writes -50.00 and leaves 0. Any
            // later request above 0 then writes nothing and returns false.
            bool saved = connection.Execute(@"
                INSERT INTO movement_of_committees (user_id, amount, description, bank_name, account_number, status)
                SELECT @UserId, -@Amount, 'Withdrawal request', @BankName, @AccountNumber, 'Pending'
                WHERE @Amount <= (" + SelectBalance + ")", request, transaction) > 0;
            // Commits even when nothing was written, which ends the transaction and releases the
            // lock.
            transaction.Commit();
            return saved;
        }

        public GetMovementOfCommitteesPaginationForAdmin GetMovementOfCommitteesForAdmin(RequestMovementOfCommitteesForAdmin request)
        {
            using var connection = Connection.Open();
            // A null Status lists every status, and the count uses the same filter.
            using var results = connection.QueryMultiple(SelectMovement + @"
                WHERE @Status IS NULL OR m.status = @Status ORDER BY m.created_at DESC, m.id DESC LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM movement_of_committees WHERE @Status IS NULL OR status = @Status", request);
            return new GetMovementOfCommitteesPaginationForAdmin
            {
                MovementOfCommittees = results.Read<DetailMovementOfCommittees>().ToList(),
                TotalRecords = results.ReadSingle<int>()
            };
        }

        // An Approved movement of the signed amount; false when the user is unknown
        public bool SaveMovementOfCommitteesForAdmin(RequestSaveMovementOfCommitteesByAdmin request)
        {
            using var connection = Connection.Open();
            // Selecting from users turns an unknown UserId into zero rows. There is no balance
            // check, and the row counts toward the balance at once.
            return connection.Execute(@"
                INSERT INTO movement_of_committees (user_id, amount, description, status)
                SELECT id, @Amount, @Description, 'Approved' FROM users WHERE id = @UserId", request) > 0;
        }

        public bool UpdateMovementOfCommitteesForAdmin(RequestUpdateMovementOfCommitteesByAdmin request)
        {
            using var connection = Connection.Open();
            // Overwrites all three fields together. Changing a movement to or from Rejected takes
            // its amount out of the balance or puts it back. Returns false when the id is unknown.
            return connection.Execute(@"
                UPDATE movement_of_committees SET status = @Status, voucher_file = @VoucherFile, observation = @Observation
                WHERE id = @MovementId", request) > 0;
        }

        public DetailMovementOfCommittees GetDetailMovementOfCommittees(int movementId)
        {
            using var connection = Connection.Open();
            // Null when the id is unknown.
            return connection.QueryFirstOrDefault<DetailMovementOfCommittees>(SelectMovement + " WHERE m.id = @movementId", new { movementId });
        }

        // Movements created between the two dates (both included)
        public List<DetailMovementOfCommittees> GetMovementOfCommitteesForReport(RequestMovementOfCommitteesForReport request)
        {
            using var connection = Connection.Open();
            // Casting created_at to date drops the time, so a movement late on EndDate is still
            // included. Rows come oldest first, unlike the paged lists.
            return connection.Query<DetailMovementOfCommittees>(SelectMovement + @"
                WHERE m.created_at::date BETWEEN @StartDate::date AND @EndDate::date ORDER BY m.created_at, m.id", request).ToList();
        }
    }
}
