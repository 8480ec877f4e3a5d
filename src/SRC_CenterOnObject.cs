using UnityEngine;

/// <summary>
/// Center the main menu interactive page on the object which has clicked
/// </summary>
public class SRC_CenterOnObject : MonoBehaviour {
	public UIDraggablePanel dragPanel;

	void OnClick(){
		// Converts this object's world position into the panel's local space; springing to the
		// negated point brings it to the panel origin, at strength 8.
		Vector3 pos = dragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(transform.position);
		SpringPanel.Begin(dragPanel.gameObject, -pos, 8f);
	}
}
