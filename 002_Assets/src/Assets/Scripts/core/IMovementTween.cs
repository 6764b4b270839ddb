/// <summary>
/// A component that moves its object over the tiles with its MovementTween (a monster following its target or walking home)
/// </summary>
public interface IMovementTween
{
    object movementTween { get; }
}
