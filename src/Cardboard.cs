/*
 * Serializable record of center coordinates, integer fov values and text fields, converted to JSON
 * when a selection is made.
 */
using System;

[Serializable]
public class Cardboard
{
public float centerx;
public float centery;
public float centerz;
public string cname;
public string devicetype;
public string ename;
public int fovx;
public int fovy;
public string expandmsg;
}
