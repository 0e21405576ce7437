/*
 * Handles member purchases from cart to commission. SavePurchase prices the cart through a
 * StoreInventoryManager, checks for an active period, the minimum and the store's stock, and then
 * saves. Later steps delete the purchase, record the payment deposit, edit it, validate it (which
 * inserts commissions) and mark shipping. Most refusals are thrown as exceptions, but a cart that
 * fails pricing or the minimum returns null and validating a non-pending purchase returns false.
 * Saves, deletions, updates and validations go to the application log under the Purchase module,
 * while reads and Excel reports pass through the purchase data layer.
 */
using Melbera.CrossCutting;
using Melbera.Entities;
using Welmetro.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class PurchasesManager
    {
        private readonly IPurchaseDAL _purchaseDAL;
        private readonly IStoreInventoryDAL _storeInventoryDAL;
        private readonly IUserNetworkDAL _userNetworkDAL;
        private readonly IProductDAL _productDAL;
        private readonly IUserCommissionDAL _userCommissionDAL;
        private readonly IMovementOfCommitteesDAL _movementOfCommitteesDAL;
        private readonly IApplicationLogDAL _applicationLogDAL;
        private readonly IPromotionDAL _promotionDAL;
        private readonly ITypePurchaseDAL _typePurchaseDAL;
        private readonly IUserDAL _userDAL;

        public PurchasesManager(IPurchaseDAL purchaseDAL, IStoreInventoryDAL storeInventoryDAL, IUserNetworkDAL userNetworkDAL, IProductDAL productDAL,
            IUserCommissionDAL userCommissionDAL, IMovementOfCommitteesDAL movementOfCommitteesDAL, IApplicationLogDAL applicationLogDAL,
            IPromotionDAL promotionDAL, ITypePurchaseDAL typePurchaseDAL, IUserDAL userDAL)
        {
            _purchaseDAL = purchaseDAL;
            _storeInventoryDAL = storeInventoryDAL;
            _userNetworkDAL = userNetworkDAL;
            _productDAL = productDAL;
            _userCommissionDAL = userCommissionDAL;
            _movementOfCommitteesDAL = movementOfCommitteesDAL;
            _applicationLogDAL = applicationLogDAL;
            _promotionDAL = promotionDAL;
            _typePurchaseDAL = typePurchaseDAL;
            _userDAL = userDAL;
        }

        /// <summary>
        /// Shared helper, so each logged action carries the same module name.
        /// </summary>
        private void Log(string action, string description)
        {
            _applicationLogDAL.InsertApplicationLog(new ApplicationLog { Module = "Purchase", Action = action, Description = description });
        }

        // Prices the cart, checks the affiliation minimum and the store's stock, then saves the purchase and takes the stock
        public ResponseSavePurchase SavePurchase(RequestPurchases request)
        {
            // The period id is needed to file the purchase, so without an active period nothing is
            // priced or checked.
            int? networkPeriodId = _purchaseDAL.GetActiveNetworkPeriodId();
            if (networkPeriodId == null)
            {
                throw new Exception("There is no active network period");
            }
            // Pricing is delegated to a StoreInventoryManager assembled here from this class's
            // data layers and a newly constructed PackageDAL, which supplies the affiliation
            // minimum.
            CalculationByTypePurchase calculation = new StoreInventoryManager(_storeInventoryDAL, new PackageDAL(), _typePurchaseDAL, _productDAL, _promotionDAL, _applicationLogDAL)
                .NewCalculationByTypePurchase(new SessionPurchase { UserId = request.UserId, StoreId = request.StoreId, TypePurchaseId = request.TypePurchaseId, Products = request.Products });
            // An unknown type or product and a total under the minimum both return null rather
            // than throwing. For example, a total of 80 against a minimum of 100 is refused, while
            // 100 passes.
            if (calculation == null || calculation.TotalAmount < calculation.MinimumAmount)
            {
                return null;
            }
            // Every product (gifts included) against the store's stock
            foreach (var product in calculation.Products.GroupBy(line => line.ProductId))
            {
                StoreInventory storeInventory = _storeInventoryDAL.GetStoreInventory(request.StoreId, product.Key);
                if (storeInventory == null || storeInventory.Stock < product.Sum(line => line.Quantity))
                {
                    throw new Exception("Not enough stock of " + product.First().ProductName);
                }
            }
            // A null id from the save is reported as a stock shortage, and the log entry and the
            // response are produced only after a successful save.
            int? purchaseId = _purchaseDAL.SavePurchase(request, networkPeriodId.Value, calculation);
            if (purchaseId == null)
            {
                throw new Exception("Not enough stock");
            }
            Log("SavePurchase", $"Purchase {purchaseId} of user {request.UserId}: {calculation.TotalAmount}");
            // The total and points in the response come from the calculation, not from a re-read
            // of the saved purchase.
            return new ResponseSavePurchase { PurchaseId = purchaseId.Value, TotalAmount = calculation.TotalAmount, TotalPoints = calculation.TotalPoints };
        }

        public GetPurchasesByUserPagination PurchasesByUserPagination(RequestPurchasesByUser request)
        {
            return _purchaseDAL.PurchasesByUserPagination(request);
        }

        public GetDetailPurchaseByPurchasePagination DetailPurchasesByPurchasePagination(RequestDetailPurchasesByPurchase request)
        {
            return _purchaseDAL.DetailPurchasesByPurchasePagination(request.PurchaseId, request.PageNumber, request.PageSize);
        }

        // Only a Pending purchase is deleted; its stock goes back to the store
        public void DeletePurchase(RequestDeletePurchase request)
        {
            // Any false from the data layer is reported as the purchase not being pending, and
            // nothing is logged in that case.
            if (!_purchaseDAL.DeletePurchase(request.PurchaseId))
            {
                throw new Exception("Only a pending purchase can be deleted");
            }
            Log("DeletePurchase", $"Purchase {request.PurchaseId}");
        }

        public void SavePaymentDeposit(RequestPaymentDeposit request)
        {
            // A false from the data layer becomes a missing-purchase exception; nothing is logged
            // for deposits.
            if (!_purchaseDAL.SavePaymentDeposit(request))
            {
                throw new Exception("The purchase does not exist");
            }
        }

        public GetPurchaseForAdminPagination GetPurchaseForAdminPagination(RequestPurchaseForAdmin request)
        {
            return _purchaseDAL.GetPurchaseForAdminPagination(request);
        }

        public EditPurchaseAdmin GetEditPurchaseAdmin(RequestEditPurchaseAndDetail request)
        {
            return _purchaseDAL.GetEditPurchaseAdmin(request.PurchaseId);
        }

        public GetPurchaseDetailForAdminPagination GetPurchaseDetailForAdmin(RequestEditPurchaseAndDetail request)
        {
            // Reuses the member-facing detail query and copies only the lines and the record count
            // into the admin shape.
            GetDetailPurchaseByPurchasePagination page = _purchaseDAL.DetailPurchasesByPurchasePagination(request.PurchaseId, request.PageNumber, request.PageSize);
            return new GetPurchaseDetailForAdminPagination { PurchaseDetails = page.PurchaseDetails, TotalRecords = page.TotalRecords };
        }

        public bool UpdatePurchase(RequestUpdatePurchaseAdmin request)
        {
            bool updated = _purchaseDAL.UpdatePurchase(request);
            // Only an update that took effect is logged; the flag is returned either way.
            if (updated)
            {
                Log("UpdatePurchase", $"Purchase {request.PurchaseId}");
            }
            return updated;
        }

        public int GetCountPendingPurchase(RequestStatusPurchase request)
        {
            // The status comes from the request, so the count is for whichever status the caller
            // asks for.
            return _purchaseDAL.GetCountPurchaseByStatus(request.Status);
        }

        // A Pending purchase becomes Approved and the engine writes its commissions; false when it is not Pending
        public bool ValidatePurchaseFromViewAdministrator(RequestPurchaseId request)
        {
            // A repeated call on a purchase that is no longer Pending returns false here, before
            // the commission step is reached.
            if (!_purchaseDAL.ValidatePurchase(request.PurchaseId))
            {
                return false;
            }
            // The two trailing arguments are passed as null, and the returned count of inserted
            // rows is used only in the log text.
            int commissions = _userCommissionDAL.InsertCommissions(request.PurchaseId, null, null);
            Log("ValidatePurchase", $"Purchase {request.PurchaseId}: {commissions} commissions");
            return true;
        }

        public GetPurchasesByWholesalePagination GetPurchasesByWholesale(RequestPurchaseByWholesale request)
        {
            return _purchaseDAL.GetPurchasesByWholesale(request);
        }

        public void ApprobeShippingStatusPurchase(RequestPurchaseId request)
        {
            // A false from the data layer becomes an exception; there is no status check here.
            if (!_purchaseDAL.ApproveShippingStatus(request.PurchaseId))
            {
                throw new Exception("The purchase does not exist");
            }
        }

        // Purchases created in the range as an .xlsx file; null when there are none
        public string GetPurchaseForReport(RequestPurchaseForReport request)
        {
            // The start and end dates go to the data layer unchanged, and the second argument,
            // Purchases, names the export.
            return ExcelReport.Generate(_purchaseDAL.GetPurchaseForReport(request.StartDate, request.EndDate), "Purchases");
        }

        // Lines of the purchases created in the range as an .xlsx file; null when there are none
        public string GetDetailPurchaseForReport(RequestPurchaseForReport request)
        {
            return ExcelReport.Generate(_purchaseDAL.GetDetailPurchaseForReport(request.StartDate, request.EndDate), "PurchaseDetails");
        }
    }
}
