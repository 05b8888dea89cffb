/// <summary>
/// Holds the parameterless void delegate type used by the global play event.
/// </summary>
public class GameActions
{
    public delegate void SimpleAction();
}
