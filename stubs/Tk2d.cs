// Stand-in for 2D Toolkit's tk2dSprite: only a component that can be found in the scene; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
}
