using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IStoreDAL
    {
        List<StoresForShopping> GetStoresForShopping();
        List<StoresForShopping> GetStoresForAdmin();
        InformationWholesale GetIndexInformationWholesale(int storeId);
        InformationWholesaleProfile GetInformationWholesaleProfile(int storeId);
        bool UpdateInformationWholesaleProfile(RequestInformationWholesaleProfile request);
        GetStoreForAdminPagination GetStoreForAdmin(RequestStoreForAdmin request);
        void SaveStore(RequestSaveStore request);
        bool UpdateStore(RequestUpdateStore request);
        StoreDetailForAdmin DetailStoreForAdmin(int storeId);
    }
}
