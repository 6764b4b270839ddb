/*
 * Parses one figure's metadata string into its picture rectangle, that rectangle as fractions of
 * the texture, and its grid cells with their smallest coordinates. Each call to loadFromString
 * overwrites all of these.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Фигура треугольного пазла. Строка метаданных: "x,y,w,h:cx,cy;cx,cy;..." —
// прямоугольник фигуры на картинке в пикселях (начало внизу слева) и её клетки на сетке (x вправо, y вниз).
public class Figure {

    public Rect rectOnScreen;
    public Rect rectOnTexture;
    public Texture2D texture;
    public Texture2D clearTexture;
    public uint minCellX;
    public uint minCellY;
    public List<PPoint> cellList = new List<PPoint>();

    public void loadFromString(string data, int textureWidth, int textureHeight) {
        string[] parts = data.Split(':');
        string[] rect = parts[0].Split(',');
        rectOnScreen = new Rect(parse(rect[0]), parse(rect[1]), parse(rect[2]), parse(rect[3]));
        // Dividing by the texture size gives texture coordinates: a rect 100,50,200,100 on a 400 x
        // 200 texture becomes 0.25,0.25,0.5,0.5.
        rectOnTexture = new Rect(rectOnScreen.x / textureWidth, rectOnScreen.y / textureHeight,
                                 rectOnScreen.width / textureWidth, rectOnScreen.height / textureHeight);
        cellList.Clear();
        // Starting at the largest uint lets the first parsed cell set both minimums.
        minCellX = uint.MaxValue;
        minCellY = uint.MaxValue;
        foreach (string cell in parts[1].Split(';')) {
            string[] xy = cell.Split(',');
            PPoint point = new PPoint(uint.Parse(xy[0]), uint.Parse(xy[1]));
            cellList.Add(point);
            minCellX = Math.Min(minCellX, point.x);
            minCellY = Math.Min(minCellY, point.y);
        }
    }

    /// <summary>
    /// Invariant culture reads "1.5" the same whatever the device's locale.
    /// </summary>
    private static float parse(string value) {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }
}
