namespace DesignPattern
{
	/// <summary>
	/// Only here so the namespace exists: Dropper.cs imports DesignPattern but uses nothing from it.
	/// </summary>
	internal static class NamespaceMarker
	{
	}
}
