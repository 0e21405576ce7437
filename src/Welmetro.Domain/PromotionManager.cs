/*
 * Manages the amount-threshold promotions. Admin paging and detail read through the data layer.
 * Insert and update write the row and then read it back, so the caller gets the stored promotion
 * rather than its own request.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class PromotionManager
    {
        private readonly IPromotionDAL _promotionDAL;

        public PromotionManager(IPromotionDAL promotionDAL)
        {
            _promotionDAL = promotionDAL;
        }

        public PromotionAmount45Pagination GetPromotionAmount45Admin(RequestPromotionAmount45ForAdmin request)
        {
            return _promotionDAL.GetPromotionAmount45Admin(request);
        }

        public PromotionAmount45 GetDetailPromotionAmount45(RequestPromotionAmountId request)
        {
            return _promotionDAL.GetDetailPromotionAmount45(request.PromotionAmountId);
        }

        // The new promotion; null when the gift product is unknown
        public PromotionAmount45 InsertPromotionAmount45(RequestInsertPromotionAmount45 request)
        {
            // A null id from the insert short-circuits to null; otherwise the detail is fetched by
            // the new id.
            int? promotionAmountId = _promotionDAL.InsertPromotionAmount45(request);
            return promotionAmountId == null ? null : _promotionDAL.GetDetailPromotionAmount45(promotionAmountId.Value);
        }

        // The updated promotion; null when unknown
        public PromotionAmount45 UpdatePromotionAmount45(RequestUpdatePromotionAmount45 request)
        {
            if (!_promotionDAL.UpdatePromotionAmount45(request))
            {
                return null;
            }
            // The promotion is read back only after the update succeeded, so the result reflects
            // the stored values.
            return _promotionDAL.GetDetailPromotionAmount45(request.PromotionAmountId);
        }

        // The deleted promotion; null when unknown
        public PromotionAmount45 DeletePromotionAmount45(RequestPromotionAmountId request)
        {
            // The data layer itself returns the removed promotion or null, so no separate read is
            // needed.
            return _promotionDAL.DeletePromotionAmount45(request.PromotionAmountId);
        }
    }
}
