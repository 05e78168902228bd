/*
 * The entry point: it initializes AppKit, then runs the application event loop.
 */
using AppKit;

namespace Ardio
{
	static class MainClass
	{
		static void Main(string[] args)
		{
			NSApplication.Init();
			NSApplication.Main(args);
		}
	}
}
