/*
 * Delegate type for a parameterless method that returns nothing.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public delegate void CommonMethodInvoker();
}
