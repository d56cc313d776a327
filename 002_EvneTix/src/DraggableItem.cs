using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An item on the counter, taken by dragging it onto the crafting cake; it follows the pointer and
/// goes back to its place when released. Disabled (ItemsManager.setActivated), it cannot be taken.
/// </summary>
public class DraggableItem : Item, IDraggableUI, IBeginDragHandler, IDragHandler, IEndDragHandler {

	private Vector3 _home;

	public void OnBeginDrag (PointerEventData eventData) {
		DragSystemUI.Instance.startDrag (this);
	}

	public void OnDrag (PointerEventData eventData) {
		DragSystemUI.Instance.drag (this);
	}

	public void OnEndDrag (PointerEventData eventData) {
		DragSystemUI.Instance.stopDrag (this, eventData.pointerCurrentRaycast.gameObject);
	}

	public void OnStartDrag () {
		_home = transform.position;
	}

	public void OnDrag () {
		transform.position = Input.mousePosition;
	}

	public void OnStopDrag () {
		transform.position = _home;
	}

	public void OnDrop (GameObject dropTarget) {
		if (dropTarget.GetComponentInParent<CraftingCake> () != null) CraftingCake.Instance.add (type);
	}

	public void OnDropOut () {
	}
}
