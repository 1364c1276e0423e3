// Stand-in for NGUI's UITexture: WebCamHandler only gets it with GetComponent.
using UnityEngine;

public class UITexture : MonoBehaviour
{
}
