using UnityEngine;
using System.Collections;

/// <summary>
/// The level screen's swipe control: SwipeControl under that screen's name.
/// </summary>
public class SwipeLevels : SwipeControl {
}
