/*
 * Builds a window background texture at runtime from the nine pieces of a UITextureParts set.
 * Corners go at the grid corners, edge pieces along the sides and the centre piece fills the
 * inside, each piece taking a PART_SIZE cell. generateTexture returns null when the app is not
 * playing, when parts are missing or when the rect is smaller than two corners; otherwise it fills
 * the grid with copyTextureToRect and applies the result. The texture is sized in whole cells, so
 * it is at least as large as the requested rect.
 */
using System;
using UnityEngine;

[Serializable]
public class UITextureCreator
{
    #region VALIDATION

    //check if is in playmode and if partsLenght is valid
    public static Texture2D generateTexture(Rect finalRect, UITextureParts textureParts)
    {
        if(!Application.isPlaying)
            return null;

        if(textureParts == null || !textureParts.validateParts())
        {
            Debug.LogError("Texture parts is null or not valid!");
            return null;
        }

        if(finalRect.width < textureParts.topLeftPart.width+textureParts.topRightPart.width)
        {
            Debug.LogError("Window rect too small than two parts in width");
            return null;
        }
        if(finalRect.height < textureParts.topLeftPart.height+textureParts.bottomLeftPart.height)
        {
            Debug.LogError("Window rect too small than two parts in height");
            return null;
        }

        // Cells per side are Ceil(size / 160) + 1: a width of 500 gives Ceil(3.125) + 1 = 5
        // columns, a texture 800 pixels wide.
        int horizontalPartsNum = Mathf.CeilToInt((finalRect.width/UITextureParts.PART_SIZE))+1;
        int verticalPartsNum = Mathf.CeilToInt((finalRect.height/UITextureParts.PART_SIZE))+1;

        Texture2D newTexture = new Texture2D(horizontalPartsNum*UITextureParts.PART_SIZE,verticalPartsNum*UITextureParts.PART_SIZE);

        for(int y = 0; y < verticalPartsNum; y++)
        {
            for(int x = 0; x < horizontalPartsNum; x++)
            {
                Texture2D partTexture = null;
                Rect partTexturePosition = new Rect();
                // Row 0 is the top row of pieces, and column 0 is the left.
                if(y == 0)//TOP
                {
                    if(x == 0)//LEFT
                        partTexture = textureParts.topLeftPart;
                    else
                        if(x == horizontalPartsNum - 1)//RIGTH
                            partTexture = textureParts.topRightPart;
                        else//CENTRAL
                            partTexture = textureParts.topCentralPart;
                }
                else
                {
                    if(y == verticalPartsNum - 1)//Bottom
                    {
                        if(x == 0)//LEFT
                            partTexture = textureParts.bottomLeftPart;
                        else
                            if(x == horizontalPartsNum - 1)//RIGTH
                                partTexture = textureParts.bottomRigthPart;
                            else//CENTRAL
                                partTexture = textureParts.bottomCentralPart;
                    }
                    else
                    {
                        if(x == 0)
                            partTexture = textureParts.centralLeftPart;
                        else
                            if(x == horizontalPartsNum - 1)
                                partTexture = textureParts.centralRightPart;
                            else
                                partTexture = textureParts.centralCentralPart;
                    }

                }

                partTexturePosition.x = x*UITextureParts.PART_SIZE;
                // Texture pixel rows count up from the bottom, so row y is flipped: with 5 rows,
                // the top row lands at y = 640 and the bottom row at y = 0.
                partTexturePosition.y = (verticalPartsNum-(y+1))*UITextureParts.PART_SIZE;

                if(partTexture != null)
                    copyTextureToRect(partTexture,newTexture,partTexturePosition);
            }
        }

        // SetPixels changes reach the texture only after Apply, so it runs once after all copies.
        newTexture.Apply();

        return newTexture;
    }

    /// <summary>
    /// Copies the whole source from its origin to the rect's integer x and y; the rect's width and
    /// height are not used. Unity needs the source to be CPU-readable for GetPixels.
    /// </summary>
    public static void copyTextureToRect(Texture2D source, Texture2D  destination, Rect rect) 
    {
        int startX = 0;
        int startY = 0;
        int width = Mathf.FloorToInt(source.width);
        int height = Mathf.FloorToInt(source.height);

        Color[] colors = source.GetPixels(startX, startY, width, height);

        destination.SetPixels((int)rect.x, (int)rect.y, width, height, colors);
    }
    
    #endregion
}
