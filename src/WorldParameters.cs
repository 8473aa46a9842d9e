/*
 * Serializable set of tuning values for generating a dungeon floor: its size and height, room size
 * bounds, corridor shape, densities of lights, entrances and objects, and the rates of special
 * features such as traps and shops.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class WorldParameters
{
	public bool fixedHeight;
	public int height;
	public int depthBracket;
	public int floorSizeX;
	public int floorSizeY;
	public int roomSizeMin;
	public int roomSizeMax;
	public int roomHeightMax;
	public float lightsPerSquare;
	public float entrancesPerSquare;
	public int maxCorridorLength;
	public float corridorBendiness;
	public int specialRoomsMin;
	public int specialRoomsMax;
	public float roomNumberMultiplier;
	public float removeDeadEndiness;
	public int deadEndShorteningCycles;
	public int corridorDetailTypeIndex;
	public float wOsLargePerSquare;
	public float wOsMediumPerSquare;
	public float wOsSmallProbability;
	public float wOsWallPerSquare;
	public int typeIndex;
	/// <summary>
	/// Whole-number intervals, unlike the fractional rates that follow.
	/// </summary>
	public int smithyInterval;
	public int shopInterval;
	/// <summary>
	/// Each rate below is a float, kept separately from the integer counts above.
	/// </summary>
	public float spikeTrapRate;
	public float chestRoomRate;
	public float shadowShooterRate;
	public float pendulumRate;
	public float tarPuddleRate;
	public float turretRoomRate;
	public float doubleTurretRate;
	public float cellBlockSecretPassageRate;
	public float dirtyCornerRate;
}
