/// <summary>
/// An object in the scene that reacts when the player clicks it.
/// </summary>
public interface IClickableObject
{
    void OnClick();
}
