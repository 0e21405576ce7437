using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Domain
{
    public class TypePaymentManager
    {
        private readonly ITypePaymentDAL _typePaymentDAL;

        public TypePaymentManager(ITypePaymentDAL typePaymentDAL)
        {
            _typePaymentDAL = typePaymentDAL;
        }

        // Types offered when buying: only the active ones
        public List<TypePayment> GetTypePayments()
        {
            return _typePaymentDAL.GetTypePayments(true);
        }

        // Types offered when an admin edits a purchase: all
        public List<TypePayment> GetTypePaymentsForEditPurchase()
        {
            return _typePaymentDAL.GetTypePayments(false);
        }
    }
}
