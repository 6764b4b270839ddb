/*
 * Holds the nine textures of a stretchable window frame, one for each cell of a 3x3 grid, and the
 * pixel size of a cell. UITextureCreator uses this size to lay out the grid. validateParts reports
 * true only when all nine textures are set.
 */
using System;
using UnityEngine;


[Serializable]
public class UITextureParts : MonoBehaviour {


    public Texture2D topRightPart;
    public Texture2D topCentralPart;
    public Texture2D topLeftPart;

    public Texture2D centralLeftPart;
    public Texture2D centralCentralPart;
    public Texture2D centralRightPart;

    public Texture2D bottomLeftPart;

    public Texture2D bottomCentralPart;

    public Texture2D bottomRigthPart;

    /// <summary>
    /// Width and height in pixels of each grid cell.
    /// </summary>
    public const int PART_SIZE = 160;

    /// <summary>
    /// Checks run row by row and stop at the first missing texture.
    /// </summary>
    public virtual bool validateParts()
    {
        bool validationResult = topRightPart != null;
        if(validationResult)
            validationResult = topCentralPart != null;
        if(validationResult)
            validationResult = topLeftPart != null;
        if(validationResult)
        {
            validationResult = centralLeftPart != null;
            if(validationResult)
                validationResult = centralCentralPart != null;
            if(validationResult)
                validationResult = centralRightPart != null;
        }
        if(validationResult)
        {
            validationResult = bottomLeftPart != null;
            if(validationResult)
                validationResult = bottomCentralPart != null;
            if(validationResult)
                validationResult = bottomRigthPart != null;        
        }

        return validationResult;
    }
}
