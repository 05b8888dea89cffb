using UnityEngine;

/// <summary>
/// Holds the maze level's game mode: limited by moves or by time.
/// </summary>
public class ComaQMazeLevelCTRL : MonoBehaviour
{
    public enum GameModeType { byMoves, byTime }
    public GameModeType gameModeType;
}
