// Клетка сетки треугольного пазла.
public class PPoint {

    /// <summary>
    /// Coordinates are unsigned, so callers that need a difference cast it through int.
    /// </summary>
    public uint x;
    public uint y;

    public PPoint(uint x, uint y) {
        this.x = x;
        this.y = y;
    }
}
