// Stand-in for NGUI: UIAtlas, a sprite sheet; here only its name (no pictures).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
