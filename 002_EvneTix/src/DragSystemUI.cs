using UnityEngine;

/// <summary>
/// Runs the one drag at a time: the draggables hand it their pointer's begin, drag and end, and it
/// calls their IDraggableUI side: OnStartDrag, OnDrag, then OnStopDrag and OnDrop(target) when
/// released over an object, OnDropOut otherwise or when the drag is cancelled.
/// </summary>
public class DragSystemUI : MonoBehaviour {

	public GameObject trash;

	private IDraggableUI _dragged;

	static DragSystemUI _instance;
	public static DragSystemUI Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<DragSystemUI>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void startDrag (IDraggableUI draggable) {
		cancelDrag ();
		_dragged = draggable;
		draggable.OnStartDrag ();
	}

	public void drag (IDraggableUI draggable) {
		if (_dragged == draggable) draggable.OnDrag ();
	}

	public void stopDrag (IDraggableUI draggable, GameObject target) {
		if (_dragged != draggable) return;
		_dragged = null;

		draggable.OnStopDrag ();
		if (target != null) draggable.OnDrop (target);
		else draggable.OnDropOut ();
	}

	public void cancelDrag () {
		if (_dragged == null) return;
		IDraggableUI draggable = _dragged;
		_dragged = null;

		draggable.OnStopDrag ();
		draggable.OnDropOut ();
	}

	public bool isTrash (GameObject target) {
		for (Transform t = target.transform; t != null; t = t.parent)
			if (t.gameObject == trash) return true;
		return false;
	}
}
