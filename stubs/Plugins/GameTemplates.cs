// A plain stand-in for the third-party Unity game templates the game is built on (Nmemosine's
// GameManager, Memoria Lacum's Game, the video poker's MainGame, the virus war's CBattleRoom and
// CPlayer, the sliding puzzle's ST_PuzzleDisplay), only the members the game's scripts use. Their
// game logic is not rebuilt: each keeps the state the game's scripts read and write.
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int level;
    public int live;
    public bool isGameOver;
}

public class Game : MonoBehaviour
{
    public bool storyMode;
    public int turns;
}

public class MainGame : MonoBehaviour
{
    public int playerCredit;
}

public class CBattleRoom : MonoBehaviour
{
    public float ratio;
    public bool cBattleRoomGameOver;
}

public class CPlayer : MonoBehaviour
{
    public List<int> cell_indexes = new List<int>();
}

public class ST_PuzzleDisplay : MonoBehaviour
{
    public bool juggleActionCompleted;
    public int moves;
    public bool Complete;
}
