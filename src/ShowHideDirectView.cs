/*
 * Adds no members, so it behaves exactly like ShowHideView.
 */
using UnityEngine;

public class ShowHideDirectView : ShowHideView
{
}
