/// <summary>
/// Lets a caller get a GameAction without knowing how it is built.
/// </summary>
public interface IActionCreator
{
    GameAction CreateAction();
}
