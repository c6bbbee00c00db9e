// Makes namespaces exist that the game imports but takes nothing from (C# needs a type in a namespace for a
// `using` of it to compile). UnityEngine.Events exists through UnityEvent (UI.cs); UnityEngine.Purchasing through the
// store stand-in (stubs/Services/).

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>Empty: no saved-game member is used.</summary>
	public interface ISavedGameMetadata { }
}
