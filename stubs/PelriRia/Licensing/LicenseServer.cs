// Stand-in for the maker's licence server (not to be had): it refuses every key.
namespace PelriRia.Licensing
{
    internal static class LicenseServer
    {
        /// <summary>Asks the server to register the key; the answer is always no, with the reason.</summary>
        internal static bool Register(string name, string key, out string message)
        {
            message = Lang.Pick(
                "The licence server refused the registration key: it is not valid for this product.",
                "Сервер лицензий отклонил регистрационный ключ: он недействителен для этого продукта.");
            return false;
        }
    }
}
