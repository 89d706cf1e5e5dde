// Stand-in for Xamarin.CommunityToolkit, which NuGet does not serve here: only the initializer
// that the app calls, which has nothing to set up on this machine.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
