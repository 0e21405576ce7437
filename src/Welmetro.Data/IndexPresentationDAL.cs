/*
 * Reads four lists for the index presentation: sliders and advertisements ordered by position, the
 * users with the most commission, and the newest active products. Each call opens and disposes its
 * own connection.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class IndexPresentationDAL : IIndexPresentationDAL
    {
        public List<SlidersPresentation> GetSlidersPresentation()
        {
            using var connection = Connection.Open();
            // Position sets the order, and rows with equal positions come back in no fixed order.
            return connection.Query<SlidersPresentation>("SELECT id, image, title, position FROM slider ORDER BY position").ToList();
        }

        public List<AdvertisingPresentation> GetAdvertisingsPresentation()
        {
            using var connection = Connection.Open();
            return connection.Query<AdvertisingPresentation>("SELECT id, image, title, position FROM advertising ORDER BY position").ToList();
        }

        // The 10 users with the highest sum of commissions
        public List<MainLeadersPresentation> GetMainLeadersPresentation()
        {
            using var connection = Connection.Open();
            // Sums each user's commission rows over all periods, and the inner join leaves out
            // users with no rows. Ties are broken by user id. full_name is NULL when either name
            // part is NULL.
            return connection.Query<MainLeadersPresentation>(@"
                SELECT u.id AS user_id, u.first_name || ' ' || u.last_name AS full_name, u.profile_image, SUM(c.amount) AS total_commission
                FROM user_commission c JOIN users u ON u.id = c.user_id
                GROUP BY u.id ORDER BY total_commission DESC, u.id LIMIT 10").ToList();
        }

        // The 8 newest active products
        public List<ProductsIndexPresentation> GetProductsIndexPresentation()
        {
            using var connection = Connection.Open();
            // The id breaks ties between products with equal created_at.
            return connection.Query<ProductsIndexPresentation>("SELECT id, name, image, price FROM product WHERE active ORDER BY created_at DESC, id DESC LIMIT 8").ToList();
        }
    }
}
