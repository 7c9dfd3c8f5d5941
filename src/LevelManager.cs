/*
 * Carries the chosen level to other scripts. LevelManager's Awake publishes it through the static
 * Instance, which stays null before the first frame, and Level holds the start, drop-off and pick
 * positions and the time.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;
    public Level currentLevel;
    public int LevelNumber;

    void Awake()
    {
        Instance = this;
    }
}

[System.Serializable]
public class Level
{
    public PlayerPosition position;
    public DestinationPosition dPosition;
    public PickPosition[] PPosition;
    public int Time;
}

public enum PlayerPosition { Position1, Position2, Position3, Position4, Position5 }

public enum DestinationPosition { DPposition1, Position2, Position3, Position4, Position5 }

public enum PickPosition
{
    Position1, Position2, Position3, Position4, Position5, Position6, Position7,
    Position8, Position9, Position10, Position11, Position12, Position13, Position14
}
