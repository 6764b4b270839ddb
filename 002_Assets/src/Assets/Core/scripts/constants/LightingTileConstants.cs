/*
 * Holds resource path strings for the animated red and green lighting tile prefabs, each with and
 * without an arrow. The class holds only constants.
 */
using System;

[System.Serializable]
public sealed class LightingTileConstants : Object {
	
	public const String RED_ANIMATED_LIGHTING_TILE = "Core/prefabs/LightingTile/BlockedDoorLightingTile";
	public const String GREEN_ANIMATED_LIGHTING_TILE = "Core/prefabs/LightingTile/green_anim_tile";
	
	public const String RED_ANIMATED_LIGHTING_TILE_WITH_ARROW = "Core/prefabs/LightingTile/BlockedRedLightingTileWithArrow";
	public const String GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW = "Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow";
	
	public LightingTileConstants():base() {

	}
}
