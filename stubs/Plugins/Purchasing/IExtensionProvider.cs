// Stand-in for UnityEngine.Purchasing.IExtensionProvider (Unity IAP): store-specific extensions.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }
}
