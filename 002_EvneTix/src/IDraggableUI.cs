/*
 * Callbacks DragSystemUI calls on the dragged object, from drag start to drop.
 */
using UnityEngine;

public interface IDraggableUI
{
    void OnStartDrag();
    void OnDrag();
    void OnStopDrag();
    void OnDrop(GameObject dropTarget);
    void OnDropOut();
}
