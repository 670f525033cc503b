/*
 * Holds size and emission ranges as public minimum and maximum float pairs.
 */
using UnityEngine;

class AmbientParticleSettings
{
    public float minSize;
    public float maxSize;
    public float minEmission;
    public float maxEmission;
}
