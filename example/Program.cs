using UnityEngine;

// Does the engine's part for one board scene: builds it in code, plays it with scripted input and prints what the
// game shows and stores.
public static class Program
{
	public static void Main()
	{
		Host.Reset();
		SceneKit.Managers();
		Host.Step();
		ScoreManager.Instance.AddScore(ScoreManager.ApplyMultipliers(GlobalDeclarations.BumperScore));
		System.Console.WriteLine("Score: " + ScoreManager.Instance.GetCurrentScore());
	}
}
