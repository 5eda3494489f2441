/*
 * Defines four serializable enums whose members name weapons, distance references, distance modes
 * and minimap icons.
 */
#pragma warning disable 1591

using System;
using UnityEngine;

[Serializable]
public enum MisWeapon {
 none,
 pm,
 deagle,
 mac10,
 aksu,
 p90,
 ak74,
 m16,
 m4,
 lr300,
 fntps,
 m60,
 awp,
 minigun,
 flame,
 rpg7
}

[Serializable]
public enum MisDistance {
 player,
 point,
 man,
 car,
 /// <summary>
 /// The @ prefix lets the keyword object serve as a member name.
 /// </summary>
 @object
}

[Serializable]
public enum MisDistanceType {
 normal,
 collect,
 byStep
}

[Serializable]
public enum MisMiniMapIcon {
 none,
 yellow_small,
 yellow_big,
 red_small,
 red_big,
 green_small,
 green_big,
 yellow_man,
 red_man,
 green_man,
 green_arrow
}
