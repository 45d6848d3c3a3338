// Stand-in for the engine's image effects (the camera effect scripts of the engine's standard
// assets), written from the game's calls. Nothing is rendered here, so each effect is a plain
// component that the game finds by name or type, switches through .enabled and, for TiltShift,
// reads and writes smoothness. None of them does anything.
using System;
using UnityEngine;

public class SunShafts : MonoBehaviour
{
}

public class SSAOEffect : MonoBehaviour
{
}

public class BloomAndLensFlares : MonoBehaviour
{
}

public class AntialiasingAsPostEffect : MonoBehaviour
{
}

public class ContrastEnhance : MonoBehaviour
{
}

public class Crease : MonoBehaviour
{
}

public class TiltShift : MonoBehaviour
{
	public float smoothness;
}
