// Stand-in for the maker's view library: its views need the POS screen, which is not here.
// Plain: no thread, no window.
namespace Awesome.Iiko.ViewSession
{
	public static class ViewSession
	{
		public static void Initialize()
		{
		}

		public static void Shutdown()
		{
		}
	}
}
