/*
 * Marker attribute: LightNet invokes only RPC methods that carry it.
 */
using UnityEngine;

public class LGT : System.Attribute {}
