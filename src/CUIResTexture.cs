/*
 * Holds a single Texture reference, with no behaviour.
 */
using UnityEngine;

public class CUIResTexture
{
    public Texture texture = null;
}
