/*
 * Marks a drop slot. On a drop it decides whether the dragged DragNDropObject may enter and, if
 * so, claims it by setting the static currentPlaceholder, which the object later uses to reparent
 * itself.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DragNDropPlaceholder : MonoBehaviour, IDropHandler {

    public bool allowMultipleObjects;
    public bool onlyAllowedObjects;
    public DragNDropObject[] allowedObjects;

    public DragNDropObject item {
        get {
            if (transform.childCount > 0) {
                return transform.GetComponentInChildren<DragNDropObject>();
            }
            return null;
        }
    }

    [Serializable]
    public class GOBoolUnityEvent : UnityEngine.Events.UnityEvent<GameObject, bool> { }
    [SerializeField] public GOBoolUnityEvent onItemDropped;

    #region IDropHandler implementation
    public void OnDrop(PointerEventData eventData) {
        if (allowMultipleObjects || item == null ) {
            // Reads as (onlyAllowedObjects and listed) or not onlyAllowedObjects, so with the
            // filter off any object is accepted.
            if (onlyAllowedObjects && CheckAllowedObjects(DragNDropObject.draggingObject.GetComponent<DragNDropObject>()) || !onlyAllowedObjects)
                DragNDropObject.currentPlaceholder = this;
        }
    }

    public bool CheckAllowedObjects(DragNDropObject dObject) {
        foreach (var i in allowedObjects) {
            if (i.Equals(dObject)) return true;
        }
        return false;
    }
    #endregion
}
