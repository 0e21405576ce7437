using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface INetworkPeriodDAL
    {
        void CreateNetworkPeriod(RequestCreateNetworkPeriod request);
        int UpdateNetworkPeriod(RequestUpdateNetworkPeriod request);
        GetNetworkPeriodForAdminPagination GetNetworkPeriodForAdmin(RequestNetworkPeriodForAdmin request);
        NetworkPeriod GetNetworkPeriodDetailForAdmin(int networkPeriodId);
        NetworkPeriod GetNetworkPeriodActive();
        List<NetworkPeriodDropDown> GetNetworkPeriodForMLM();
        List<NetworkPeriodDropDown> ListAllNetworkPeriod();
    }
}
