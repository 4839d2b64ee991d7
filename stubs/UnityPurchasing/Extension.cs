// Stand-in for Unity IAP's UnityEngine.Purchasing.Extension namespace (the package is absent).
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}
