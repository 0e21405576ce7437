/*
 * Keeps each wholesale store's commission per network period and a ledger of money movements whose
 * non-Rejected sum is the store's balance. RecalculationCommissionWholesale rebuilds a period's
 * Pending commissions from Approved purchases, and InsertComissionWholesaleTobeReceived then marks
 * them ToBeReceived and posts one Approved credit per store. Withdrawals enter the ledger as
 * Pending negative amounts, checked against the balance under a lock on the store row. Admin
 * methods add signed Approved movements or change a movement's status. Each method opens its own
 * connection, and only the recalculation and the withdrawal use an explicit transaction.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class CommissionWholesaleDAL : ICommissionWholesaleDAL
    {
        /// <summary>
        /// Callers append their own WHERE to this projection, so it must not carry one. The inner
        /// join drops a movement whose store row is missing.
        /// </summary>
        private const string SelectMovement = @"
            SELECT m.id, m.store_id, s.name AS store_name, m.amount, m.description, m.bank_name,
                   m.account_number, m.voucher_file, m.status, m.observation, m.created_at
            FROM movement_of_committees_wholesale m JOIN store s ON s.id = m.store_id";

        // The store's balance: the sum of its movements that are not Rejected
        private const string SelectBalance = "SELECT COALESCE(SUM(amount), 0) FROM movement_of_committees_wholesale WHERE store_id = @StoreId AND status <> 'Rejected'";

        // Deletes the period's Pending rows and writes one per wholesale store that has no ToBeReceived row for it
        public void RecalculationCommissionWholesale(int networkPeriodId)
        {
            using var connection = Connection.Open();
            // The delete and the insert share this transaction. If the insert throws, the
            // transaction is disposed without Commit and the delete is rolled back.
            using var transaction = connection.BeginTransaction();
            connection.Execute("DELETE FROM commission_wholesale WHERE network_period_id = @networkPeriodId AND status = 'Pending'", new { networkPeriodId }, transaction);
            // The lateral aggregate always yields one row, so a wholesale store with no Approved
            // purchases still gets a row with 0 sales and 0 amount. For example, sales of 1500.00
            // at commission_percent 5 give ROUND(1500.00 * 5 / 100, 2) = 75.00. The percent is
            // copied from the store at this moment.
            connection.Execute(@"
                INSERT INTO commission_wholesale (store_id, network_period_id, sales_amount, percent, amount, status)
                SELECT s.id, @networkPeriodId, t.sales, s.commission_percent, ROUND(t.sales * s.commission_percent / 100, 2), 'Pending'
                FROM store s
                CROSS JOIN LATERAL (
                    SELECT COALESCE(SUM(p.total_amount), 0) AS sales FROM purchase p
                    WHERE p.store_id = s.id AND p.status = 'Approved' AND p.network_period_id = @networkPeriodId) t
                WHERE s.is_wholesale
                  AND NOT EXISTS (SELECT 1 FROM commission_wholesale c
                                  WHERE c.store_id = s.id AND c.network_period_id = @networkPeriodId AND c.status = 'ToBeReceived')", new { networkPeriodId }, transaction);
            transaction.Commit();
        }

        // The store's commission of the period and its balance; null when the store is unknown
        public CommissionWholesaleByViewStore CommissionWholesaleByView(int storeId, int networkPeriodId)
        {
            using var connection = Connection.Open();
            // The LEFT JOIN keeps the store when it has no commission row for the period, so sales
            // and amount fall back to 0 and percent falls back to the store's current
            // commission_percent. The balance does not depend on the period.
            return connection.QueryFirstOrDefault<CommissionWholesaleByViewStore>(@"
                SELECT s.id AS store_id, s.name AS store_name,
                       COALESCE(SUM(c.sales_amount), 0) AS sales_amount, COALESCE(MAX(c.percent), s.commission_percent) AS percent,
                       COALESCE(SUM(c.amount), 0) AS amount,
                       (SELECT COALESCE(SUM(m.amount), 0) FROM movement_of_committees_wholesale m WHERE m.store_id = s.id AND m.status <> 'Rejected') AS balance
                FROM store s LEFT JOIN commission_wholesale c ON c.store_id = s.id AND c.network_period_id = @networkPeriodId
                WHERE s.id = @storeId
                GROUP BY s.id", new { storeId, networkPeriodId });
        }

        // The period's Pending rows become ToBeReceived and one Approved credit per store (one statement); answers the credits written
        public int InsertComissionWholesaleTobeReceived(int networkPeriodId)
        {
            using var connection = Connection.Open();
            // RETURNING from the UPDATE feeds the INSERT in one statement. For example, Pending
            // rows of 40.00 and 35.00 for one store give a single movement of 75.00. With no
            // Pending rows nothing is written and 0 is returned. An unknown period id makes the
            // description NULL, because text || NULL is NULL. After this runs, the recalculation
            // skips the settled stores for this period.
            return connection.Execute(@"
                WITH received AS (
                    UPDATE commission_wholesale SET status = 'ToBeReceived'
                    WHERE network_period_id = @networkPeriodId AND status = 'Pending'
                    RETURNING store_id, amount)
                INSERT INTO movement_of_committees_wholesale (store_id, amount, description, status)
                SELECT store_id, SUM(amount), 'Commissions of period ' || (SELECT name FROM network_period WHERE id = @networkPeriodId), 'Approved'
                FROM received GROUP BY store_id", new { networkPeriodId });
        }

        public GetMovementOfCommitteesWholesalePagination GetMovementOfCommitteesWholesaleForUser(RequestMovementOfCommitteesWholesaleForUser request)
        {
            using var connection = Connection.Open();
            // The page and the count are read back in statement order. For example, PageNumber 3
            // with PageSize 10 gives OFFSET 20, which is rows 21 to 30. The id tie-break keeps
            // pages from overlapping.
            using var results = connection.QueryMultiple(SelectMovement + @"
                WHERE m.store_id = @StoreId ORDER BY m.created_at DESC, m.id DESC LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM movement_of_committees_wholesale WHERE store_id = @StoreId", request);
            return new GetMovementOfCommitteesWholesalePagination
            {
                MovementOfCommitteesWholesale = results.Read<DetailMovementOfCommitteesWholesale>().ToList(),
                TotalRecords = results.ReadSingle<int>()
            };
        }

        /// <summary>
        /// Pending withdrawals already lower the balance. Setting a movement to Rejected gives its
        /// amount back. A store with no movements gets 0.
        /// </summary>
        public decimal GetBalance(int storeId)
        {
            using var connection = Connection.Open();
            return connection.ExecuteScalar<decimal>(SelectBalance, new { StoreId = storeId });
        }

        public DetailMovementOfCommitteesWholesale GetDetailMovementOfCommitteesWholesale(int movementId)
        {
            using var connection = Connection.Open();
            // Null when the movement id is unknown.
            return connection.QueryFirstOrDefault<DetailMovementOfCommitteesWholesale>(SelectMovement + " WHERE m.id = @movementId", new { movementId });
        }

        // A withdrawal request: a Pending debit, written only while the balance covers it; false otherwise.
        // The store's row stays locked until the commit, so requests sent at once are checked one after another
        public bool SaveMovementOfCommitteesWholesale(RequestSaveMovementOfCommitteesWholesaleByUser request)
        {
            using var connection = Connection.Open();
            using var transaction = connection.BeginTransaction();
            // Locks the store row before the balance is read, so a second request for the same
            // store waits here until this one commits.
            connection.Execute("SELECT id FROM store WHERE id = @StoreId FOR UPDATE", request, transaction);
            // The row is written only when the WHERE holds, and the amount is stored negated. For
            // example, with a balance of 100.00, a request of 60.00 writes -60.00 and leaves
            // 40.00. A next request of 60.00 then fails the check, writes nothing and returns
            // false.
            bool saved = connection.Execute(@"
                INSERT INTO movement_of_committees_wholesale (store_id, amount, description, bank_name, account_number, status)
                SELECT @StoreId, -@Amount, 'Withdrawal request', @BankName, @AccountNumber, 'Pending'
                WHERE @Amount <= (" + SelectBalance + ")", request, transaction) > 0;
            // Commits even when nothing was written, which ends the transaction and releases the
            // lock.
            transaction.Commit();
            return saved;
        }

        public GetMovementOfCommitteesWholesalePaginationForAdmin GetMovementOfCommitteesWholesaleForAdmin(RequestMovementOfCommitteesWholesaleForAdmin request)
        {
            using var connection = Connection.Open();
            // A null Status lists every status. The count uses the same filter, so TotalRecords
            // matches the listing.
            using var results = connection.QueryMultiple(SelectMovement + @"
                WHERE @Status IS NULL OR m.status = @Status ORDER BY m.created_at DESC, m.id DESC LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM movement_of_committees_wholesale WHERE @Status IS NULL OR status = @Status", request);
            return new GetMovementOfCommitteesWholesalePaginationForAdmin
            {
                MovementOfCommitteesWholesale = results.Read<DetailMovementOfCommitteesWholesale>().ToList(),
                TotalRecords = results.ReadSingle<int>()
            };
        }

        // An Approved movement of the signed amount; false when the store is unknown
        public bool SaveMovementOfCommitteesWholesaleForAdmin(RequestSaveMovementOfCommitteesWholesaleByAdmin request)
        {
            using var connection = Connection.Open();
            // Selecting from store turns an unknown StoreId into zero rows. No balance check is
            // made, and the row counts toward the balance at once.
            return connection.Execute(@"
                INSERT INTO movement_of_committees_wholesale (store_id, amount, description, status)
                SELECT id, @Amount, @Description, 'Approved' FROM store WHERE id = @StoreId", request) > 0;
        }

        public bool UpdateMovementOfCommitteesWholesaleForAdmin(RequestUpdateMovementOfCommitteesWholesaleByAdmin request)
        {
            using var connection = Connection.Open();
            // Overwrites status, voucher_file and observation together. Changing a movement to or
            // from Rejected removes its amount from the balance or brings it back. Returns false
            // when the id is unknown.
            return connection.Execute(@"
                UPDATE movement_of_committees_wholesale SET status = @Status, voucher_file = @VoucherFile, observation = @Observation
                WHERE id = @MovementId", request) > 0;
        }
    }
}
