namespace Welmetro.Data.Interfaces
{
    public interface IMovementOfCommitteesDAL
    {
    }
}
