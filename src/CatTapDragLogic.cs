/*
 * Turns pointer input on a cat into click and drag events and moves the cat with the pointer while
 * it is dragged, clamped to the cats' life zone. Init must run before the first drag, since the
 * handlers use the cached transform.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CatTapDragLogic : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action ClickEvent;
    public event Action StartDragEvent;
    public event Action DragEvent;
    public event Action EndDragEvent;

    private Transform myTransform;

    private Vector3 offsetDrag;

    private bool wasDrag;
    private bool isGraggable = true;
    
    public void Init()
    {
        myTransform = transform;
    }

    public void SetDraggable(bool isDraggable)
    {
        isGraggable = isDraggable;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A released drag also produces a click; the flag set in OnBeginDrag swallows that one
        // click.
        if (wasDrag)
        {
            wasDrag = false;
            return;
        }
        
        ClickEvent?.Invoke();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isGraggable)
        {
            // Clearing pointerDrag tells the event system to stop sending drag events for this
            // pointer.
            eventData.pointerDrag = null;
            return;
        }
        
        // Offset between the cat and the pointer, kept so the cat does not jump to the pointer on
        // the first move.
        offsetDrag = myTransform.localPosition - Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
        
        StartDragEvent?.Invoke();
        
        wasDrag = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isGraggable)
        {
            eventData.pointerDrag = null;
            return;
        }
        
        Vector3 mousePos =  Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
        
        var correctPosV2 = CatsLifeZone.GetCorrectVector2(mousePos + offsetDrag);

        myTransform.localPosition = new Vector3(correctPosV2.x, correctPosV2.y, myTransform.localPosition.z);
        DragEvent?.Invoke();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isGraggable)
        {
            eventData.pointerDrag = null;
            return;
        }
        
        EndDragEvent?.Invoke();
    }
}
