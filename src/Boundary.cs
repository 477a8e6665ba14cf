/*
 * Serializable holder for x and y limits and a bounciness value.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Boundary
{
	public float xMin,xMax;
	public float yMin,yMax;
	public float bounciness;
}
