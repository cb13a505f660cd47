// Stand-in for the maker's kakaGameLib: its debug-password check is not rebuilt and no key is made
// for it, so it refuses every password.
namespace kakaGameLib
{
    public static class KaKaVerification
    {
        public static bool VerifyPassword(string password)
        {
            return false;
        }
    }
}
