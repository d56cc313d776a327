using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A made cupcake (the crafting cake's or a showcase slot's) dragged onto an order to serve it,
/// onto the trash to throw it, or from the crafting cake onto an empty showcase slot. It follows
/// the pointer and goes back to its place when released.
/// </summary>
public class DraggableCupcake : MonoBehaviour, IDraggableUI, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public Cupcake cupcake;

	private Vector3 _home;

	private bool fromCrafting {
		get { return cupcake == CraftingCake.Instance.cupcake; }
	}

	public void OnBeginDrag (PointerEventData eventData) {
		bool activated = fromCrafting ? CraftingCake.Instance.activated : ShowCaseManager.Instance.activated;
		if (activated && cupcake.types.Count > 0) DragSystemUI.Instance.startDrag (this);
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
		Order order = dropTarget.GetComponentInParent<Order> ();
		if (order != null) {
			if (OrderManager.Instance.serve (order, cupcake.types, fromCrafting)) cupcake.clear ();
		} else if (DragSystemUI.Instance.isTrash (dropTarget)) {
			cupcake.clear ();
			GameUI.Instance.nothingTrashed = false;
		} else if (fromCrafting) {
			Cupcake slot = dropTarget.GetComponentInParent<Cupcake> ();
			if (slot != null && slot != cupcake && slot.types.Count == 0 && System.Array.IndexOf (ShowCaseManager.Instance.cupcakes, slot) >= 0) {
				slot.setItems (cupcake.types);
				cupcake.clear ();
			}
		}
	}

	public void OnDropOut () {
	}
}
