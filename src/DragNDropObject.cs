/*
 * Drags a UI element or world sprite with the pointer and snaps it into a DragNDropPlaceholder.
 * Static fields hold the single dragged object and its target slot. OnBeginDrag sets the origin
 * slot, and a slot's OnDrop may replace it. OnEndDrag then moves the object there, and
 * CompleteDrag parents it and fires the events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DragNDropObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    
    const float returnSpeed = 15.0f;

    [Header("Events")]
    [SerializeField] public UnityEvent onDragStarted = null;
    [Header("Events")]
    [SerializeField] public UnityEvent onDragCompleted = null;

    public static GameObject draggingObject;
    public static DragNDropPlaceholder currentPlaceholder;

    public bool useTweenForReturn = true;
    public LeanTweenType easeType = LeanTweenType.easeOutQuart;

    CanvasGroup group;
    BoxCollider2D bc;
    Vector3 initScale;

    Vector3 tempV3;

    /// <summary>
    /// UI objects need a CanvasGroup so raycasts can be toggled; world objects need a trigger
    /// BoxCollider2D and a Physics2DRaycaster on the main camera to get pointer events.
    /// </summary>
    void Awake() {
        if (GetComponent<RectTransform>() != null) {
            group = GetComponent<CanvasGroup>();
            if (group == null) {
                group = gameObject.AddComponent<CanvasGroup>();
            }

        } else {
            if (Camera.main.gameObject.GetComponent<Physics2DRaycaster>() == null) {
                Camera.main.gameObject.AddComponent<Physics2DRaycaster>();
            }

            bc = GetComponent<BoxCollider2D>();
            if (bc == null) {
                bc = gameObject.AddComponent<BoxCollider2D>();
            }

            bc.isTrigger = true;
        }
    }

    #region IBeginDragHandler implementation
    public void OnBeginDrag(PointerEventData eventData) {
        draggingObject = gameObject;
        currentPlaceholder = transform.parent != null ? transform.parent.GetComponent<DragNDropPlaceholder>() : null;
        initScale = transform.localScale;
        
        if (currentPlaceholder != null) {
            // Leaving the slot makes it report no item during the drag, so dropping back onto it
            // is accepted.
            transform.SetParent(transform.root, true);
        }

        if (bc && transform.parent != null) {
            tempV3 = transform.localScale;
			// Divides by the new parent's world scale: local scale 1 under a lossyScale of 2
			// becomes 0.5.
			tempV3.x /= transform.parent.lossyScale.x;
            tempV3.y /= transform.parent.lossyScale.y;
            tempV3.z /= transform.parent.lossyScale.z;

			transform.localScale = tempV3;
        }

        if (group) {
            // Raycasts must pass through the dragged object so the slot beneath it receives
            // OnDrop.
            group.blocksRaycasts = false;
        }
        if (bc) {
            bc.enabled = false;
        }

        onDragStarted.Invoke();
    }
    #endregion

    #region IDragHandler implementation
    public void OnDrag(PointerEventData eventData) {
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
    #endregion

    #region IEndDragHandler implementation
    public void OnEndDrag(PointerEventData eventData) {
        if (group) {
            group.blocksRaycasts = true;
        }
        if (bc) {
            bc.enabled = true;
        }

        // With no origin slot and no accepted drop, the object stays where it was released, with
        // its scale restored.
        if (currentPlaceholder == null) {
            transform.localScale = initScale;
            draggingObject = null;
            return;
        }

        if (useTweenForReturn) {
            // Duration is distance / 15, capped at 0.4 s: a distance of 3 gives 0.2 s and a
            // distance of 9 gives 0.4 s; estimated time ignores timeScale.
            float lerpTime = Vector2.Distance(transform.position, currentPlaceholder.transform.position);

            LeanTween.move(gameObject, currentPlaceholder.transform.position, Mathf.Clamp(lerpTime / returnSpeed, 0.0f, 0.4f))
                .setEase(easeType)
                .setOnComplete(CompleteDrag)
                .setUseEstimatedTime(true);

        } else {
            CompleteDrag();
        }
    }

    void CompleteDrag() {
        transform.SetParent(currentPlaceholder.transform, false);
        transform.localPosition = Vector3.zero;
        transform.localScale = initScale;

        onDragCompleted.Invoke();
        currentPlaceholder.onItemDropped.Invoke(gameObject, currentPlaceholder.CheckAllowedObjects(this));

        draggingObject = null;
    }
    #endregion
}
