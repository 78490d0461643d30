// Stand-in for NGUI: UIFont, only as a field type; leaves out glyphs and everything else.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
