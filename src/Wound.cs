/*
 * Plain record of one hit, stored so a body part can redraw it.
 */
using UnityEngine;

public class Wound
{
    public BodyType bodyType;
    public int woundLevel;
    public WeapenType weapentype;
    public Vector3 woundPosition;
}
