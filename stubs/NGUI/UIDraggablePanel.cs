// Stands in for NGUI's UIDraggablePanel: marks a panel whose contents are dragged; SpringPanel moves it.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
}
