// Stand-in for Unity IAP's product (UnityEngine.Purchasing) and receipt key decoder
// (UnityEngine.Purchasing.Security).
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public bool hasReceipt { get; internal set; }
    }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// Stand-in for the store's receipt key decoder. By the project's rule it decodes nothing: it
    /// hands back the bytes it was given.
    /// </summary>
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key) => data;
    }
}
