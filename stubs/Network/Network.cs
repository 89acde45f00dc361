// The game names the namespace Network (Stg2FacebookMan.cs) and uses nothing from it.
namespace Network
{
	internal static class Namespace { }
}
