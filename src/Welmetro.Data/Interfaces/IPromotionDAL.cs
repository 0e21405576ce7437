/*
 * Contract for PromotionAmount45 records: a paged admin list, detail, insert, update and delete,
 * plus the promotions currently in force.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IPromotionDAL
    {
        PromotionAmount45Pagination GetPromotionAmount45Admin(RequestPromotionAmount45ForAdmin request);
        PromotionAmount45 GetDetailPromotionAmount45(int promotionAmountId);
        int? InsertPromotionAmount45(RequestInsertPromotionAmount45 request);
        bool UpdatePromotionAmount45(RequestUpdatePromotionAmount45 request);
        PromotionAmount45 DeletePromotionAmount45(int promotionAmountId);
        List<PromotionAmount45> GetPromotionsInForce();
    }
}
