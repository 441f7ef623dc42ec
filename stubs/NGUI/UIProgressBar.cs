// Stand-in for NGUI's UIProgressBar: the game only shows and hides it, so it holds nothing.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
}
