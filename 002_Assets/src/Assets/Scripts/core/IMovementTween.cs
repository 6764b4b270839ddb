/// <summary>
/// Компонент, который ведёт объект по клеткам своим MovementTween (монстр идёт за целью или домой)
/// </summary>
public interface IMovementTween
{
    object movementTween { get; }
}
