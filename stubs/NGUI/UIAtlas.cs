// Stand-in for NGUI: UIAtlas, only as a value that sprites hold; leaves out sprites, materials and textures.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
