/*
 * Base for tile factories, in which each ITileFactory member is an empty default or returns null
 * for subclasses to override. Only refreshLightingScript does any work.
 */
using UnityEngine;

[System.Serializable]
public class BasicFactory : MonoBehaviour, ITileFactory {
    public string innerState;
    public string outPutState;
    public BasicFactory () {
        innerState = string.Empty;
        outPutState = string.Empty;
    }
    public virtual ITileFactory create() {
        return null;
    }
    public virtual PlayerState proccessState(PlayerState state, GameObject sender, bool isUpdate) {
        return null;
    }
    public virtual void deselectTile() {}
    public virtual void Start() {}
    public virtual void initialize(GameObject trap) {}
    public virtual void deselectLinkedObjects() {}
    public virtual void refreshLightingScript(Tile tile) {
	    // Adds LoaderLightingTile only when the tile lacks one, so repeated calls never stack
	    // duplicate components.
	    if (!tile.gameObject.GetComponent<LoaderLightingTile>()) tile.gameObject.AddComponent(typeof(LoaderLightingTile));
    }
}
