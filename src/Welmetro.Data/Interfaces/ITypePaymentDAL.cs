using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface ITypePaymentDAL
    {
        List<TypePayment> GetTypePayments(bool onlyActive);
    }
}
