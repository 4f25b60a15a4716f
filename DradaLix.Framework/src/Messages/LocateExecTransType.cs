/*
 * Locate transaction types with explicit integer codes zero through four.
 */
namespace DradaLix.Framework.Messages
{
    public enum LocateExecTransType: int
    {
        New=0,
        Cancel=1,
        Correct=2,
        Status=3,
        None=4
    }
}
