/*
 * Uses this object's renderer as a glow overlay. Activating shows the glow and hides the renderer
 * of someModel, if it has one. Deactivating does the reverse.
 */
using System;
using UnityEngine;

[Serializable]
public class GlowEffectController : MonoBehaviour
{
    public GameObject someModel;

    public virtual void activateGlowEffect()
    {
        renderer.enabled = true;
        changeRenderer(false);
    }

    public virtual void deactivateGlowEffect()
    {
        renderer.enabled = false;
        changeRenderer(true);
    }

    public virtual void deleteObject()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    void changeRenderer(bool isActivate)
    {
        if (someModel)
            if (someModel.renderer)
                someModel.renderer.enabled = isActivate;
    }

};
