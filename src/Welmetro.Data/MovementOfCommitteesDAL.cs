using Welmetro.Data.Interfaces;

namespace Welmetro.Data
{
    public class MovementOfCommitteesDAL : IMovementOfCommitteesDAL
    {
    }
}
