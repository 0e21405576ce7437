/*
 * Manages promotion_amount45 rows, each tying a name, an amount, a gift product and its quantity
 * to a start and end date, and lists the promotions in force today. Every read joins the gift
 * product for its name through SelectPromotion, so a promotion whose product row is missing is not
 * returned.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class PromotionDAL : IPromotionDAL
    {
        /// <summary>
        /// The dates are cast to timestamp so they are read as date-time values.
        /// </summary>
        private const string SelectPromotion = "SELECT m.id, m.name, m.amount, m.product_id, p.name AS product_name, m.quantity, m.start_date::timestamp AS start_date, m.end_date::timestamp AS end_date";

        public PromotionAmount45Pagination GetPromotionAmount45Admin(RequestPromotionAmount45ForAdmin request)
        {
            using var connection = Connection.Open();
            // Latest start first, with id breaking ties. The count is unfiltered, like the list.
            using var results = connection.QueryMultiple(SelectPromotion + @"
                FROM promotion_amount45 m JOIN product p ON p.id = m.product_id
                ORDER BY m.start_date DESC, m.id DESC LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM promotion_amount45", request);
            return new PromotionAmount45Pagination { Promotions = results.Read<PromotionAmount45>().ToList(), TotalRecords = results.ReadSingle<int>() };
        }

        public PromotionAmount45 GetDetailPromotionAmount45(int promotionAmountId)
        {
            using var connection = Connection.Open();
            return connection.QueryFirstOrDefault<PromotionAmount45>(SelectPromotion + " FROM promotion_amount45 m JOIN product p ON p.id = m.product_id WHERE m.id = @promotionAmountId", new { promotionAmountId });
        }

        // The new id; null when the gift product is unknown
        public int? InsertPromotionAmount45(RequestInsertPromotionAmount45 request)
        {
            using var connection = Connection.Open();
            // INSERT ... SELECT from product inserts one row when the product exists and none
            // otherwise. An unknown product therefore yields no RETURNING row, and the result is
            // null.
            return connection.QueryFirstOrDefault<int?>(@"
                INSERT INTO promotion_amount45 (name, amount, product_id, quantity, start_date, end_date)
                SELECT @Name, @Amount, id, @Quantity, @StartDate, @EndDate FROM product WHERE id = @ProductId RETURNING id", request);
        }

        public bool UpdatePromotionAmount45(RequestUpdatePromotionAmount45 request)
        {
            using var connection = Connection.Open();
            // Unlike the insert, this does not check the product id against product. Returns false
            // only when the promotion id is unknown.
            return connection.Execute(@"
                UPDATE promotion_amount45 SET name = @Name, amount = @Amount, product_id = @ProductId, quantity = @Quantity,
                    start_date = @StartDate, end_date = @EndDate
                WHERE id = @PromotionAmountId", request) > 0;
        }

        // The deleted promotion; null when unknown
        public PromotionAmount45 DeletePromotionAmount45(int promotionAmountId)
        {
            using var connection = Connection.Open();
            // The DELETE sits in a CTE whose RETURNING row is joined to product. One statement
            // both removes the promotion and answers it in the same shape as the reads.
            return connection.QueryFirstOrDefault<PromotionAmount45>(@"
                WITH m AS (DELETE FROM promotion_amount45 WHERE id = @promotionAmountId RETURNING *) " +
                SelectPromotion + " FROM m JOIN product p ON p.id = m.product_id", new { promotionAmountId });
        }

        // The promotions whose dates contain today
        public List<PromotionAmount45> GetPromotionsInForce()
        {
            using var connection = Connection.Open();
            // BETWEEN includes both ends, so a promotion is still in force on its end date.
            // CURRENT_DATE is the database server's date.
            return connection.Query<PromotionAmount45>(SelectPromotion + " FROM promotion_amount45 m JOIN product p ON p.id = m.product_id WHERE CURRENT_DATE BETWEEN m.start_date AND m.end_date ORDER BY m.id").ToList();
        }
    }
}
